// Stand-in for SharpNeatLib.Maths.FastRandom (SharpNEAT), which no package registry serves.
// Only what Helper.cs calls: the parameterless constructor, NextDouble() and Next(int, int).
using System;

namespace SharpNeatLib.Maths
{
    /// <summary>
    /// A xorshift128 generator seeded from the clock.
    /// </summary>
    public class FastRandom
    {
        uint x, y, z, w;

        public FastRandom()
        {
            x = (uint)Environment.TickCount ^ 0x9E3779B9u;
            y = 842502087u;
            z = 3579807591u;
            w = 273326509u;
        }

        /// <summary>
        /// A double in [0, 1).
        /// </summary>
        public double NextDouble()
        {
            uint t = x ^ (x << 11);
            x = y; y = z; z = w;
            w = w ^ (w >> 19) ^ t ^ (t >> 8);
            return (w >> 1) * (1.0 / 2147483648.0);
        }

        /// <summary>
        /// An int from lowerBound up to, not including, upperBound.
        /// </summary>
        public int Next(int lowerBound, int upperBound)
        {
            return lowerBound + (int)(NextDouble() * (upperBound - lowerBound));
        }
    }
}
