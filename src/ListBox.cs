/*
 * Draws a scrollable, multi-column text list clipped to a box, with an optional scroll bar and
 * gamepad control of both scrolling and a selected row. Rows are stacked from the top, each one
 * Height below the last, and shifted by the scroll offset TextScroll, which stays between
 * stopPoint (last row on the box bottom) and startPoint (first row at its unscrolled place).
 * SetupScrollBar works out the total height, that range and the bar textures. It runs when Rows is
 * assigned, when the list is switched on, and from Draw after Reset has dropped the border
 * texture. Update moves TextScroll with the thumbstick and steps selectedIndex with the D-pad,
 * scrolling the selected row into view through GetRowOffset.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BombsAway
{
    public class ListBox : Microsoft.Xna.Framework.DrawableGameComponent
    {

        SpriteBatch spriteBatch;
        /// <summary>
        /// Scroll offset at which the first row sits at its unscrolled place; it is the upper bound
        /// of TextScroll and the origin that GetItemLocation measures from.
        /// </summary>
        public int startPoint;
        /// <summary>
        /// Lowest allowed TextScroll; it equals startPoint when every row fits in the box.
        /// </summary>
        float stopPoint;
        public bool showScrollBar;
        public SpriteFont listEmptyStringFont;
        float mAlphaValue;
        Texture2D scrollBarTexture;
        Texture2D scrollBarBackTexture;
        Texture2D scrollBarBorderTexture;
        #region properties
        List<Row> _rows = new List<Row>();
        /// <summary>
        /// Assigning a new list recomputes the scroll range and bar; adding to the returned list
        /// does not, until SetupScrollBar runs again.
        /// </summary>
        public List<Row> Rows
        {
            get
            {
                return _rows;
            }
            set
            {
                _rows = value;
                SetupScrollBar();
            }
        }
        bool _alive = false;
        /// <summary>
        /// Only an off-to-on change recomputes the layout; setting the same value again does
        /// nothing.
        /// </summary>
        public bool alive
        {
            get { return _alive; }
            set
            {
                if (_alive != value)
                {
                    _alive = value;
                    if (_alive)
                    {
                        SetupScrollBar();

                    }
                }
            }
        }
        public bool allowSelection = true;
        public Color selectedColor = Color.Red;
        /// <summary>
        /// -1 means no row is selected; the first D-pad step in either direction selects row 0.
        /// </summary>
        public int selectedIndex = -1;
        
        public bool fadeOutAtEnd = false;

        public bool autoRestart = false;

        public string listEmptyString = "< This List Is Currently Empty >";
        public bool showListEmptyString = true;

        /// <summary>
        /// Vertical offset added to every row's y; larger values move the rows down.
        /// </summary>
        float TextScroll = 197;
        int timeSinceLastAutoFadeIncrement = 0;
        int autoIncrementFadeDelay = 20;
        int autoFadeIncrement = 3;
        float velocity = 0;
        public List<Item> Items = new List<Item>();
        /// <summary>
        /// Milliseconds of D-pad hold counted towards the next repeat, shared by all pads.
        /// </summary>
        int timeSinceLastSelectionChange = 0;
        int autoSelectionChangeDelay = 150;
        float itemsHeight = 0;
        /// <summary>
        /// Set by SetupScrollBar; Draw shows the bar only when the rows are taller than the box.
        /// </summary>
        bool scrollBarNeeded = false;
        public bool autoScroll = false;
        public PlayerIndex controllingPlayer = PlayerIndex.One;
        /// <summary>
        /// Together with textBoxSize, this is both the clip rectangle for Draw and the area the
        /// rows and scroll bar are laid out in.
        /// </summary>
        public Vector2 textBoxPosition = new Vector2(200, 200);
        public Vector2 textBoxSize = new Vector2(200, 200);
        public List<GameObject> textGraphics = new List<GameObject>();    
    #endregion


    public event EventHandler SelectedIndexChanged;

    public ListBox(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Scrolls back to the top and drops the border texture, so Draw rebuilds the scroll bar on
        /// its next pass while the bar is needed; selectedIndex is left as it was.
        /// </summary>
        public void Reset()
        {

            TextScroll = startPoint;
            mAlphaValue = 255;
            itemsHeight = 0;
            timeSinceLastSelectionChange = 0;
            if (this.autoScroll)
            {
                velocity = -0.5f;
            }
            if (scrollBarBorderTexture != null) scrollBarBorderTexture.Dispose();
            scrollBarBorderTexture = null;
        }

        public void SetupScrollBar()
        {
            Vector2 scrollBarSize = new Vector2();
            itemsHeight = 0;
            // The rows' height and the scroll range are needed whether or not the bar is shown.
            foreach (Row r in _rows)
            {
                itemsHeight += r.Height;
            }

            if (itemsHeight > textBoxSize.Y)
            {
                // Simplifies to box bottom minus total height: with the box at y 200, 200 high,
                // and 500 pixels of rows, stopPoint is -100, where the last row ends at y 400.
                stopPoint = -itemsHeight + startPoint + (textBoxPosition.Y - startPoint) + textBoxSize.Y;
            }
            else
            {
                stopPoint = startPoint;
            }

            if (showScrollBar)
            {
                // The textures of an earlier setup are released before new ones are made.
                if (scrollBarBorderTexture != null) scrollBarBorderTexture.Dispose();
                if (scrollBarBackTexture != null) scrollBarBackTexture.Dispose();
                if (scrollBarTexture != null) scrollBarTexture.Dispose();
                // The border is 9 pixels wide and the track inside it 7, running the box height
                // less 1 and less 3 pixels.
                scrollBarBorderTexture = CreateRectangle(9, (int)(textBoxSize.Y - 1), Color.DarkGray);
                scrollBarBackTexture = CreateRectangle(7, (int)(textBoxSize.Y - 3), Color.Gray);

                scrollBarSize.X = 3;

                // Content no taller than the box gets a full-length thumb and no scroll bar.
                if (itemsHeight <= textBoxSize.Y)
                {
                    scrollBarSize.Y = scrollBarBackTexture.Height - 6;
                    scrollBarNeeded = false;
                }
                else if (itemsHeight > 0)
                {
                    // Thumb length is the visible share of the track minus 6 pixels of margin,
                    // with 8 as the clamp's lower bound: a 200-high box over 500 pixels of rows
                    // gives 0.4 × (197 − 6) = 76.4, drawn as 76.
                    scrollBarSize.Y = MathHelper.Clamp(((textBoxSize.Y / itemsHeight) * (scrollBarBackTexture.Height - 6)), 8f, ((textBoxSize.Y / itemsHeight) * (scrollBarBackTexture.Height - 6)));
                    scrollBarNeeded = true;
                }
                else
                {
                    scrollBarSize.Y = 28;
                }

                scrollBarTexture = CreateRectangle((int)scrollBarSize.X, (int)scrollBarSize.Y, Color.LightGray);

            }

        }

        #region game component
        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            base.LoadContent();
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            if (!_alive)
                return;

            // All four pad slots, PlayerIndex.One to Four, are read each frame, so any pad can
            // drive the list.
            for (PlayerIndex i = 0; i <= PlayerIndex.Four; i++)
            {
                GamePadState gamePadState = GamePad.GetState(i);
                if (gamePadState.ThumbSticks.Left.Y < 0)
                {
                    // At full tilt the stick moves the list 100 pixels per frame, not scaled by
                    // frame time; pushing up (positive Y) raises TextScroll and moves the rows
                    // down, and the clamp keeps TextScroll between stopPoint and startPoint.
                    velocity = gamePadState.ThumbSticks.Left.Y * 100f;
                    TextScroll = MathHelper.Clamp(TextScroll + velocity, stopPoint, startPoint);
   
                }
                else if (gamePadState.ThumbSticks.Left.Y > 0)
                {
                    velocity = gamePadState.ThumbSticks.Left.Y * 100f;
                    TextScroll = MathHelper.Clamp(TextScroll + (velocity), stopPoint, startPoint);
      
                }
                else if (allowSelection && _rows.Count > 0)
                {
                    // Time builds up only while this pad holds the D-pad down or up, as in the
                    // menus, so idle pads do not speed up the repeat.
                    if (gamePadState.DPad.Down == ButtonState.Pressed || gamePadState.DPad.Up == ButtonState.Pressed)
                        timeSinceLastSelectionChange += gameTime.ElapsedGameTime.Milliseconds;
                    // After 150 ms of holding, each further 150 ms moves the selection one row;
                    // surplus time carries over, and the counter is not cleared on release.
                    if (timeSinceLastSelectionChange > autoSelectionChangeDelay)
                    {
                        timeSinceLastSelectionChange -= autoSelectionChangeDelay;
                        if (gamePadState.DPad.Down == ButtonState.Pressed)
                        {
                            // Clamping keeps the index on a row, so from -1 the first press
                            // selects row 0, and at either end the index stays put while the event
                            // is still raised.
                            this.selectedIndex = (int)MathHelper.Clamp(this.selectedIndex + 1, 0f, _rows.Count - 1);
                            if (SelectedIndexChanged != null)
                                SelectedIndexChanged(this, new EventArgs());
                            // Scrolls so that the newly selected row lies fully inside the box.
                            this.EnsureItemVisible(_rows[this.selectedIndex]);
                        }
                        else if (gamePadState.DPad.Up == ButtonState.Pressed)
                        {
                            this.selectedIndex = (int)MathHelper.Clamp(this.selectedIndex - 1, 0f, _rows.Count - 1);
                            if (SelectedIndexChanged != null)
                                SelectedIndexChanged(this, new EventArgs());
                            this.EnsureItemVisible(_rows[this.selectedIndex]);
                        }
                    }
                }
            }
            base.Update(gameTime);
        }
        #endregion

        /// <summary>
        /// Allows the game component to draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {
            Color drawingColor = Color.White;
            if (!_alive)
                return;


            // Everything drawn until the scissor test is turned off is clipped to the box,
            // including rows scrolled above or below it.
            GraphicsDevice.ScissorRectangle = new Rectangle((int)textBoxPosition.X, (int)textBoxPosition.Y, (int)textBoxSize.X, (int)textBoxSize.Y);
            GraphicsDevice.RenderState.ScissorTestEnable = true;
            float height = 0;
            float position = textBoxPosition.X;

            spriteBatch.Begin();
            // For an empty list, listEmptyStringFont must be set; the message is centred in the
            // box by its measured size.
            if (_rows.Count == 0 && showListEmptyString)
            {
                spriteBatch.DrawString(listEmptyStringFont, listEmptyString, new Vector2(textBoxPosition.X + (textBoxSize.X / 2) - (listEmptyStringFont.MeasureString(listEmptyString).X / 2),
                                                                                   textBoxPosition.Y + (textBoxSize.Y / 2) - (listEmptyStringFont.MeasureString(listEmptyString).Y / 2)),
                                                                                    Color.LightGray);
            }
            else
            {
                // Each row starts at the box's left edge, at a y equal to the running total of the
                // heights above it plus TextScroll.
                foreach (Row r in _rows)
                {
                    position = textBoxPosition.X;
    
                    foreach (Column c in r.Columns)
                    {
                        // The whole selected row takes selectedColor in place of each column's own
                        // text colour.
                        if (allowSelection && _rows.IndexOf(r) == selectedIndex)
                        {
                            drawingColor = selectedColor;
                        }
                        else
                        {
                            drawingColor = c.Text.textColor;
                        }
                        // Left columns start at the column's left edge and right columns end at
                        // its right edge; only these two are drawn, and each advances x by the
                        // column width.
                        if (c.Justification == Column.Justifications.Left)
                        {
                            spriteBatch.DrawString(c.Text.font, c.Text.text, new Vector2(position, height + TextScroll), drawingColor);
                            position += c.Width;
                        }
                        else if (c.Justification == Column.Justifications.Right)
                        {
                            spriteBatch.DrawString(c.Text.font, c.Text.text, new Vector2(position + c.Width - c.Text.font.MeasureString(c.Text.text).X, height + TextScroll), drawingColor);
                            position += c.Width;
                        }
                    }

                    height += r.Height;
                }
            }
            if (showScrollBar && scrollBarNeeded)
            {

                // A null border means Reset has dropped it, so the textures are rebuilt before
                // drawing.
                if (scrollBarBorderTexture == null)
                {
                    SetupScrollBar();
                }
                spriteBatch.Draw(scrollBarBorderTexture, new Vector2(textBoxPosition.X + textBoxSize.X - scrollBarBorderTexture.Width, textBoxPosition.Y), Color.White);
                spriteBatch.Draw(scrollBarBackTexture, new Vector2(textBoxPosition.X + textBoxSize.X + 1- scrollBarBorderTexture.Width, textBoxPosition.Y + 1), Color.White);
                // The thumb moves down the track by the share of the scroll range used, 0 at
                // startPoint and 1 at stopPoint: with startPoint 200, stopPoint -100, TextScroll
                // 50 and a 76-pixel thumb it sits 4 + 0.5 × (197 − 82) = 61.5 pixels below the box
                // top.
                spriteBatch.Draw(scrollBarTexture, new Vector2(textBoxPosition.X + textBoxSize.X - (scrollBarTexture.Width + 2.5f), textBoxPosition.Y + 4 + (scrollBarBackTexture.Height - (scrollBarTexture.Height + 6)) * ((TextScroll - startPoint) / (stopPoint-startPoint))), Color.White);
            }
            spriteBatch.End();


            // Turned off again so that drawing after this is not clipped to the box.
            GraphicsDevice.RenderState.ScissorTestEnable = false;
            base.Draw(gameTime);
        }

        /// <summary>
        /// Returns the row's top before scrolling, measured from startPoint; a row not in the list
        /// gets startPoint.
        /// </summary>
        private float GetItemLocation(Row r)
        {
            float catchVal = startPoint;
            // Adds the heights of the rows above r, as the draw loop places them.
            for (int i = _rows.IndexOf(r) - 1;  0 <= i; i--)
            {
                    catchVal += _rows[i].Height;
            }
            return (catchVal);
        }

        /// <summary>
        /// A row counts as visible only when it needs no scrolling, meaning GetRowOffset returns 0.
        /// </summary>
        private bool IsItemVisible(Row r)
        {
            if (GetRowOffset(r) == 0)
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// Returns how far TextScroll must move to bring r fully inside the box: positive for a row
        /// above the view, negative for one below it, 0 when it fits. The view is measured in
        /// unscrolled coordinates, starting at startPoint plus the distance already scrolled.
        /// </summary>
        private float GetRowOffset(Row r)
        {
            float catchVal = 0;
            float viewPortTop = 0;
            float viewPortBottom = 0;

            catchVal = GetItemLocation(r);
            int ri = _rows.IndexOf(r);
            viewPortTop = startPoint + (startPoint - TextScroll);
            // With startPoint 200, TextScroll 100 and a 200-high box, the view runs from 300 to
            // 500, so a 20-high row at 520 gives 500 − 540 = −40, and adding that makes TextScroll
            // 60.
            viewPortBottom = (startPoint - TextScroll) + textBoxSize.Y + startPoint;

            // The first row at the top limit and the last row at the bottom limit count as in view
            // without measuring.
            if (ri == 0 &&  TextScroll == startPoint)
            {
                return 0;
            }

            if (ri == _rows.Count - 1 && TextScroll == stopPoint)
            {
                return 0;
            }

            if (viewPortTop > catchVal)
            {
                return viewPortTop - catchVal;
            }

            else if ((catchVal + r.Height) > viewPortBottom)
            {
                return viewPortBottom - (catchVal + r.Height);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Works from selectedIndex: the first and last rows snap to the scroll limits, and other
        /// rows move by just their offset, so a row below the view ends up on the bottom edge.
        /// </summary>
        private void EnsureItemVisible(Row row)
        {
  
            if (selectedIndex > -1 && _rows.Count - 1 >= selectedIndex && IsItemVisible(_rows[selectedIndex]) == false)
            {
                if (selectedIndex == 0)
                {
                    TextScroll = startPoint;
                }
                else if (selectedIndex == _rows.Count - 1)
                {
                    TextScroll = stopPoint;
                }
                else
                {
                    TextScroll += GetRowOffset(_rows[selectedIndex]);
                }

            }
        }

        /// <summary>
        /// Inclusive at both ends.
        /// </summary>
        private bool isBetween(float checkValue, float minValue, float maxValue)
        {
            if (checkValue >= minValue && checkValue <= maxValue)
            {
                return true;
            }
            return false;
        }

     
        private Texture2D CreateRectangle(int width, int height, Color filledColor)
        {
            // This allocates a new GPU texture on each call; SetupScrollBar creates three each
            // time it runs and releases the three it made before.
            Texture2D rectangleTexture = new Texture2D(GraphicsDevice, width, height, 1, TextureUsage.None, SurfaceFormat.Color);
            // One colour per pixel, so the array length matches width times height as SetData
            // needs.
            Color[] color = new Color[(width) * (height)];
            for (int i = 0; i < color.Length; i++)
            {
                color[i] = filledColor;
            }
            rectangleTexture.SetData(color);
            return rectangleTexture;
        }
    }
}
