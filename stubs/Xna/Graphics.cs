// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics, see README.md. It draws no pixels:
// each frame's sprite and text draws are kept in a screen record (XnaStandIn.ScreenItem), which
// tests read and `look` prints.
using System;
using System.Collections.Generic;
using XnaStandIn;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { AlphaBlend, Additive }

    public enum SpriteEffects { None, FlipHorizontally }

    public enum TextureUsage { None }

    public enum SurfaceFormat { Color }

    public struct Color
    {
        byte r, g, b, a;

        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }

        public Color(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public byte R { get { return r; } set { r = value; } }
        public byte G { get { return g; } set { g = value; } }
        public byte B { get { return b; } set { b = value; } }
        public byte A { get { return a; } set { a = value; } }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color DarkGray { get { return new Color(169, 169, 169); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color SkyBlue { get { return new Color(135, 206, 235); } }
        public static Color LightGray { get { return new Color(211, 211, 211); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Yellow { get { return new Color(255, 255, 0); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color WhiteSmoke { get { return new Color(245, 245, 245); } }
        public static Color Wheat { get { return new Color(245, 222, 179); } }

        public static Color Lerp(Color value1, Color value2, float amount)
        {
            return new Color(Lerp(value1.r, value2.r, amount), Lerp(value1.g, value2.g, amount),
                             Lerp(value1.b, value2.b, amount), Lerp(value1.a, value2.a, amount));
        }

        static byte Lerp(byte from, byte to, float amount)
        {
            return (byte)MathHelper.Clamp((float)Math.Round(from + (to - from) * amount), 0, 255);
        }

        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object obj) { return obj is Color && (Color)obj == this; }
        public override int GetHashCode() { return (r << 24) | (g << 16) | (b << 8) | a; }
        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a); }
    }

    public struct Viewport
    {
        internal int width, height;

        public int Width { get { return width; } }
        public int Height { get { return height; } }
    }

    public class RenderState
    {
        public bool ScissorTestEnable { get; set; }
    }

    public class GraphicsDevice
    {
        readonly Viewport viewport;
        readonly RenderState renderState = new RenderState();
        List<ScreenItem> frame = new List<ScreenItem>();
        List<ScreenItem> shown = new List<ScreenItem>();

        internal GraphicsDevice(int width, int height)
        {
            viewport.width = width;
            viewport.height = height;
        }

        public Viewport Viewport { get { return viewport; } }

        public RenderState RenderState { get { return renderState; } }

        public Rectangle ScissorRectangle { get; set; }

        /// <summary>
        /// Unlike XNA, which fills the back buffer with the color, this stub ignores the color and
        /// only empties the current frame's record.
        /// </summary>
        public void Clear(Color color)
        {
            frame.Clear();
        }

        /// <summary>The record of the last finished frame: what the screen shows.</summary>
        internal IList<ScreenItem> Shown { get { return shown.AsReadOnly(); } }

        internal void BeginFrame() { frame = new List<ScreenItem>(); }

        internal void EndFrame() { shown = frame; }

        /// <summary>
        /// With the scissor test on, XNA clips the pixels to ScissorRectangle; here each item is
        /// kept or dropped whole, depending on whether its top-left position lies inside the
        /// rectangle.
        /// </summary>
        internal void Present(List<ScreenItem> items)
        {
            foreach (ScreenItem item in items)
                if (!renderState.ScissorTestEnable || ScissorRectangle.Contains(item.Position.X, item.Position.Y))
                    frame.Add(item);
        }
    }

    public class Texture2D : IDisposable
    {
        readonly int width, height;
        internal readonly string Name;
        internal bool Disposed;

        /// <summary>Generated textures made and not yet disposed, as on the graphics card.</summary>
        internal static int GeneratedInUse;

        internal Texture2D(string name, int width, int height)
        {
            Name = name;
            this.width = width;
            this.height = height;
        }

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this("generated", width, height) { GeneratedInUse++; }

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels,
                         TextureUsage usage, SurfaceFormat format)
            : this("generated", width, height) { GeneratedInUse++; }

        public int Width { get { return width; } }
        public int Height { get { return height; } }

        /// <summary>
        /// XNA copies the data into the texture; this stub keeps nothing and only checks that the
        /// length equals width times height.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            if (data.Length != width * height)
                throw new ArgumentException("The data does not fit the texture.", "data");
        }

        public void Dispose()
        {
            if (!Disposed && Name == "generated") GeneratedInUse--;
            Disposed = true;
        }
    }

    /// <summary>
    /// Metrics from the font description alone: every character advances two thirds of the size
    /// in points plus the spacing, and a line is four thirds of the size high.
    /// </summary>
    public class SpriteFont
    {
        readonly float size, spacing;

        internal SpriteFont(float size, float spacing)
        {
            this.size = size;
            this.spacing = spacing;
        }

        public int LineSpacing { get { return (int)Math.Round(size * 4 / 3); } }

        public Vector2 MeasureString(string text)
        {
            if (text == null) throw new ArgumentNullException("text");
            string[] lines = text.Replace("\r", "").Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            return new Vector2(longest * (size * 2 / 3 + spacing), lines.Length * LineSpacing);
        }
    }

    /// <summary>
    /// Collects draws between Begin and End and hands them to the device at End, in order.
    /// </summary>
    public class SpriteBatch
    {
        readonly GraphicsDevice device;
        readonly List<ScreenItem> items = new List<ScreenItem>();

        public SpriteBatch(GraphicsDevice graphicsDevice) { device = graphicsDevice; }

        public void Begin() { items.Clear(); }

        /// <summary>
        /// This stub ignores the blend mode, while XNA applies it to the batch.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode) { Begin(); }

        public void End()
        {
            device.Present(items);
            items.Clear();
        }

        /// <summary>
        /// Only the rectangle's top-left corner is recorded; XNA stretches the texture to fill the
        /// whole rectangle.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Add(texture, new Vector2(destinationRectangle.X, destinationRectangle.Y), color);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Add(texture, position, color);
        }

        /// <summary>
        /// This stub ignores the source rectangle, rotation, origin, scale, effects and depth,
        /// while XNA uses each of them when drawing.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
                         float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Add(texture, position, color);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            if (text == null) throw new ArgumentNullException("text");
            items.Add(new ScreenItem(text, null, position, color));
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation,
                               Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            DrawString(spriteFont, text, position, color);
        }

        void Add(Texture2D texture, Vector2 position, Color color)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            if (texture.Disposed) throw new ObjectDisposedException("texture");
            items.Add(new ScreenItem(null, texture.Name, position, color));
        }
    }
}
