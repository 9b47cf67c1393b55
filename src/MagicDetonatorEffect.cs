/*
 * Assigning Alive, whether to true or false, restarts the flash at alpha 255 with an empty timer.
 * While alive, Update lowers alpha by fadeValue once more than fadeDelay milliseconds have built
 * up, and clears alive at 0 or below, after which Update and Draw return at once. Draw stretches a
 * 1x1 white texture over the viewport, tinted with the current alpha.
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
    /// The flash of a magic detonator: setting Alive plays one full-screen white flash that fades
    /// out, then the effect turns itself off.
    /// </summary>
    public class MagicDetonatorEffect : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private SpriteBatch spriteBatch;
        private Texture2D flashTexture;
        private bool alive = false;
        private int currentAlphaValue = 0;
        private int timeSinceLastFade = 0;

        public int fadeDelay = 20;
        public int fadeValue = 15;

        public bool Alive
        {
            get { return alive; }
            set
            {
                alive = value;
                // Each assignment resets the alpha, so setting Alive again mid-flash starts it
                // over at full strength.
                currentAlphaValue = 255;
                timeSinceLastFade = 0;
            }
        }

        public MagicDetonatorEffect(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            flashTexture = new Texture2D(Game.GraphicsDevice, 1, 1);
            flashTexture.SetData(new Color[] { Color.White });

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (!alive)
                return;

            timeSinceLastFade += gameTime.ElapsedGameTime.Milliseconds;
            // Alpha drops at most one step per Update, and leftover time carries over. With the
            // defaults, 255 / 15 = 17 steps of about 20 ms take roughly 340 ms of game time.
            if (timeSinceLastFade > fadeDelay)
            {
                timeSinceLastFade -= fadeDelay;
                // alive is cleared as soon as alpha is 0 or below, so Draw never casts a negative
                // value to byte.
                currentAlphaValue -= fadeValue;
                if (currentAlphaValue <= 0)
                    alive = false;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!alive)
                return;

            spriteBatch.Begin(SpriteBlendMode.Additive);
            spriteBatch.Draw(flashTexture,
                new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height),
                new Color(255, 255, 255, (byte)currentAlphaValue));
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
