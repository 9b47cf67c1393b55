using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    public class TextLine
    {
        public bool headline;
        public String text;
        public Color textColor;
        public bool centerText;
        public bool underline;

        public TextLine(String text, bool headline)
        {
            this.text = text;
            this.headline = headline;
            textColor = Color.White;
        }

        public TextLine(String text, bool headline, Color textColor)
        {
            this.text = text;
            this.headline = headline;
            this.textColor = textColor;
        }

        public TextLine(String text, bool headline, Color textColor, bool Center)
        {
            this.text = text;
            this.headline = headline;
            this.textColor = textColor;
            this.centerText = Center;
        }

        public TextLine(String text, bool headline, Color textColor, bool Center, bool Underline)
        {
            this.text = text;
            this.headline = headline;
            this.textColor = textColor;
            this.centerText = Center;
            this.underline = Underline;
        }


    }

    /// <summary>
    /// Scrolls a list of text lines and graphics vertically inside a scissor-clipped box. It can
    /// auto-scroll, fade out at the end and restart.
    /// </summary>
    public class TextScroller : Microsoft.Xna.Framework.DrawableGameComponent
    {
#region field and property declaration

        SpriteBatch spriteBatch;

        public SpriteFont headerFont;
        public SpriteFont regularFont;
        public List<TextLine> textMessage = new List<TextLine>();
        
        public int startPoint;
        public int stopPoint;
        public bool autoScroll = false;

        public bool showScrollBar;

        /// <summary>
        /// TextScroll is the vertical offset added to every line. Update keeps it between stopPoint
        /// and startPoint, so stopPoint is expected to be the lower value.
        /// </summary>
        float TextScroll = 197;

        public bool fadeOutAtEnd = false;
        public bool autoRestart = false;
        int timeSinceLastAutoFadeIncrement = 0;
        int autoIncrementFadeDelay = 20;
        int autoFadeIncrement = 3;
        float mAlphaValue;

        float velocity = 0;
        int timeSinceLastVelocityIncrement = 0;
        int autoIncrementVelocityDelay = 20;

        public PlayerIndex controllingPlayer = PlayerIndex.One;  
        
        bool _alive = false;
        public bool alive { get { return _alive; } set { if (_alive != value) _alive = value; } }

        public Vector2 textBoxPosition = new Vector2(200, 200);
        public Vector2 textBoxSize = new Vector2(200, 200);

        private Texture2D scrollBarTexture;
        private Texture2D scrollBarBackTexture;
        private Texture2D scrollBarBorderTexture;

        public List<GameObject> textGraphics = new List<GameObject>();
#endregion

        public TextScroller(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Returns to the start and sets full opacity. Scroll-bar textures are only created here,
        /// so showScrollBar must be set before the first Reset and before Draw. Their sizes are
        /// fixed, so they are made once.
        /// </summary>
        public void Reset()
        {
            TextScroll = startPoint;
            mAlphaValue = 255;
            timeSinceLastVelocityIncrement = 0;
            if (autoScroll) velocity = -0.5f;

            if (showScrollBar && scrollBarTexture == null)
            {
                scrollBarTexture = CreateRectangle(3, 28, Color.LightGray);
                scrollBarBorderTexture = CreateRectangle(9, 299, Color.DarkGray);
                scrollBarBackTexture = CreateRectangle(7, 297, Color.Gray);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if(!_alive) return;

            // The fade begins only once the scroll has reached stopPoint exactly; the clamp is
            // what makes that equality reachable. Any other position snaps alpha back to 255.
            if (fadeOutAtEnd && TextScroll == stopPoint)
            {
                timeSinceLastAutoFadeIncrement += gameTime.ElapsedGameTime.Milliseconds;
                if (timeSinceLastAutoFadeIncrement > autoIncrementFadeDelay)
                {
                    timeSinceLastAutoFadeIncrement -= autoIncrementFadeDelay;
                    // Alpha drops 3 every 20 ms, so 255 reaches 0 in about 85 steps, roughly 1.7
                    // s. Without autoRestart it stays at zero.
                    mAlphaValue = Math.Max(mAlphaValue - autoFadeIncrement, 0);

                    if (mAlphaValue <= 0)
                        if (autoRestart)
                            this.Reset();
                }
            }
            else mAlphaValue = 255;

            // All four pads are polled, and each one sets velocity and moves the text, so the
            // steps of pads held at the same time add up. Auto-scroll moves once a frame, with
            // the first pad.
            for (PlayerIndex playerIndex = PlayerIndex.One;
                playerIndex <= PlayerIndex.Four;
                playerIndex++)
            {
                GamePadState gps = GamePad.GetState(playerIndex);
                
                if (autoScroll) 
                    velocity = playerIndex == PlayerIndex.One ? -0.1f : 0;
                else if (gps.DPad.Down == ButtonState.Pressed)
                    velocity = -4;
                else if (gps.DPad.Up == ButtonState.Pressed)
                    velocity = 4;
                else if(gps.ThumbSticks.Left.Y != 0)
                    velocity = gps.ThumbSticks.Left.Y * 4;
                else 
                    velocity = 0;
                
                // Clamp(value, min, max) takes stopPoint as the minimum and startPoint as the
                // maximum.
                TextScroll = MathHelper.Clamp(TextScroll + velocity, stopPoint, startPoint);
            }

            foreach (GameObject g in textGraphics)
            {
                // Graphics are placed from their original Y plus the scroll offset, so they
                // move in step with the text; each is updated once a frame.
                g.position.Y = g.origPosition.Y + TextScroll;
                g.Update(gameTime);
            }
            
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Color finalShaderColor = Color.White;

            if (!_alive) return;
            // The clip region is 20 px wider than the box to leave room for the scroll bar drawn
            // at its right edge.
            GraphicsDevice.ScissorRectangle = new Rectangle((int)textBoxPosition.X,
                                                            (int)textBoxPosition.Y, 
                                                            (int)textBoxSize.X + 20, 
                                                            (int)textBoxSize.Y);
            GraphicsDevice.RenderState.ScissorTestEnable = true;

            // YOffSet starts at 0, not at the box's Y, so lines are placed by TextScroll alone.
            // startPoint therefore has to include the box position.
            int YOffSet = 0;
            float XOffSet = textBoxPosition.X;
            spriteBatch.Begin();

            foreach (TextLine t in textMessage)
            {
                // Alpha is cast to a byte here, so mAlphaValue must stay between 0 and 255 for
                // this to give the intended value.
                if(mAlphaValue != 255) 
                    finalShaderColor = new Color(t.textColor.R, t.textColor.G, t.textColor.B, (byte)mAlphaValue);
                else
                    finalShaderColor = t.textColor;

                if (t.headline)
                {

                    if (t.centerText)
                    {
                        XOffSet = textBoxPosition.X + (textBoxSize.X / 2) -
                                  (headerFont.MeasureString(t.text).X / 2);
                    }
                    else if (XOffSet != textBoxPosition.X)
                    {
                        XOffSet = textBoxPosition.X;
                    }

                    spriteBatch.DrawString(headerFont, t.text, new Vector2(XOffSet, YOffSet + TextScroll), finalShaderColor);
                    YOffSet += headerFont.LineSpacing;
                }
                else
                {
                    if (t.centerText)
                    {
                        XOffSet = textBoxPosition.X + (textBoxSize.X / 2) -
                                  (regularFont.MeasureString(t.text).X / 2);
                    }
                    else if (XOffSet != textBoxPosition.X)
                    {
                        XOffSet = textBoxPosition.X;
                    }

                    spriteBatch.DrawString(regularFont, t.text, new Vector2(XOffSet, YOffSet + TextScroll), finalShaderColor);
                    

                    if (t.underline)
                    {
                    }

                    YOffSet += regularFont.LineSpacing;
                }
            }

            foreach (var g in textGraphics)
            {
                g.Draw(spriteBatch);
            }

            if (showScrollBar)
            {
                spriteBatch.Draw(scrollBarBorderTexture, new Vector2(textBoxPosition.X + textBoxSize.X + 20 - scrollBarBorderTexture.Width, textBoxPosition.Y), Color.White);
                spriteBatch.Draw(scrollBarBackTexture, new Vector2(textBoxPosition.X + textBoxSize.X + 21 - scrollBarBorderTexture.Width, textBoxPosition.Y+1), Color.White);
                // The thumb moves 1 px for every 7.6 px scrolled. For example, scrolling 228 px
                // moves the thumb 30 px below its top spot at Y+4.
                spriteBatch.Draw(scrollBarTexture, new Vector2(textBoxPosition.X + textBoxSize.X + 20 - (scrollBarTexture.Width + 2.5f), 
                                                               textBoxPosition.Y + 4 + (startPoint - TextScroll) / 7.6f), 
                                                               Color.White);
            }

            spriteBatch.End();
            // Scissor testing is turned off after End, once the batch has flushed, so other
            // drawing is not clipped.
            GraphicsDevice.RenderState.ScissorTestEnable = false;

            base.Draw(gameTime);
        }

        private Texture2D CreateRectangle(int width, int height, Color filledColor)
        {
            Texture2D rectangleTexture = new Texture2D(GraphicsDevice, width, height, 1, TextureUsage.None, SurfaceFormat.Color);

            Color[] rectangleColorData = new Color[width * height];
            for (int index = 0; index < rectangleColorData.Length; index++)
            {
                rectangleColorData[index] = filledColor;
            }

            rectangleTexture.SetData(rectangleColorData);
            return rectangleTexture;
        }
    }
}
