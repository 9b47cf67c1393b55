/*
 * Draws the heads-up display for one player: lives as head icons, the score under the gamer tag,
 * the high score, a bomb-count fraction and a detonator count. Add raises the target total at
 * once, while Update counts the shown score up toward it one point at a time and pulses its draw
 * scale up and back down. Draw renders only while alive is true. Callers set public values such as
 * livesRemaining, maxBlackBombCount, highScore and gamerTag directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    public class ScoreKeeper : DrawableGameComponent
    {
        GameObject bomb;
        private float centerPoint;

        /// <summary>
        /// Controls drawing only; Update still counts and pulses while this is false.
        /// </summary>
        public bool alive = false;
        SpriteBatch spriteBatch;
        SpriteFont fractionFont;
        SpriteFont textFont;
        SpriteFont numberFont;
        /// <summary>
        /// countTo is the real total and _score is the value on screen, which trails it while
        /// counting up.
        /// </summary>
        int countTo = 0;
        int _score = 0;
        public int score
        {
            // Reports the target total, so it already includes points still being counted on
            // screen.
            get { return countTo; }
        }

        /// <summary>
        /// The shown score first jumps to the old total, so a count still in progress finishes at
        /// once, and then counts up to the new total. For example, with countTo 100 and _score 95,
        /// Add(50) shows 100 and counts up to 150. It also restarts the pulse and marks a new high
        /// score whenever the total passes highScore.
        /// </summary>
        public void Add(int points)
        {
            _score = countTo;
            countTo += points;
            increaseScale = true;
            decreaseScale = false;
            if (countTo > highScore)
            {
                highScore = countTo;
                highScoreGamer = gamerTag;
                newHighScore = true;
            }
            else
            {
                newHighScore = false;
            }
        }

        public int maxBlackBombCount;
        public int currentBlackBombCount;
        public int highScore;
        public string highScoreGamer;
        /// <summary>
        /// While true, Draw shows the counting score in the high-score slot, so both numbers climb
        /// together.
        /// </summary>
        bool newHighScore = false;
        private Texture2D life;
        public int detonatorCount = 0;
        GameObject detonator;
        public int livesRemaining = 0;

        /// <summary>
        /// Pulse settings: the scale rises by 0.1 per step to about 1.8, then falls by 0.2 per step
        /// back to 1, which is roughly eight steps up and four down.
        /// </summary>
        float scoreScaleIncrement = .1f;
        float minScoreScale = 1f;
        float maxScoreScale = 1.8f;
        float scoreScale = 1f;
        bool increaseScale = false;
        bool decreaseScale = false;

        /// <summary>
        /// A pulse step and a count step each need more than their delay, in milliseconds, to have
        /// built up.
        /// </summary>
        int timeSinceLastScoreScale = 0;
        int scoreScaleDelay = 10;
        public PlayerIndex controllingPlayer = PlayerIndex.One;

        public int timeSinceLastScoreUpdate = 0;
        public int scoreUpdateDelay = 10;
        public string gamerTag;


        public ScoreKeeper(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Clears the real and shown score but keeps highScore and highScoreGamer.
        /// </summary>
        public void Reset()
        {
            _score = 0;
            countTo = 0;
            newHighScore = false;
        }

        /// <summary>
        /// Jumps the shown score to the target and ends any pulse at normal size.
        /// </summary>
        public void ForceStop()
        {
            _score = countTo;
            increaseScale = false;
            decreaseScale = false;
            scoreScale = minScoreScale;
        }

        public override void Initialize()
        {
            base.Initialize();
        }


        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            fractionFont = Game.Content.Load<SpriteFont>(@"Fonts\scoreFraction");
            textFont = Game.Content.Load<SpriteFont>(@"Fonts\score");
            numberFont = Game.Content.Load<SpriteFont>(@"Fonts\score");
            life = Game.Content.Load<Texture2D>(@"Sprites\Denis\denis-head");
            // The bomb position set below is replaced on every Draw.
            bomb = new GameObject(Game.Content.Load<Texture2D>(@"Sprites\Bombs\scoreBomb"));
            detonator = new GameObject(Game.Content.Load<Texture2D>(@"Sprites\Bombs\detonator"));
            detonator.alive = true;
            detonator.scale = .3f;
            bomb.alive = true;
            bomb.position.X = 75;
            bomb.position.Y = 25;
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Starts shrinking if the scale was left above normal with no rise in progress.
            if (increaseScale == false && scoreScale > minScoreScale)
            {
                decreaseScale = true;
            }
            if ((increaseScale == true || decreaseScale == true))
            {
                timeSinceLastScoreScale += gameTime.ElapsedGameTime.Milliseconds;
                if (timeSinceLastScoreScale > scoreScaleDelay)
                {
                    timeSinceLastScoreScale -= scoreScaleDelay;
                    if (increaseScale == true)
                    {
                        if (scoreScale < maxScoreScale)
                        {
                            scoreScale += scoreScaleIncrement;
                        }
                        else
                        {
                            increaseScale = false;
                            decreaseScale = true;
                        }
                    }
                    // This check is not an else, so on the step where the rise tops out, shrinking
                    // begins in that same step.
                    if (decreaseScale == true)
                    {
                        if (scoreScale > minScoreScale)
                        {
                            // Shrinks by the increment plus 0.1, twice the rise rate, and the
                            // clamp makes it land exactly on the minimum.
                            scoreScale = MathHelper.Clamp(scoreScale - (scoreScaleIncrement + .1f), minScoreScale,
                                                          maxScoreScale);
                        }
                        else
                        {
                            decreaseScale = false;
                        }
                    }
                }
            }
            // This timer builds up even when there is nothing to count, so after a pause the first
            // points go up once per Update until the extra time is used; at most one point is
            // added per Update.
            timeSinceLastScoreUpdate += gameTime.ElapsedGameTime.Milliseconds;

            if (_score < countTo)
            {
                if (timeSinceLastScoreUpdate > scoreUpdateDelay)
                {
                    timeSinceLastScoreUpdate -= scoreUpdateDelay;
                    _score++;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 drawPosition;
            string zeroString = string.Empty;


            if (alive == false)
                return;
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            int i;
            Vector2 livesPos;
            livesPos = new Vector2();
            livesPos.X = 50;
            livesPos.Y = 75;

            // Lives are drawn as head icons 20 pixels apart, starting at (50, 75).
            for (i = 0; i < livesRemaining; i++)
            {
                spriteBatch.Draw(life, livesPos, Color.White);
                livesPos.X += 20;
            }

            //High Score
            drawPosition.X = 650;
            drawPosition.Y = 25;
            spriteBatch.DrawString(textFont, "High Score", drawPosition, Color.Red);
            int shownHighScore;
            if (newHighScore == true)
            {
                shownHighScore = _score;
            }
            else
            {
                shownHighScore = highScore;
            }
            // Right-aligns the number under the High Score label by shifting it by the label width
            // minus the number width.
            drawPosition.X += (textFont.MeasureString("High Score").X - numberFont.MeasureString(shownHighScore.ToString()).X);
            drawPosition.Y += textFont.LineSpacing;

            spriteBatch.DrawString(numberFont, shownHighScore.ToString(), drawPosition, Color.Red, 0f, Vector2.Zero,
                                   minScoreScale, SpriteEffects.None, 0);


            drawPosition.X = 50;
            drawPosition.Y = 25;
            spriteBatch.DrawString(textFont, gamerTag, drawPosition, Color.Red);


            // Drawn with the pulse scale, one line below the gamer tag.
            spriteBatch.DrawString(numberFont, _score.ToString(),
                                   new Vector2(drawPosition.X + 2, drawPosition.Y + textFont.LineSpacing), Color.Red, 0f,
                                   Vector2.Zero, scoreScale, SpriteEffects.None, 0);
            // Together with the next line the score width cancels out, so X ends at 50 plus the
            // gamer tag width, and the bomb icon sits 20 pixels to the right of the end of the
            // tag.
            drawPosition.X = drawPosition.X + (textFont.MeasureString(gamerTag).X - numberFont.MeasureString(_score.ToString()).X);

            drawPosition.X += numberFont.MeasureString(_score.ToString()).X;
            drawPosition.X += 20;
            drawPosition.Y += 5;
            bomb.position = drawPosition;
            bomb.Draw(spriteBatch);


            drawPosition.X += 18;
            drawPosition.Y += 1;
            // Builds a bar of underscores one longer than the number of digits in
            // maxBlackBombCount; for example, 12 gives three.
            i = -1;
            while (i < maxBlackBombCount.ToString().Length)
            {
                zeroString += '_';
                i++;
            }
            // Half the bar width, measured with the fractionFont it is drawn in, is the center used
            // to place the numerator and the denominator.
            centerPoint = (fractionFont.MeasureString(zeroString)).X*.5f;
            // The numerator is centered on the bar by subtracting half its own width from the bar
            // center.
            spriteBatch.DrawString(fractionFont, currentBlackBombCount.ToString(),
                                   new Vector2(
                                       drawPosition.X + centerPoint -
                                       (fractionFont.MeasureString(currentBlackBombCount.ToString()).X*.5f),
                                       drawPosition.Y), Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(fractionFont, zeroString,
                                   new Vector2(drawPosition.X + 3, drawPosition.Y + 2), Color.Red, 0f, Vector2.Zero, 1,
                                   SpriteEffects.None, 0);
            // The denominator goes one line lower and is centered the same way.
            drawPosition.Y += fractionFont.LineSpacing;
            spriteBatch.DrawString(fractionFont, maxBlackBombCount.ToString(),
                                   new Vector2(
                                       drawPosition.X + centerPoint -
                                       (fractionFont.MeasureString(maxBlackBombCount.ToString()).X*.5f),
                                       drawPosition.Y), Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 0);


            drawPosition.X += 40;
            // The detonator icon uses a fixed Y of 35 and the 0.3 scale set in LoadContent, and is
            // followed by an x and detonatorCount.
            drawPosition.Y = 35;
            detonator.position = drawPosition;
            detonator.Draw(spriteBatch);

            drawPosition.Y += 2;
            drawPosition.X += 20;

            spriteBatch.DrawString(fractionFont, "x", drawPosition, Color.Red);
            drawPosition.Y += 1;
            drawPosition.X += 10;
            spriteBatch.DrawString(fractionFont, detonatorCount.ToString(), drawPosition, Color.Red);

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
