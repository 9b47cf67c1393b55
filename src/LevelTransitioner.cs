using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    /// <summary>
    /// Shows LevelText fading in, holding and fading out before a level starts. It only runs
    /// while Alive, and TransitionComplete stays false from ShowFadingText until the text has
    /// been shown.
    /// </summary>
    public class LevelTransitioner : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public enum FadingTypes
        {
            None,
            FadeIn,
            Hold,
            FadeOut
        }

        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private FadingTypes currentFadingType = FadingTypes.None;
        private int currentAlphaValue = 0;
        private int timeSinceLastFade = 0;
        private int timeOnScreen = 0;
        private bool transitionComplete = false;

        public int fadeDelay = 30;
        public int fadeValue = 15;
        public int holdDelay = 1500;
        public string LevelText = string.Empty;
        public bool Alive = false;

        public bool TransitionComplete
        {
            get { return transitionComplete; }
        }

        public LevelTransitioner(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Starts showing LevelText from the beginning; it runs once Alive is set.
        /// </summary>
        public void ShowFadingText()
        {
            currentFadingType = FadingTypes.FadeIn;
            Rewind();
        }

        /// <summary>
        /// Drops any text being shown. TransitionComplete is left as it is, so a game waiting
        /// on it is not held up.
        /// </summary>
        public void Reset()
        {
            currentFadingType = FadingTypes.None;
            currentAlphaValue = 0;
            timeSinceLastFade = 0;
            timeOnScreen = 0;
        }

        /// <summary>
        /// Rewinds the text to be shown to its start, keeping LevelText, and holds the game until
        /// it has been shown.
        /// </summary>
        public void Rewind()
        {
            transitionComplete = false;
            currentAlphaValue = 0;
            timeSinceLastFade = 0;
            timeOnScreen = 0;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            font = Game.Content.Load<SpriteFont>(@"Fonts\levelText");

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (!Alive)
                return;

            timeSinceLastFade += gameTime.ElapsedGameTime.Milliseconds;
            switch (currentFadingType)
            {
                case FadingTypes.None:
                    // Nothing (left) to show.
                    transitionComplete = true;
                    break;
                case FadingTypes.FadeIn:
                    if (timeSinceLastFade > fadeDelay)
                    {
                        timeSinceLastFade -= fadeDelay;
                        currentAlphaValue = (int)MathHelper.Clamp(currentAlphaValue + fadeValue, 0, 255);
                        if (currentAlphaValue == 255)
                            currentFadingType = FadingTypes.Hold;
                    }
                    break;
                case FadingTypes.Hold:
                    timeOnScreen += gameTime.ElapsedGameTime.Milliseconds;
                    if (timeOnScreen > holdDelay)
                    {
                        timeSinceLastFade = 0;
                        currentFadingType = FadingTypes.FadeOut;
                    }
                    break;
                case FadingTypes.FadeOut:
                    if (timeSinceLastFade > fadeDelay)
                    {
                        timeSinceLastFade -= fadeDelay;
                        currentAlphaValue = (int)MathHelper.Clamp(currentAlphaValue - fadeValue, 0, 255);
                        if (currentAlphaValue == 0)
                            Reset();
                    }
                    break;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!Alive || currentFadingType == FadingTypes.None)
                return;

            Vector2 size = font.MeasureString(LevelText);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            spriteBatch.DrawString(font, LevelText,
                new Vector2(GraphicsDevice.Viewport.Width / 2 - size.X / 2, GraphicsDevice.Viewport.Height / 2 - size.Y / 2),
                new Color(255, 255, 255, (byte)currentAlphaValue));
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
