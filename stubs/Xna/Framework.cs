// Stand-in for XNA 3.1's Microsoft.Xna.Framework math and timing types (see README.md): only the
// members the game calls. Matrix and the vector transforms hand on to System.Numerics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }

    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }
        public static Vector2 UnitX { get { return new Vector2(1, 0); } }
        public static Vector2 UnitY { get { return new Vector2(0, 1); } }

        public static Vector2 Transform(Vector2 position, Matrix matrix)
        {
            return From(Num.Vector2.Transform(new Num.Vector2(position.X, position.Y), matrix.m));
        }

        public static Vector2 TransformNormal(Vector2 normal, Matrix matrix)
        {
            return From(Num.Vector2.TransformNormal(new Num.Vector2(normal.X, normal.Y), matrix.m));
        }

        static Vector2 From(Num.Vector2 v) { return new Vector2(v.X, v.Y); }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(Vector2 value, float z) { X = value.X; Y = value.Y; Z = z; }
    }

    public struct Matrix
    {
        internal Num.Matrix4x4 m;

        Matrix(Num.Matrix4x4 value) { m = value; }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return new Matrix(Num.Matrix4x4.CreateTranslation(position.X, position.Y, position.Z));
        }

        public static Matrix CreateScale(float scale) { return new Matrix(Num.Matrix4x4.CreateScale(scale)); }

        public static Matrix CreateRotationZ(float radians) { return new Matrix(Num.Matrix4x4.CreateRotationZ(radians)); }

        /// <summary>
        /// The inverse; a singular matrix gives NaNs, as in XNA.
        /// </summary>
        public static Matrix Invert(Matrix matrix)
        {
            Num.Matrix4x4 result;
            Num.Matrix4x4.Invert(matrix.m, out result);
            return new Matrix(result);
        }

        public static Matrix operator *(Matrix a, Matrix b) { return new Matrix(a.m * b.m); }
    }

    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y) { X = x; Y = y; }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public int Left { get { return X; } }
        public int Top { get { return Y; } }
        public int Right { get { return X + Width; } }
        public int Bottom { get { return Y + Height; } }

        internal bool Contains(float x, float y) { return x >= X && x < Right && y >= Y && y < Bottom; }
    }

    public static class MathHelper
    {
        public static float Clamp(float value, float min, float max)
        {
            return value > max ? max : value < min ? min : value;
        }
    }

    /// <summary>
    /// Carries only the elapsed game time, unlike XNA 3.1's GameTime, which also gives total game
    /// time and real times.
    /// </summary>
    public class GameTime
    {
        readonly TimeSpan elapsed;

        internal GameTime(TimeSpan elapsedGameTime) { elapsed = elapsedGameTime; }

        public TimeSpan ElapsedGameTime { get { return elapsed; } }
    }

    /// <summary>
    /// A curve of keys (position, value, tangents, continuity). Between two keys the value is a
    /// cubic Hermite of the two values and the tangents (or the first value for Step continuity);
    /// outside the keys it holds the end values.
    /// </summary>
    public class Curve
    {
        struct Key
        {
            public float Position, Value, TangentIn, TangentOut;
            public bool Step;
        }

        readonly List<Key> keys = new List<Key>();

        /// <summary>
        /// Reads XNA's XML curve asset: the Keys element holds five words a key.
        /// </summary>
        internal static Curve Load(string path)
        {
            Curve curve = new Curve();
            XElement keys = XDocument.Load(path).Root.Element("Asset").Element("Keys");
            string[] words = keys.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i + 4 < words.Length; i += 5)
            {
                Key key;
                key.Position = float.Parse(words[i], CultureInfo.InvariantCulture);
                key.Value = float.Parse(words[i + 1], CultureInfo.InvariantCulture);
                key.TangentIn = float.Parse(words[i + 2], CultureInfo.InvariantCulture);
                key.TangentOut = float.Parse(words[i + 3], CultureInfo.InvariantCulture);
                key.Step = words[i + 4] == "Step";
                curve.keys.Add(key);
            }
            curve.keys.Sort((a, b) => a.Position.CompareTo(b.Position));
            return curve;
        }

        public float Evaluate(float position)
        {
            if (keys.Count == 0) return 0;
            if (position <= keys[0].Position) return keys[0].Value;
            for (int i = 1; i < keys.Count; i++)
            {
                Key k0 = keys[i - 1], k1 = keys[i];
                if (position > k1.Position) continue;
                if (k0.Step) return position < k1.Position ? k0.Value : k1.Value;
                float s = (position - k0.Position) / (k1.Position - k0.Position);
                float s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * k0.Value + (s3 - 2 * s2 + s) * k0.TangentOut
                     + (-2 * s3 + 3 * s2) * k1.Value + (s3 - s2) * k1.TangentIn;
            }
            return keys[keys.Count - 1].Value;
        }
    }
}
