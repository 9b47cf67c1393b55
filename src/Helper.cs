using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SharpNeatLib.Maths;

namespace BombsAway
{
    public class Helper
    {    
        static FastRandom r = new FastRandom();
        
        /// <summary>
        /// The result lies in [min, max), since NextDouble gives a value in [0, 1). For example,
        /// min 50 and max 300 give a value from 50 up to just under 300. If min is greater than
        /// max, the range is negative and the result falls in (max, min].
        /// </summary>
        public static float RandomFloat(float min, float max)
        {
            return (float)((r.NextDouble() * (max - min)) + min);
        }

        public Color GetRandomColor()
        {
            // The class's one generator serves every call, so calls close together still differ.
            // Next(0, 255) excludes 255, so a channel never reaches full strength.
            return new Color((byte)r.Next(0, 255), (byte)r.Next(0, 255), (byte)r.Next(0, 255));
        }

        /// <summary>
        /// Returns startColor when the colours are already equal or when the lerp rounds back to
        /// the start. Callers compare the result with the start to detect that a fade has stopped
        /// moving.
        /// </summary>
        public static Color ColorLerp(Color startColor, Color endColor, float fadeFloat)
        {
            if (endColor != startColor)
            {
                Color colorVal = Color.Lerp(startColor, endColor, fadeFloat);

                if (colorVal == startColor)
                {
                    return startColor;
                }
                else
                {
                    return colorVal;
                }
            }
            else
            {
                return startColor;
            }
        }

        #region Intersects
        /// <summary>
        /// Each array must hold Width * Height colours of its rectangle, in rows. If the rectangles
        /// do not overlap, the loops do not run and the result is false.
        /// </summary>
        public static bool IntersectPixels(Rectangle rectangleA, Color[] dataA, Rectangle rectangleB, Color[] dataB)
        {
            // Find the bounds of the rectangle intersection
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            // Check every point within the intersection bounds
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Get the color of both pixels at this point
                    Color colorA = dataA[(x - rectangleA.Left) + (y - rectangleA.Top) * rectangleA.Width];
                    Color colorB = dataB[(x - rectangleB.Left) + (y - rectangleB.Top) * rectangleB.Width];

                    // If both pixels are not completely transparent,
                    if (colorA.A != 0 && colorB.A != 0)
                    {
                        // then an intersection has been found
                        return true;
                    }
                }
            }

            // No intersection found
            return false;
        }

        /// <summary>
        /// Tests every pixel of A against B's texture through the two transforms. transformB must
        /// be invertible. The cost grows with widthA * heightA, whatever the overlap.
        /// </summary>
        public static bool IntersectPixels(
            Matrix transformA, int widthA, int heightA, Color[] dataA,
            Matrix transformB, int widthB, int heightB, Color[] dataB)
        {
            // Calculate a matrix that transforms from A space B space
            Matrix AtoB = transformA * Matrix.Invert(transformB);

            // Calculate vectors to increment in X and Y for each step in A space
            Vector2 stepX = Vector2.TransformNormal(Vector2.UnitX, AtoB);
            // Stepping by transformed unit vectors replaces a full transform for each pixel with
            // one add per pixel.
            Vector2 stepY = Vector2.TransformNormal(Vector2.UnitY, AtoB);

            // Calculate the top left corner of A in B space
            Vector2 yPosInB = Vector2.Transform(Vector2.Zero, AtoB);

            // For each row of pixels in A
            for (int yA = 0; yA < heightA; yA++)
            {
                // Start at the beginning of the row
                Vector2 posInB = yPosInB;

                // For each pixel in this row
                for (int xA = 0; xA < widthA; xA++)
                {
                    // Round to the nearest pixel
                    int xB = (int)Math.Round(posInB.X);
                    // Rounding to the nearest texel can miss or add a single pixel at the edge
                    // when the transforms rotate or scale.
                    int yB = (int)Math.Round(posInB.Y);

                    // If the pixel lies within the bounds of B
                    if (0 <= xB && xB < widthB &&
                        0 <= yB && yB < heightB)
                    {
                        // Get the colors of the overlapping pixels
                        Color colorA = dataA[xA + yA * widthA];
                        Color colorB = dataB[xB + yB * widthB];

                        // If both pixels are not completely transparent,
                        if (colorA.A != 0 && colorB.A != 0)
                        {
                            // then an intersection has been found
                            return true;
                        }
                    }

                    // Move to the next pixel in the row
                    posInB += stepX;
                }

                // Move to the next row
                yPosInB += stepY;
            }

            // No intersection found
            return false;
        }
        #endregion
    }
}
