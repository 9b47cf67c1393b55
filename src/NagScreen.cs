/*
 * A full-screen dialog component that, once shown, draws a centered background image and an
 * optional play button and watches the controlling player's gamepad for a new button press. Show
 * arms it, Update turns a press into DialogResult, and the owning code reads DialogResult and is
 * left to clear alive. Show resets the dialog only while alive is false. Update and Draw do
 * nothing while alive is false.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

#endregion
namespace BombsAway
{
    public class NagScreen : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public Texture2D screenTexture;
        public Texture2D playButtonTexture;

        public enum Buttons { Nothing, A, B, X, Y, Back, Start };
        /// <summary>
        /// Stays Nothing until a press is seen; Update writes A for A or Start, Back for Back or B,
        /// and B for X.
        /// </summary>
        public Buttons DialogResult = Buttons.Nothing;

        private SpriteBatch spriteBatch;

        private Microsoft.Xna.Framework.Input.GamePadState playerOnePreviousGamePadState;

        public bool alive = false;
        public PlayerIndex controllingPlayer = PlayerIndex.One;
        public bool showPlayOption = false;
        public bool showGoBackOption = true;

        /// <summary>
        /// Makes the first Update after Show only record the pad state, so a button already held
        /// when the dialog opens does not count as a press.
        /// </summary>
        private bool FirstTimeThrough = true;




        public NagScreen(Game game) : base(game)
        {
        }

        public void Show()
        {
            // Calling Show while the dialog is still alive keeps the earlier DialogResult.
            if (!alive)
            {
                DialogResult = Buttons.Nothing;
                FirstTimeThrough = true;
                alive = true;
                Visible = true;
                
            } 
        }
 
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);

            screenTexture = Game.Content.Load<Texture2D>("Backgrounds\\BuyNow");
            playButtonTexture = Game.Content.Load<Texture2D>("Backgrounds\\BuyNow-A");

            base.LoadContent();
        }




        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (alive)
            {
                GamePadState gamePadState = GamePad.GetState(controllingPlayer);

                if (FirstTimeThrough)
                {
                    FirstTimeThrough = false;
                    gamePadState = GamePad.GetState(controllingPlayer);
                    playerOnePreviousGamePadState = gamePadState;
                }
                else
                {
                    // A press means Pressed now and Released in the previous state. When A or
                    // Start is pressed but showPlayOption is false, the Back, B and X checks are
                    // skipped for this frame and the state is only recorded.
                    if ((gamePadState.Buttons.A == ButtonState.Pressed && playerOnePreviousGamePadState.Buttons.A == ButtonState.Released) ||
                        (gamePadState.Buttons.Start == ButtonState.Pressed && playerOnePreviousGamePadState.Buttons.Start == ButtonState.Released))
                    {
                        if (showPlayOption)
                        {
                            // The default state reads every button as Released, so a button still
                            // held will count as a fresh press on the next Update; the early
                            // return skips base.Update.
                            playerOnePreviousGamePadState = new GamePadState();
                            DialogResult = Buttons.A;
                            return;
                        }
                    }
                    else
                    {
                        if ((gamePadState.Buttons.Back == ButtonState.Pressed && playerOnePreviousGamePadState.Buttons.Back == ButtonState.Released) ||
                            (gamePadState.Buttons.B == ButtonState.Pressed && playerOnePreviousGamePadState.Buttons.B == ButtonState.Released))
                        {
                            playerOnePreviousGamePadState = new GamePadState();
                            DialogResult = Buttons.Back;
                            return;
                        }

                        if (gamePadState.Buttons.X == ButtonState.Pressed && playerOnePreviousGamePadState.Buttons.X == ButtonState.Released)
                        {
                            playerOnePreviousGamePadState = new GamePadState();
                            DialogResult = Buttons.B;
                            return;
                        }
                    }
                    playerOnePreviousGamePadState = gamePadState;
            
                    base.Update(gameTime);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The background is 200 pixels narrower and 150 shorter than the viewport and
            // centered, so on 1280×720 it is 1080×570 at (100, 75).
            int width = GraphicsDevice.Viewport.Width - 200;
            int height = GraphicsDevice.Viewport.Height - 150;
            if (alive)
            {
                Rectangle destination = new Rectangle(
                    (GraphicsDevice.Viewport.Width - width) / 2,
                    (GraphicsDevice.Viewport.Height - height) / 2, width, height);

                // The play button sits at fixed pixel coordinates, not relative to the viewport.
                Rectangle playButtonDest = new Rectangle(585, 475, 67, 24);

                spriteBatch.Begin();
                spriteBatch.Draw(screenTexture, destination, Color.White);
                if (showPlayOption)
                {
                    playButtonDest.X = 585;
                    playButtonDest.Y = 465;
                    spriteBatch.Draw(playButtonTexture, playButtonDest, Color.White);
                }


                spriteBatch.End();

                base.Draw(gameTime);
            }
        }
    }
}
