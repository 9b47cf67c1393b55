/*
 * A leaderboard screen that shows one of three high-score lists (global, friends, own) at a time,
 * with a detail panel for the chosen entry. Callers fill the three public score lists and call
 * BuildAllLists, which turns each list into rows of its own ListBox; LoadContent also calls it.
 * Show sets alive so that Update and Draw run. Each frame, Update reads all four gamepads: the
 * shoulder buttons cycle the header menu, and B or Back hides the screen. It then makes only the
 * matching ListBox alive and copies that list's selected entry into SelectedScoreDetails, which
 * Draw renders beside the list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace BombsAway
{
    public class LeaderBoards : Microsoft.Xna.Framework.DrawableGameComponent
    {
        // Member Variables
        private SpriteBatch spriteBatch;
        
        /// <summary>
        /// Both fonts are loaded in LoadContent, so they are null until then.
        /// </summary>
        public SpriteFont headerFont;
        public SpriteFont regularFont;
        public FlashingMenus leaderBoardMenu;
        public string gammer;

        /// <summary>
        /// Gates Update and Draw. Show sets it, and B or Back clears it along with the three list
        /// boxes.
        /// </summary>
        public bool alive = false;

        /// <summary>
        /// Each list must match its ListBox's rows index for index, because the selection handlers
        /// and Update index these lists with the box's selectedIndex. Call BuildAllLists after
        /// changing them.
        /// </summary>
        public List<Highscore> globalHighScores = new List<Highscore>();
        public List<Highscore> friendsHighScores = new List<Highscore>();
        public List<Highscore> selfHighScores = new List<Highscore>();

        private ListBox GlobalPlayerListBox = null;
        private ListBox FriendsPlayerListBox = null;
        private ListBox SelfListBox = null;

        /// <summary>
        /// When null, Draw shows only the "Score Details" heading and no fields.
        /// </summary>
        private Highscore SelectedScoreDetails = null;

        /// <summary>
        /// Never loaded here, so the caller must assign it before the first Draw while alive.
        /// </summary>
        public Texture2D screenTexture;

        public LeaderBoards(Microsoft.Xna.Framework.Game game) : base(game)
        {
        }

        public void RemoveDuplicates()
        {
            
        }

        /// <summary>
        /// Clears only the data. The list boxes keep their old rows until BuildAllLists runs, so
        /// their indexes no longer match these lists.
        /// </summary>
        public void ClearScores()
        {
            globalHighScores.Clear();
            friendsHighScores.Clear();
            selfHighScores.Clear();
        }

        public void Show()
        {
            alive = true;
        }

        public override void Initialize()
        {
            // Set up flashing menu
            leaderBoardMenu = new FlashingMenus();
            leaderBoardMenu.showAllOptions = false;
            leaderBoardMenu.flashSelectedOption = false;
            leaderBoardMenu.selectedColor = Color.WhiteSmoke;
            // Options get indexes 0, 1 and 2 in the order added. The switch in Update maps these
            // same indexes to the global, friends and self list boxes.
            leaderBoardMenu.Options.Add("Global Scores");
            leaderBoardMenu.Options.Add("Friends Scores");
            leaderBoardMenu.Options.Add("My Scores");
            leaderBoardMenu.selectedOption = 0;
            leaderBoardMenu.nonSelectedColor = Color.White;
            leaderBoardMenu.margin = new Point(5, 0);
            leaderBoardMenu.loopOptions = true;
            // headerFont is usually still null here because it is loaded later. LoadContent
            // assigns the menu font again.
            leaderBoardMenu.font = headerFont;
            leaderBoardMenu.centerOptions = true;
            leaderBoardMenu.drawPoint =  new Vector2(165.0f, 157.0f);

            // Each list box is added as its own game component, so the game updates and draws it.
            // It starts not alive, and Update enables only the selected one. All three share the
            // same size and position, so they occupy one spot on screen.
            GlobalPlayerListBox = new ListBox(Game);
            GlobalPlayerListBox.SelectedIndexChanged += new EventHandler(GlobalPlayerListBoxSelectedItemChanged);
            GlobalPlayerListBox.alive = false;
		    GlobalPlayerListBox.textBoxSize = new Vector2(390.0f, 260.0f);
		    GlobalPlayerListBox.textBoxPosition = new Vector2(72.0f, 210.0f);
            GlobalPlayerListBox.startPoint = 210;
            GlobalPlayerListBox.showScrollBar = true;
            Game.Components.Add(GlobalPlayerListBox);

            FriendsPlayerListBox = new ListBox(Game);
            FriendsPlayerListBox.SelectedIndexChanged += new EventHandler(FriendsPlayerListBoxSelectedItemChanged);
            FriendsPlayerListBox.alive = false;
            FriendsPlayerListBox.textBoxSize = new Vector2(390.0f, 260.0f);
            FriendsPlayerListBox.textBoxPosition = new Vector2(72.0f, 210.0f);
            FriendsPlayerListBox.startPoint = 210;
            FriendsPlayerListBox.showScrollBar = true;
            // Only the friends list sets an empty-list message. All three get listEmptyStringFont
            // in LoadContent.
            FriendsPlayerListBox.listEmptyString = "<< No friends are playing Bombs Away >>";
            Game.Components.Add(FriendsPlayerListBox);

            SelfListBox = new ListBox(Game);
            SelfListBox.SelectedIndexChanged += new EventHandler(SelfPlayerListBoxSelectedItemChanged);
            SelfListBox.alive = false;
            SelfListBox.textBoxSize = new Vector2(390.0f, 260.0f);
            SelfListBox.textBoxPosition = new Vector2(72.0f, 210.0f);
            SelfListBox.startPoint = 210;
            SelfListBox.showScrollBar = true;
            Game.Components.Add(SelfListBox);

            // Runs last because in XNA, DrawableGameComponent.Initialize triggers LoadContent,
            // which uses the list boxes and the menu created above.
            base.Initialize();
        }

        /// <summary>
        /// Keeps the detail panel in step with selection changes. Update also reassigns
        /// SelectedScoreDetails every frame from the active box.
        /// </summary>
        private void FriendsPlayerListBoxSelectedItemChanged(object sender, EventArgs e)
        {
            SelectedScoreDetails = friendsHighScores[FriendsPlayerListBox.selectedIndex];
        }

        private void GlobalPlayerListBoxSelectedItemChanged(object sender, EventArgs e)
        {
            SelectedScoreDetails = globalHighScores[GlobalPlayerListBox.selectedIndex];
        }

        private void SelfPlayerListBoxSelectedItemChanged(object sender, EventArgs e)
        {
            SelectedScoreDetails = selfHighScores[SelfListBox.selectedIndex];
        }

        /// <summary>
        /// Loads the fonts and builds the score lists.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            headerFont = Game.Content.Load<SpriteFont>(@"Fonts\levelText");
            regularFont = Game.Content.Load<SpriteFont>(@"Fonts\Heading2");
            GlobalPlayerListBox.listEmptyStringFont = regularFont;
            FriendsPlayerListBox.listEmptyStringFont = regularFont;
            SelfListBox.listEmptyStringFont = regularFont;
            leaderBoardMenu.font = headerFont;
            // Builds rows from whatever the score lists hold at load time. Later data needs
            // another BuildAllLists call.
            BuildAllLists();
            
            base.LoadContent();
        }

        public void BuildAllLists()
        {
            BuildGlobalList();
            // Each box is reset right after its rows are rebuilt.
            GlobalPlayerListBox.Reset();
            
            BuildFriendList();
            FriendsPlayerListBox.Reset();

            BuildSelfList();
            SelfListBox.Reset();
        }

        private void BuildGlobalList()
        {
            // Clearing first stops repeated builds from appending a second copy of every row.
            GlobalPlayerListBox.Rows.Clear();
            for (int i = 0; i < globalHighScores.Count; i++)
            {
                GlobalPlayerListBox.Rows.Add(BuildListRow(GlobalPlayerListBox, globalHighScores[i]));
            }

            // The first row is selected only when there is one. An empty list leaves selectedIndex
            // unchanged, and Update treats a negative index as no selection.
            if (globalHighScores.Count > 0)
            {
                GlobalPlayerListBox.selectedIndex = 0;
            }      
        }

        private void BuildFriendList()
        {
            FriendsPlayerListBox.Rows.Clear();
            for (int i = 0; i < friendsHighScores.Count; i++)
            {
                FriendsPlayerListBox.Rows.Add(BuildListRow(FriendsPlayerListBox, friendsHighScores[i]));
            }

            if (friendsHighScores.Count > 0)
            {
                FriendsPlayerListBox.selectedIndex = 0;
            } 
        }

        private void BuildSelfList()
        {
            SelfListBox.Rows.Clear();
            for (int i = 0; i < selfHighScores.Count; i++)
            {
                SelfListBox.Rows.Add(BuildListRow(SelfListBox, selfHighScores[i]));
            }

            if (selfHighScores.Count > 0)
            {
                SelfListBox.selectedIndex = 0;
            }
        }

        /// <summary>
        /// Makes a two-column row as tall as one regularFont line. For a score with Ranking 3,
        /// Gamer "Ace" and Score 1200, the left column reads "3.  Ace" in 250 pixels and the right
        /// column reads "1200", right-justified in 100 pixels.
        /// </summary>
        private Row BuildListRow(ListBox ls, Highscore hs)
        {
            Row row = new Row();
            Column col1 = new Column();
            Column col2 = new Column();

            row.Height = regularFont.LineSpacing;
			col1.Width = 250;		// Width of the col line we are adding
            col1.Justification = Column.Justifications.Left;
			col1.Text = new Item(hs.Ranking + ".  " + hs.Gamer, Color.White, regularFont);
			col2.Width = 100;		// Width of the col line we are adding
            col2.Justification = Column.Justifications.Right;
			col2.Text = new Item(hs.Score.ToString(), Color.White, regularFont);
			row.Columns.Add(col1);
			row.Columns.Add(col2);

            return row;
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // While hidden, neither the menu nor the list selections are touched.
            if (!alive)
                return;

            // Record button press
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                // While the system Guide is open, the method returns before reading any pad, so
                // the menu update and list switching are skipped too.
                if (Guide.IsVisible)
                    return;
                // This tests whether the button is held, not whether it was newly pressed. The
                // menu receives gameTime with each move request.
                if (GamePad.GetState(i).Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    leaderBoardMenu.MovePrevious(gameTime);
                }
                if (GamePad.GetState(i).Buttons.RightShoulder == ButtonState.Pressed)
                {
                    leaderBoardMenu.MoveNext(gameTime);
                }
                // B or Back on any of the four pads hides all three list boxes and this screen. It
                // returns before the menu update.
                if (GamePad.GetState(i).Buttons.B == ButtonState.Pressed || GamePad.GetState(i).Buttons.Back == ButtonState.Pressed)
                {
                    GlobalPlayerListBox.alive = false;
                    FriendsPlayerListBox.alive = false;
                    SelfListBox.alive = false;
                    alive = false;
                    return;
                }
            }

            // For example, option 1 enables only the friends box and shows its selected entry, or
            // nothing when its selectedIndex is negative.
            switch (leaderBoardMenu.selectedOption)
            {
                case 0:
                    GlobalPlayerListBox.alive = true;
                    if (GlobalPlayerListBox.selectedIndex < 0)
                    {
                        SelectedScoreDetails = null;
                    }
                    else
                    {
                        SelectedScoreDetails = globalHighScores[GlobalPlayerListBox.selectedIndex];
                    }
                    FriendsPlayerListBox.alive = false;
                    SelfListBox.alive = false;
                    break;
                case 1:
                    GlobalPlayerListBox.alive = false;
                    FriendsPlayerListBox.alive = true;
                    if (FriendsPlayerListBox.selectedIndex < 0)
                    {
                        SelectedScoreDetails = null;
                    }
                    else
                    {
                        SelectedScoreDetails = friendsHighScores[FriendsPlayerListBox.selectedIndex];
                    }
                    SelfListBox.alive = false;
                    break;
                case 2:
                    FriendsPlayerListBox.alive = false;
                    GlobalPlayerListBox.alive = false;
                    SelfListBox.alive = true;
                    if (SelfListBox.selectedIndex < 0)
                    {
                        SelectedScoreDetails = null;
                    }
                    else
                    {
                        SelectedScoreDetails = selfHighScores[SelfListBox.selectedIndex];
                    }
                    break;
                default:
                    break;
            }

            leaderBoardMenu.Update(gameTime);
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the game component, if it is visible.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {
            if (!alive)
                return;
            
            // The background is inset 39 pixels on the left and right and 17 on the top and
            // bottom. A 1280x720 viewport gives a 1202x686 rectangle at (39, 17).
            Rectangle r = new Rectangle(39, 17, GraphicsDevice.Viewport.Width - 78, GraphicsDevice.Viewport.Height - 34);
            // The background, menu and details share one batch. The list boxes draw themselves as
            // separate components.
            spriteBatch.Begin();
            spriteBatch.Draw(screenTexture, r, Color.White);
            leaderBoardMenu.Draw(spriteBatch);

            // Draw Player Details
            CenterString(headerFont, "Score Details", Color.White, new Vector2(525.0f, 155.0f), 715.0f);
            if (SelectedScoreDetails != null)
            {
                DrawScoreDetails(SelectedScoreDetails);
            }
            
            spriteBatch.End();
            
            base.Draw(gameTime);
        }

        /// <summary>
        /// Lines are stacked downward from the heading's y position, advancing by font line
        /// spacing. The name, ranking label and rank are centred first, then label and value pairs
        /// follow.
        /// </summary>
        private void DrawScoreDetails(Highscore hs)
        {
            // Draw Player Name
            Vector2 p = new Vector2(525.0f, 155.0f);
            float iconLeftMargin = 520.0f;    // Extreme left margin for icon
            float iconRightMargin = 715.0f;
            Color textColor = Color.Red;
            
            // Drops one and a half header lines below the "Score Details" heading before the gamer
            // name.
            p.Y += headerFont.LineSpacing * 1.5f;
            CenterString(regularFont, hs.Gamer, textColor, p, iconRightMargin);
            p.Y += regularFont.LineSpacing;
            CenterString(headerFont, "Ranking", Color.White, p, iconRightMargin);
            p.Y += regularFont.LineSpacing * 1.5f;
            CenterString(headerFont, "#" + hs.Ranking, Color.Yellow, p, iconRightMargin);
            // Together with the next advance, this leaves one blank line between the rank and the
            // field rows.
            p.Y += regularFont.LineSpacing;
            
            p.Y += regularFont.LineSpacing;
            // The label rows start 20 pixels left of the heading's left edge, at x 505.
            p.X -= 20.0f;
            spriteBatch.DrawString(regularFont, "Date:  ", p, Color.White);
            // Each value is drawn in red right after its white label, offset by the label's
            // measured width, including its two trailing spaces.
            spriteBatch.DrawString(regularFont, hs.When.ToShortDateString() + " " + hs.When.ToShortTimeString(), new Vector2(p.X + regularFont.MeasureString("Date:  ").X, p.Y), Color.Red);
            p.Y += regularFont.LineSpacing;
            spriteBatch.DrawString(regularFont, "Difficulty:  ", p, Color.White);
            spriteBatch.DrawString(regularFont, hs.Difficulty, new Vector2(p.X + regularFont.MeasureString("Difficulty:  ").X, p.Y), Color.Red);
            p.Y += regularFont.LineSpacing;
            spriteBatch.DrawString(regularFont, "Level:  ", p, Color.White);
            spriteBatch.DrawString(regularFont, hs.Level.ToString(), new Vector2(p.X + regularFont.MeasureString("Level:  ").X, p.Y), Color.Red);
            p.Y += regularFont.LineSpacing;
            spriteBatch.DrawString(regularFont, "Power Ups Collected:  ", p, Color.White);
            spriteBatch.DrawString(regularFont, hs.PowerUpsCollected.ToString(), new Vector2(p.X + regularFont.MeasureString("Power Ups Collected:  ").X, p.Y), Color.Red);
            p.Y += regularFont.LineSpacing;
            spriteBatch.DrawString(regularFont, "Magic Detonators Used:  ", p, Color.White);
            spriteBatch.DrawString(regularFont, hs.MagicDetonatorsUsed.ToString(), new Vector2(p.X + regularFont.MeasureString("Magic Detonators Used:  ").X, p.Y), Color.Red);
        }

        /// <summary>
        /// Centres text between position.X and rightMargin. With 525 and 715 the centre is 620, so
        /// text 100 pixels wide starts at x 570. The position parameter is a Vector2 copy, so the
        /// caller's vector is unchanged.
        /// </summary>
        private void CenterString(SpriteFont font, String text, Color textColor, Vector2 position, float rightMargin)
        {
            float center = position.X + ((rightMargin - position.X) * 0.5f);
            position.X = center - (font.MeasureString(text).X * 0.5f);
            spriteBatch.DrawString(font, text, position, textColor);
        }

        private void DrawHighScoreDetails(GameTime gameTime, Highscore hs)
        {
        }
    }
}
