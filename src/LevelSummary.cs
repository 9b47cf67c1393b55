/*
 * Shows an animated end-of-level or end-of-game summary. A truck carrying a sign drives in from
 * the right edge and stops where it is centred. The sign lists caught-out-of-total counts, hit
 * percentages and points for each bomb kind, plus remaining lives, all read from levelData at the
 * chosen level. ShowSummary picks the level and makes the component live, and Update moves the
 * truck, wheels and sign bombs together. The caller sees alive go false after a fresh A press.
 * Index 0 of levelData is the whole-game record that AddToGameSummary accumulates into.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    public class LevelSummary : Microsoft.Xna.Framework.DrawableGameComponent
    {
        // private varibles
        private SpriteBatch spriteBatch;
        private SpriteFont heading1Font;
        private SpriteFont heading2Font;
        private GameObject truck;
        private GameObject truckwheel1;
        private GameObject truckwheel2;
        private GameObject blackBomb;
        private GameObject smokeBomb;
        private GameObject dudBomb1;
        private GameObject dudBomb2;
        private Texture2D aButtonTexture;
        /// <summary>
        /// Width of the sign area on the truck graphic, used to centre the heading across it.
        /// </summary>
        private int signWidth = 262;
        private int level;
        /// <summary>
        /// Last frame's pad state. Exit needs A to go from Released here to Pressed now, so holding
        /// A does not count as repeated presses.
        /// </summary>
        private GamePadState playerOnePreviousGamePadState;
        /// <summary>
        /// Top-left of the sign text area, kept at (108, 35) from the truck's top-left so the text
        /// rides with the truck.
        /// </summary>
        private Vector2 signPosition;
        /// <summary>
        /// True while the summary is showing. Update and Draw do nothing once it is false, and the
        /// caller can watch it to learn the player has left.
        /// </summary>
        public bool alive;
        public SoundBank soundBank;
        /// <summary>
        /// Indexed by level number, with index 0 holding the whole game's totals. It must have an
        /// entry for every level passed to ShowSummary or AddToGameSummary.
        /// </summary>
        public List<LevelData> levelData = new List<LevelData>();
        // When gameOver is set, gameOverText heads the summary in place of "Level N Summary".
        public bool gameOver;
        public string gameOverText = "G A M E  O V E R";
        public string difficlutyString;

        /// <summary>
        /// Only this player's pad can close the summary.
        /// </summary>
        public PlayerIndex controllingPlayer = PlayerIndex.One;

        //constructor
        public LevelSummary(Game game)
            : base(game)
        {
        }

        // public methods

        public void ShowSummary(int Level)
        {
            level = Level;
            // Clearing the previous state makes its A read as Released, so an A already held when
            // the summary opens counts as a new press on the first Update.
            playerOnePreviousGamePadState = default(GamePadState);
            alive = true;
        }

        /// <summary>
        /// Adds the bombs of one level into levelData[0], the whole game's record, so that
        /// ShowSummary(0) shows the game's counts and points.
        /// </summary>
        public void AddToGameSummary(int Level)
        {
            // Each call adds once, so calling it twice for one level counts that level twice in
            // the totals.
            LevelData game = levelData[0];
            LevelData played = levelData[Level];

            game.blackBombsCount += played.blackBombsCount;
            game.blackBombsCaught += played.blackBombsCaught;
            // Points are a per-bomb value, multiplied by the caught count when drawn, so they are
            // copied rather than added. For example, 3 caught at 50 in level 1 and 4 caught at 50
            // in level 2 give a game row of 7 caught and +350 pts.
            game.blackBombsPoints = played.blackBombsPoints;

            game.smokeBombsCount += played.smokeBombsCount;
            game.smokeBombsCaught += played.smokeBombsCaught;
            game.smokeBombsPoints = played.smokeBombsPoints;

            game.dudsBombsCount += played.dudsBombsCount;
            game.dudsBombsCaught += played.dudsBombsCaught;
            game.dudsBombsPoints = played.dudsBombsPoints;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);

            truck = new GameObject(Game.Content.Load<Texture2D>(@"Sprites\Truck\truck-with-sign1"));
            // Starts 10 pixels past the right edge of the viewport, at a fixed height of 345.
            truck.position = new Vector2(Game.GraphicsDevice.Viewport.Width + 10, 345);
            truck.origPosition = truck.position;
            // Every other piece copies this velocity so the wheels, bombs and truck move as one
            // until Update zeroes them all.
            truck.velocity = new Vector2(-3f, 0);
            truck.alive = true;
            // so the locations work
            signPosition = new Vector2(truck.position.X + 108, truck.position.Y + 35);

            truckwheel1 = new GameObject(Game.Content.Load<Texture2D>(@"Sprites\Truck\truckwheels"));
            // The wheels sit 34 and 305 pixels in from the truck's left edge, the second 271 past
            // the first, at a fixed height of 545.
            truckwheel1.position = new Vector2(truck.position.X + 34, 545);
            truckwheel1.origPosition = truckwheel1.position;
            truckwheel1.velocity = truck.velocity;
            // Four 49-pixel frames in one row, changed every 200 ms while the truck drives.
            truckwheel1.frameSize = new Point(49, 49);
            truckwheel1.sheetSize = new Point(4, 1);
            truckwheel1.millisecondsPerFrame = 200;
            truckwheel1.alive = true;

            truckwheel2 = new GameObject(Game.Content.Load<Texture2D>(@"Sprites\Truck\truckwheels"));
            truckwheel2.position = new Vector2(truckwheel1.position.X + 271, truckwheel1.position.Y);
            truckwheel2.origPosition = truckwheel2.position;
            truckwheel2.velocity = truck.velocity;
            truckwheel2.frameSize = new Point(49, 49);
            truckwheel2.sheetSize = new Point(4, 1);
            truckwheel2.millisecondsPerFrame = 200;
            truckwheel2.alive = true;

            blackBomb = new GameObject(Game.Content.Load<Texture2D>(@"Sprites\Bombs\blackbombs"));
            // Bomb icons stack down the sign's left side at 15, 50 and 85 pixels below its top, 5
            // pixels in.
            blackBomb.position = new Vector2(signPosition.X + 5, signPosition.Y + 15);
            blackBomb.velocity = truck.velocity;
            blackBomb.frameSize = new Point(34, 66);
            blackBomb.sheetSize = new Point(6, 1);
            blackBomb.millisecondsPerFrame = 50;
            blackBomb.alive = true;
            blackBomb.scale = .5f;

            smokeBomb = new GameObject(Game.Content.Load<Texture2D>(@"Sprites\Bombs\smokebombs"));
            smokeBomb.position = new Vector2(signPosition.X + 5, signPosition.Y + 50);
            smokeBomb.velocity = truck.velocity;
            smokeBomb.frameSize = new Point(28, 52);
            smokeBomb.sheetSize = new Point(6, 1);
            smokeBomb.millisecondsPerFrame = 50;
            smokeBomb.alive = true;
            smokeBomb.scale = .4f;

            dudBomb1 = new GameObject(Game.Content.Load<Texture2D>(@"Sprites\Bombs\blackbombs"));
            dudBomb1.position = new Vector2(signPosition.X + 5, signPosition.Y + 85);
            dudBomb1.velocity = truck.velocity;
            dudBomb1.frameSize = new Point(34, 66);
            dudBomb1.sheetSize = new Point(6, 1);
            // The dud row shows still frames: the black bomb sheet without animation, and a
            // fuseless smoke bomb 20 pixels further along.
            dudBomb1.Animate = false;
            // The truck is already alive here, so this sets true.
            dudBomb1.alive = truck.alive;
            dudBomb1.scale = .5f;

            dudBomb2 = new GameObject(Game.Content.Load<Texture2D>(@"Sprites\Bombs\smokebomb-nofuse"));
            dudBomb2.position = new Vector2(signPosition.X + 25, signPosition.Y + 85);
            dudBomb2.velocity = truck.velocity;
            dudBomb2.frameSize = new Point(28, 52);
            dudBomb2.sheetSize = new Point(6, 1);
            dudBomb2.Animate = false;
            dudBomb2.alive = truck.alive;
            dudBomb2.scale = .4f;

            aButtonTexture = Game.Content.Load<Texture2D>(@"Buttons\xboxControllerButtonA");
            heading1Font = Game.Content.Load<SpriteFont>(@"Fonts\Heading1");
            heading2Font = Game.Content.Load<SpriteFont>(@"Fonts\Heading2");

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // The pad is read before the alive check, but the previous state is only stored while
            // the summary is alive.
            GamePadState gamePadState = GamePad.GetState(controllingPlayer);

            if (!alive) return;

            // update the sign position
            signPosition = new Vector2(truck.position.X + 108, truck.position.Y + 35);

            // when the truck gets to the middle of the screen, 
            // then stop the truck
            if (truck.position.X <= (Game.GraphicsDevice.Viewport.Width / 2 - truck.sprite.Width / 2))
            {
                // The stop point uses integer division: with an 800-wide viewport and a 400-wide
                // truck it is X <= 200. Velocities are zeroed before the Update calls below, so
                // those calls run with zero velocity.
                truck.velocity = new Vector2(0, 0);

                // stop the wheels
                truckwheel1.velocity = new Vector2(0, 0);
                // Wheel animation is switched off together with their velocity.
                truckwheel1.Animate = false;
                truckwheel2.velocity = new Vector2(0, 0);
                truckwheel2.Animate = false;

                // stop the bombs and smoke bombs
                blackBomb.velocity = truck.velocity;
                smokeBomb.velocity = truck.velocity;
                dudBomb1.velocity = truck.velocity;
                dudBomb2.velocity = truck.velocity;
            }

            // Each piece updates itself. Because all share one velocity, they keep their offsets
            // from the truck.
            truck.Update(gameTime);
            truckwheel1.Update(gameTime);
            truckwheel2.Update(gameTime);
            blackBomb.Update(gameTime);
            smokeBomb.Update(gameTime);
            dudBomb1.Update(gameTime);
            dudBomb2.Update(gameTime);
            
            // Check for "Exit Summary" request
            if (gamePadState.Buttons.A == ButtonState.Pressed &&
                        playerOnePreviousGamePadState.Buttons.A == ButtonState.Released)
            {
                // Only a fresh press closes the summary. The caller reads alive to move on.
                alive = false;
            }

            // Stored on every live Update so the next frame compares against this one's buttons.
            playerOnePreviousGamePadState = gamePadState;
        }

        public override void Draw(GameTime gameTime)
        {
            if (!alive) return;

            // Alpha blending lets the transparent parts of the sprite sheets show what is behind
            // them.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            // draw the exit button
            spriteBatch.Draw(aButtonTexture, new Vector2(560, 550), Color.White);
            // The exit prompt sits at a fixed screen position, not on the sign.
            spriteBatch.DrawString(heading2Font, "Exit Summary", new Vector2(590, 556), Color.White);

            // draw the truck first
            truck.Draw(spriteBatch);

            // draw the wheels next
            truckwheel1.Draw(spriteBatch);
            truckwheel2.Draw(spriteBatch);

            // draw the bombs on the poster
            blackBomb.Draw(spriteBatch);
            smokeBomb.Draw(spriteBatch);
            dudBomb1.Draw(spriteBatch);
            dudBomb2.Draw(spriteBatch);

            // The text is drawn after the truck and icons so it lands on top of the sign.
            DrawHeading();
            DrawBlackBombs();
            DrawSmokeBombs();
            DrawDudBombs();
            DrawLives();

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public void DrawHeading()
        {
            // Draw "Level -X- Summary", or the game over text
            string heading = gameOver ? gameOverText : "Level " + level.ToString() + " Summary";
            // Centred across the sign: X is signX + 131 minus half the text width, so a 200-pixel
            // heading starts 31 pixels into the sign. Y is the sign's top.
            spriteBatch.DrawString(heading1Font, heading,
                new Vector2(signPosition.X + ((signWidth * .5f) - (heading1Font.MeasureString(heading).X * .5f)), signPosition.Y),
                Color.Black);
        }

        /// <summary>
        /// Black bomb row at Y 200, with caught / count at X 400, percentage at 475 and points at
        /// 550. In the points text the multiplication runs before the string join, so 3 caught at
        /// 50 shows " +150 pts".
        /// </summary>
        public void DrawBlackBombs()
        {
            // Blackbombs caught/count -percent- Points
            // draw animated blackbomb cruising along
            blackBomb.Draw(spriteBatch);
            // draw blackbombs caught/count 
            spriteBatch.DrawString(heading2Font, levelData[level].blackBombsCaught.ToString() + " / " + levelData[level].blackBombsCount.ToString(),
                new Vector2(400, 200), Color.White);
            // draw percent
            if (levelData[level].blackBombsCount > 0)
            {
                // Integer percentage, truncated: 3 caught of 8 gives 300 / 8 = 37%.
                spriteBatch.DrawString(heading2Font, ((levelData[level].blackBombsCaught * 100) / levelData[level].blackBombsCount).ToString() + "%",
                    new Vector2(475, 200), Color.White);
            }
            else
            {
                // A zero count shows --- here instead of dividing by zero.
                spriteBatch.DrawString(heading2Font, "---",
                    new Vector2(475, 200), Color.White);
            }
            // draw points
            spriteBatch.DrawString(heading2Font, " +" + levelData[level].blackBombsCaught * levelData[level].blackBombsPoints + " pts",
                new Vector2(550, 200), Color.White);
        }
        /// <summary>
        /// Smoke bomb row at Y 250, with a label at X 200 and the same three columns as the black
        /// bomb row.
        /// </summary>
        public void DrawSmokeBombs()
        {
            // Smokebombs caught/count +points pts
            // draw "Smoke Bombs Caught"
            spriteBatch.DrawString(heading2Font, "Smoke Bombs Caught", new Vector2(200, 250), Color.White);
            // draw smokebombs caught/count
            spriteBatch.DrawString(heading2Font, levelData[level].smokeBombsCaught.ToString() + " / " + levelData[level].smokeBombsCount.ToString(),
                new Vector2(400, 250), Color.White);
            // draw percent
            if (levelData[level].smokeBombsCount > 0)
            {
                // Same truncated percentage as the black bombs: 1 of 3 shows 33%.
                spriteBatch.DrawString(heading2Font, ((levelData[level].smokeBombsCaught * 100) / levelData[level].smokeBombsCount).ToString() + "%",
                    new Vector2(475, 250), Color.White);
            }
            else
            {
                spriteBatch.DrawString(heading2Font, "---",
                    new Vector2(475, 250), Color.White);
            }
            // draw points
            spriteBatch.DrawString(heading2Font, " +" + levelData[level].smokeBombsCaught * levelData[level].smokeBombsPoints + " pts",
                new Vector2(550, 250), Color.White);
        }

        /// <summary>
        /// Dud row at Y 300, laid out and computed like the other bomb rows.
        /// </summary>
        public void DrawDudBombs()
        {
            // Duds caught/count +points pts
            // draw "Dud Bombs Caught"
            spriteBatch.DrawString(heading2Font, "Dud Bombs Caught", new Vector2(200, 300), Color.White);
            // draw duds caught/count
            spriteBatch.DrawString(heading2Font, levelData[level].dudsBombsCaught.ToString() + " / " + levelData[level].dudsBombsCount.ToString(),
                new Vector2(400, 300), Color.White);
            // draw percent
            if (levelData[level].dudsBombsCount > 0)
            {
                spriteBatch.DrawString(heading2Font, ((levelData[level].dudsBombsCaught * 100) / levelData[level].dudsBombsCount).ToString() + "%",
                    new Vector2(475, 300), Color.White);
            }
            else
            {
                spriteBatch.DrawString(heading2Font, "---",
                    new Vector2(475, 300), Color.White);
            }
            // draw points
            spriteBatch.DrawString(heading2Font, " +" + levelData[level].dudsBombsCaught * levelData[level].dudsBombsPoints + " pts",
                new Vector2(550, 300), Color.White);
        }

        /// <summary>
        /// Lives row at Y 350 shows the count left and a bonus of remainingLives times
        /// remainingLivesPoints. This row has no percentage column.
        /// </summary>
        public void DrawLives()
        {
            // Lives Left + lifelost/maxlife +maxlife pts
            // draw "Lives Left"
            spriteBatch.DrawString(heading2Font, "Lives Remaining", new Vector2(200, 350), Color.White);
            // draw lefty/max lives 
            spriteBatch.DrawString(heading2Font, levelData[level].remainingLives.ToString(),
                new Vector2(400, 350), Color.White);
            // draw points
            spriteBatch.DrawString(heading2Font, " +" + levelData[level].remainingLives * levelData[level].remainingLivesPoints + " pts",
                new Vector2(550, 350), Color.White);
        }

    }
}
