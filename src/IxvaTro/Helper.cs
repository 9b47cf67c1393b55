/*
 * Small shared helpers for blending colors and drawing random floats.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BombsAway.IxvaTro
{
    public static class Helper
    {
        /// <summary>
        /// Returns startColor when the two colors match and Color.Lerp's blend otherwise, so
        /// fadeFloat 0 gives startColor and 1 gives endColor.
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

        /// <summary>
        /// One generator serves every call, so calls close together still give different values.
        /// </summary>
        static Random rdm = new Random();

        /// <summary>
        /// NextDouble is in [0, 1), so the result lies in [min, max); for min 2, max 6 and a draw
        /// of 0.25 it returns 3.
        /// </summary>
        public static float RandomFloat(float min, float max)
        {
            return (float)((max - min) * rdm.NextDouble() + min);
        }  
    }
}
