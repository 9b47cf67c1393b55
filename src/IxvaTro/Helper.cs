using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BombsAway.IxvaTro
{
    public static class Helper
    {
        /// <summary>
        /// When both colours are equal the Lerp is skipped and startColor comes back unchanged.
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
        /// A new Random each call is seeded from the clock, so calls close together can return the
        /// same value.
        /// </summary>
        public static float RandomFloat(float min, float max)
        {
            Random rdm = new Random();
            return (float)((max - min) * rdm.NextDouble() + min);
        }  
    }
}
