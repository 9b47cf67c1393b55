/*
 * Animates a line of text as separate letters that slide in from the left edge, settle centred on
 * screen, hold there, then slide off past the right edge. Setting Text splits the string into
 * per-letter records placed off-screen on the left and measures the whole string. While alive is
 * true, Update runs three phases in turn: AccelerateToCenter moves letters to their centred slots,
 * a millisecond count holds them, and AccelerateOffScreen carries them out. When the exit ends,
 * the letters are rebuilt at their starting spots and alive is cleared, so setting alive again
 * replays the animation.
 */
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
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class MagicText : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public enum FontJustification
        {
            Left,
            Center,
            Right
        }

        /// <summary>
        /// One letter with its own motion state. The Accelerate methods add speed to position.X on
        /// each pass, size is the letter's measured extent, origSpeed keeps the built speed for
        /// ResetCharacterSpeeds, and inMotion records whether the letter moved on the latest pass.
        /// </summary>
        public class Character
        {
            public Vector2 position;
            public string Letter;
            public FontJustification Justification = FontJustification.Center;
            public float variableSpacing = 0;
            public float speed = 0;
            public float origSpeed = 0;
            public Vector2 size;
            public bool inMotion = false;

            public Character() { }

            public Character(string singleLetter, Vector2 Position)
            {
                Letter = singleLetter;
                position = Position;
            }

        }

        SpriteBatch spriteBatch;
        List<Character> characterList = new List<Character>();
        public SpriteFont font;
        Vector2 startingPosition = new Vector2(0, 200);
        
        Vector2 _textSize;
       
        Vector2 textCenter;

        /// <summary>
        /// Milliseconds the centred text has been held; the exit begins once this exceeds
        /// timeSinceOnScreenIncrementDelay, which is 2000 by default.
        /// </summary>
        private int timeSinceOnScreenIncrement = 1;
        public int timeSinceOnScreenIncrementDelay = 2000;

        public Vector2 TextSize
        {
            get { return _textSize; }
        }

        /// <summary>
        /// Update and Draw do nothing while this is false; Update clears it once the text has left
        /// the screen.
        /// </summary>
        public bool alive = false;

        public Vector2 position;

        string _text;

        float maxCharacterDistance = 10;
        
        

        /// <summary>
        /// GetTextCenter reads _textSize, so the size must be measured before the centre. font
        /// must be loaded, which happens in LoadContent, before Text is set.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                BuildCharacterList(value);
                _textSize = GetTextSize(value);
                textCenter = GetTextCenter(value);

            }
        }

        public Vector2 GetTextSize(string value)
        {
            return font.MeasureString(value);
        }

        /// <summary>
        /// Works from the stored _textSize and integer-divides the viewport size: on an
        /// 801-pixel-wide viewport with text 100 wide, X is 400 - 50 = 350.
        /// </summary>
        public Vector2 GetTextCenter(string value)
        {
            Vector2 returnvector = new Vector2();
            returnvector.X = (GraphicsDevice.Viewport.Width / 2) - (_textSize.X / 2);
            returnvector.Y = (GraphicsDevice.Viewport.Height / 2) - (_textSize.Y / 2);
            return returnvector;
        }

        /// <summary>
        /// Walks the string from its last letter to its first, so list index 0 holds the rightmost
        /// letter, and lays the letters end to end left of X = 0, wholly off-screen. Speed is the
        /// 1-based string position times 1.5, so later letters start faster: for "GO" with widths
        /// 22 and 20, 'O' goes to X -20 with speed 3, and 'G' goes to X -42 with speed 1.5.
        /// </summary>
        public void BuildCharacterList(string value)
        {
            characterList = new List<Character>();

            float prevPos = 0;
            for (int i = value.Length; i > 0; i--)
            {
                Character character = new Character();
                character.Letter = value.Substring(i - 1, 1);
                character.size = font.MeasureString(character.Letter);
                character.position = new Vector2(prevPos + (-character.size.X), startingPosition.Y);
                character.speed = i * 1.5f;
                character.origSpeed = character.speed;
                prevPos -= character.size.X;

                characterList.Add(character);
            }
        }

        public void ResetCharacterSpeeds()
        {
            foreach (Character character in characterList)
            {
                character.speed = character.origSpeed;
            }
        }

        public MagicText(Game game) : base(game)
        {
            
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);

            font = Game.Content.Load<SpriteFont>(@"Fonts\levelText");
            
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// Once AccelerateToCenter reports that no letter moved, every update restores the built
        /// speeds and adds elapsed time to the hold count. During the exit, AccelerateToCenter
        /// still runs but moves nothing, because letters only move right and are already past their
        /// centred slots. Its speed copying is undone by ResetCharacterSpeeds before each exit
        /// step.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (alive)
            {
                if (AccelerateToCenter())
                {
                    ResetCharacterSpeeds();
                    timeSinceOnScreenIncrement += gameTime.ElapsedGameTime.Milliseconds;
                    if (timeSinceOnScreenIncrement > timeSinceOnScreenIncrementDelay)
                    {
                        if (this.AccelerateOffScreen())
                        {
                            // The count also ran on while the text slid off, so the next showing's
                            // hold starts again from zero.
                            timeSinceOnScreenIncrement = 0;
                            
                            BuildCharacterList(this._text);
                            alive = false;
                        }
                    }
                }

            }


        }

        public override void Draw(GameTime gameTime)
        {
            if (alive)
            {
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                foreach (Character character in characterList)
                {
                    spriteBatch.DrawString(font,character.Letter,character.position,Color.White);
                }

                spriteBatch.End();
                
                base.Draw(gameTime);
            }
        }

        /// <summary>
        /// Slots are laid right to left from goalX, the right edge of the centred text: index 0
        /// gets goalX minus its width, and each next letter sits left of the one before. A letter
        /// short of its slot moves right by its speed, clamped so it stops exactly on the slot.
        /// Once a letter is on its slot, every later letter in the list, each built slower, takes
        /// that letter's speed. Returns true when no letter moved on this pass, which includes an
        /// empty list.
        /// </summary>
        bool AccelerateToCenter()
        {
            bool isInMotion = true;
            float goalX = 0;
            float prevX = 0;

            goalX = (GraphicsDevice.Viewport.Width / 2) + (TextSize.X / 2);
            prevX = goalX;

            for (int i = 0; i < characterList.Count; i++)
            {
                prevX -= characterList[i].size.X;

                if (characterList[i].position.X < (prevX))
                {
                    characterList[i].position.X = MathHelper.Clamp(characterList[i].position.X + characterList[i].speed, characterList[i].position.X, prevX);

                    characterList[i].inMotion = true;

                }
                else
                {
                    characterList[i].inMotion = false;
                    //update the next characters to match position
                    
                    for (int ii = i + 1; ii < characterList.Count; ii++)
                    {
                        characterList[ii].speed = characterList[ii - 1].speed;
                    }
                    
                }
            }

            foreach (Character character in characterList)
            {
                if (character.inMotion)
                {
                    isInMotion = false;
                    break;
                }
            }
            return isInMotion;
        }

        /// <summary>
        /// Uses the same slot layout as AccelerateToCenter, counted from viewport width plus text
        /// width, so the finished text sits about at or beyond the right edge. When a letter
        /// reaches its slot, speeds shift one place along the list; the loop walks from the end so
        /// each letter takes its predecessor's value, and index 0 keeps its own.
        /// </summary>
        bool AccelerateOffScreen()
        {
            bool isInMotion = true;
            float goalX = 0;
            float prevX = 0;

            goalX = GraphicsDevice.Viewport.Width + TextSize.X;
            prevX = goalX;

            for (int i = 0; i < characterList.Count; i++)
            {
                prevX -= characterList[i].size.X;

                if (characterList[i].position.X < (prevX))
                {
                    characterList[i].position.X = MathHelper.Clamp(characterList[i].position.X + characterList[i].speed, characterList[i].position.X, prevX);

                    characterList[i].inMotion = true;
                }
                else
                {
                    characterList[i].inMotion = false;
                    
                    for (int ii = characterList.Count - 1; ii > -1; ii--)
                    {
                        if (ii != 0)
                        {
                            characterList[ii].speed = characterList[ii-1].speed;
                        }
                    }
                }
            }


            foreach (Character character in characterList)
            {
                if (character.inMotion)
                {
                    isInMotion = false;
                    break;
                }
            }
            return isInMotion;
        }
    }
}
