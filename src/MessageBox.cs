/*
 * Shows a prompt centred in the viewport and waits for the controlling player's pad. The caller
 * fills the title, text, fonts, colours and MessageOptions, sets alive, and reads dialogeResult
 * once alive has gone false. Update ignores input while the guide overlay is visible and accepts
 * only a fresh press: A for Ok, and B for Cancel when Cancel is offered. Draw lays out the
 * background, title, body and button prompts from the background's size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    /// <summary>
    /// A message box centred on screen with a title, text and Ok or Ok/Cancel prompts. It hides
    /// when the controlling player newly presses A (Ok) or, with Ok/Cancel, B (Cancel), and
    /// dialogeResult tells which.
    /// </summary>
    public class MessageBox : Microsoft.Xna.Framework.DrawableGameComponent
    {
        // private members
        private SpriteBatch spritebatch;
        /// <summary>
        /// Holds the buttons from the last Update that read input. It keeps its value between
        /// showings, so an A still held from closing one box must be released before it can answer
        /// the next.
        /// </summary>
        private GamePadState previousGamePadState;

        // public members
        public string MessageTitle;
        public SpriteFont MessageTitleFont;
        public Color MessageTitleColor;

        public string MessageText;
        public SpriteFont MessageTextFont;
        public Color MessageTextColor;

        /// <summary>
        /// Decides which prompts are drawn and whether B is accepted.
        /// </summary>
        public MessageBoxChoices MessageOptions;
        /// <summary>
        /// Meaningful only after alive turns false. It keeps its last value while the box is
        /// showing.
        /// </summary>
        public DialogeResults dialogeResult;

        public Texture2D background;
        public Texture2D buttonA;
        public Texture2D buttonB;

        /// <summary>
        /// The caller sets this to show the box. Update and Draw do nothing while it is false, and
        /// Update clears it when the player answers.
        /// </summary>
        public bool alive = false;
        public PlayerIndex controllingPlayer;

        //constructor

        public MessageBox(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spritebatch = new SpriteBatch(Game.GraphicsDevice);

            background = Game.Content.Load<Texture2D>(@"Backgrounds\messagebox");
            buttonA = Game.Content.Load<Texture2D>(@"Buttons\xboxControllerButtonA");
            buttonB = Game.Content.Load<Texture2D>(@"Buttons\xboxControllerButtonB");

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // While the guide overlay is up, input is neither read nor recorded.
            if (!alive || Guide.IsVisible) return;

            GamePadState gamePadState = GamePad.GetState(controllingPlayer);

            if (gamePadState.Buttons.A == ButtonState.Pressed &&
                        previousGamePadState.Buttons.A == ButtonState.Released)
            {
                dialogeResult = DialogeResults.Ok;
                alive = false;
                previousGamePadState = default(GamePadState);
            }
            else if (MessageOptions == MessageBoxChoices.OkCancel &&
                        gamePadState.Buttons.B == ButtonState.Pressed &&
                        previousGamePadState.Buttons.B == ButtonState.Released)
            {
                dialogeResult = DialogeResults.Cancel;
                alive = false;
                previousGamePadState = default(GamePadState);
            }

            // Stored on every Update that reads input, including the one that closes the box.
            previousGamePadState = gamePadState;

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 drawPoint = new Vector2();

            if (!alive) return;

            spritebatch.Begin();

            // Integer division centres the background: an 800 by 600 viewport and a 400 by 200 box
            // give (200, 200).
            drawPoint.X = (Game.GraphicsDevice.Viewport.Width / 2 - background.Width / 2);
            drawPoint.Y = (Game.GraphicsDevice.Viewport.Height / 2 - background.Height/2);
            spritebatch.Draw(background, drawPoint, Color.White);

            // The title is centred on the viewport's width, 2 pixels below the box's top.
            drawPoint.X = (Game.GraphicsDevice.Viewport.Width / 2 - MessageTitleFont.MeasureString(MessageTitle).X / 2);
            drawPoint.Y = drawPoint.Y + 2;
            spritebatch.DrawString(MessageTitleFont, MessageTitle, drawPoint, MessageTitleColor);

            //draw Text

            drawPoint.X = (Game.GraphicsDevice.Viewport.Width / 2 - background.Width / 2) + 20;
            drawPoint.Y = drawPoint.Y + 35;
            spritebatch.DrawString(MessageTextFont, MessageText, drawPoint, MessageTextColor);

            // draw the options
            if (MessageOptions == MessageBoxChoices.Ok || MessageOptions == MessageBoxChoices.OkCancel)
            {
                // The Ok prompt is right-aligned. X is the box's right edge less the A button and
                // the width of "Ok", less a 20-pixel margin.
                drawPoint.X = (Game.GraphicsDevice.Viewport.Width / 2 - background.Width / 2) + background.Width;
                drawPoint.X = drawPoint.X - (buttonA.Width + MessageTextFont.MeasureString("Ok").X);
                drawPoint.X = drawPoint.X - 20;
                // The prompt's top sits the button's height plus 8 pixels above the box's bottom.
                drawPoint.Y = (Game.GraphicsDevice.Viewport.Height / 2 - background.Height / 2) + background.Height;
                drawPoint.Y = drawPoint.Y - buttonA.Height;
                drawPoint.Y = drawPoint.Y - 8;
                spritebatch.Draw(buttonA, drawPoint, Color.White);
                drawPoint.X = drawPoint.X + (buttonA.Width + 2);
                spritebatch.DrawString(MessageTextFont, "Ok", drawPoint, Color.White);
            }

            if (MessageOptions == MessageBoxChoices.OkCancel)
            {
                // Cancel follows 4 pixels after the Ok text, with the B button first and then its
                // label.
                drawPoint.X = drawPoint.X + (MessageTextFont.MeasureString("Ok").X + 4);
                spritebatch.Draw(buttonB, drawPoint, Color.White);
                drawPoint.X = drawPoint.X + (buttonB.Width + 2);
                spritebatch.DrawString(MessageTextFont, "Cancel", drawPoint, Color.White);
            }

            spritebatch.End();

            base.Draw(gameTime);
        }

        // enums

        public enum MessageBoxChoices
        {
            Ok,
            OkCancel
        }

        public enum DialogeResults
        {
            Ok,
            Cancel
        }

    }
}
