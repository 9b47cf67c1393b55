/*
 * Counts the Draw calls made in each second of game time and, while alive, prints that rate and
 * the public fields as one block of yellow text at (50, 120). Update keeps the timing: it adds
 * each frame's elapsed milliseconds and, once a full second has built up, moves the Draw count
 * into fps and counts again from zero. The public fields are never written here; Draw only reads
 * them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    /// <summary>
    /// Debug console drawn over the game: the frame rate when ShowFPS is set, and the values the
    /// game hands it each frame. It draws nothing while alive is false.
    /// </summary>
    public class DebugInfo : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private string fontAsset;
        private int frameCount = 0;
        private int timeSinceLastFPSUpdate = 0;
        private int fps = 0;

        public bool alive = false;
        public bool ShowFPS = false;

        public int denisRecHeight;
        public int densiRecWidth;
        public Vector2 denisPosition;
        public Vector2 denisVelocity;
        public Vector2 alienVelocity;
        public Vector2 alienMaxVelocity;
        public bool transitionAlive;
        public bool transitionComplete;
        public int SmokeBombCount;
        public int SmokeBombCaught;
        public int bombRecHeight;
        public int bombRecWidth;
        public int bombCount;
        public int smokeCloudCount;

        public DebugInfo(Game game, string fontAsset)
            : base(game)
        {
            this.fontAsset = fontAsset;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            font = Game.Content.Load<SpriteFont>(fontAsset);

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Frames drawn in each second of game time.
            timeSinceLastFPSUpdate += gameTime.ElapsedGameTime.Milliseconds;
            // ElapsedGameTime.Milliseconds is the millisecond part of the TimeSpan (0 to 999), so
            // it equals the frame length only for frames shorter than a second.
            if (timeSinceLastFPSUpdate >= 1000)
            {
                // Subtracting rather than zeroing carries the overshoot, so 1016 ms leaves 16 ms
                // toward the next second.
                timeSinceLastFPSUpdate -= 1000;
                fps = frameCount;
                frameCount = 0;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Counted before the alive check, so fps keeps tracking frames while the console is
            // hidden and is already current when it is shown.
            frameCount++;
            if (!alive)
                return;

            string text = string.Empty;
            if (ShowFPS)
                text += "FPS: " + fps + "\n";
            text += "Denis: rect " + densiRecWidth + "x" + denisRecHeight + " at " + denisPosition.X + "," + denisPosition.Y +
                    " velocity " + denisVelocity.X + "\n";
            text += "Alien: velocity " + alienVelocity.X + " max " + alienMaxVelocity.X + "\n";
            text += "Transition: alive " + transitionAlive + " complete " + transitionComplete + "\n";
            text += "Bombs: " + bombCount + " rect " + bombRecWidth + "x" + bombRecHeight + "\n";
            text += "Smoke bombs: " + SmokeBombCaught + " / " + SmokeBombCount + " clouds " + smokeCloudCount;

            spriteBatch.Begin();
            spriteBatch.DrawString(font, text, new Vector2(50, 120), Color.Yellow);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
