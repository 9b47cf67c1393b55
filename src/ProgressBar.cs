using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    /// <summary>
    /// A bordered bar whose fill width follows Value as a percentage. Textures are built from
    /// Width, Height and borderSize, so set those before Reset or Value.
    /// </summary>
    public class ProgressBar : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public int Width;
        public int Height;
        public int borderSize;
        public Vector2 Position;
        public bool alive;
        public bool showValue;

        float _value;
        public float Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Setting Value rebuilds the bar texture at once, which needs GraphicsDevice to be
                // ready.
                UpdateValue();
            }
        }
        public Color borderColor;
        public Color backColor;
        public Color barColor;

        SpriteBatch spriteBatch;
        SpriteFont valueFont;

        Texture2D BackTexture;
        Texture2D BorderTexture;
        Texture2D BarTexture;


        public ProgressBar(Game game) : base(game)
        {
            
        }

        public void Reset()
        {
            // The background is inset by the border on each side. borderSize must be less than
            // half of Width and Height, or the size goes to zero or below.
            // The textures built before are released first.
            if (BackTexture != null) BackTexture.Dispose();
            BackTexture = CreateRectangle(Width - (borderSize*2), Height - (borderSize*2), backColor);
            if(borderSize > 0)
            {
                if (BorderTexture != null) BorderTexture.Dispose();
                BorderTexture = CreateRectangle(Width, Height, borderColor);
            }
            UpdateValue();
        }

        public void UpdateValue()
        {
            // Fill width is Width × Value/100, capped so it never exceeds the inner space. For
            // example, Width 200, border 2 and value 50 give 100 px, with a cap of 192. A positive
            // value shows at least 1 px, since no narrower texture can be made.
            float width = MathHelper.Clamp((float)(Width * (_value * 0.01)), 1, Width - (borderSize*4));
            // Zero width would make an empty texture, so no bar is built at 0 or below, and Draw
            // skips it too. A new bar releases the one before.
            if(_value > 0)
            {
                if (BarTexture != null) BarTexture.Dispose();
                BarTexture = CreateRectangle(width, Height - (borderSize * 6), barColor);
            }
        }

        private Texture2D CreateRectangle(float width, float height, Color filledColor)
        {
            Texture2D rectangleTexture = new Texture2D(GraphicsDevice, (int)width, (int)height, 1, TextureUsage.None, SurfaceFormat.Color);

            Color[] rectangleColorData = new Color[(int)width * (int)height];
            for (int index = 0; index < rectangleColorData.Length; index++)
            {
                rectangleColorData[index] = filledColor;
            }

            rectangleTexture.SetData(rectangleColorData);
            return rectangleTexture;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            valueFont = Game.Content.Load<SpriteFont>(@"Fonts\Heading2");
            base.LoadContent();
        }

        public override void Initialize()
        {
            
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if(!alive) return;
            

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!alive) return;

            spriteBatch.Begin();
           
            if(borderSize > 0)
            {
                // Reset runs lazily when a border is wanted but no texture has been built yet.
                if (BorderTexture == null) Reset();
                spriteBatch.Draw(BorderTexture, Position, Color.White);
            }

            spriteBatch.Draw(BackTexture, new Vector2(Position.X + borderSize, Position.Y + borderSize), Color.White);
            if(_value > 0)
                spriteBatch.Draw(BarTexture, new Vector2(Position.X + (borderSize*2), Position.Y + (borderSize*3)), Color.White);
            // The percentage text is centred using the background texture's size and drawn in
            // black.
            if (showValue) spriteBatch.DrawString(valueFont, _value.ToString("G7") + "%", new Vector2(Position.X + (borderSize * 2 + BackTexture.Width) / 2 - valueFont.MeasureString(_value.ToString("G7") + "%").X / 2, Position.Y + (borderSize * 2 + BackTexture.Height) / 2 - valueFont.MeasureString(_value.ToString("G7") + "%").Y / 2), Color.Black);
            spriteBatch.End();
            
            base.Draw(gameTime);
        }
    }
}
