using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
namespace BombsAway
{
    /// <summary>
    /// Keeps a list of text options with one selected, and draws it as a column, a row or the
    /// selected option alone. The selected option can flash random colours, and a cue plays on each
    /// selection step.
    /// </summary>
    public class FlashingMenus
    {
        //public properties
        public List<string> Options = new List<string>(); //holds our list of options
        /// <summary>
        /// Index into Options. MoveNext and MovePrevious keep it between 0 and Count - 1 when
        /// Options is not empty.
        /// </summary>
        public int selectedOption; //currently selected option
        public bool loopOptions = true;//makes our options loop when it gets to the end
        public bool showAllOptions = true;//show all options only the current seelected option
        public bool flashSelectedOption = true; //selected options will flash colors
        public Color selectedColor;//color of our selected option
        public Color nonSelectedColor;
        public Vector2 drawPoint;
        public Point margin;
        public SpriteFont font;//font for our menu
        public bool centerOptions;//centers the options
        public int timeSinceLastFrame = 0;
        public int millisecondsPerFrame = 60;
        public SoundBank soundBank;
        public int selectionChangeInterval = 160;

        //private variables
        private int timeSinceLastSelectionChange = 0;
        /// <summary>
        /// Holds the default Color until the first Update tick, so the selected option is not drawn
        /// in selectedColor before that.
        /// </summary>
        private Color currentSelectedColor;
        private float longestLength; //holds the lenght of the longest option

        public void Draw(SpriteBatch spriteBatch)
        {
            Color useColor;
            Vector2 optionPosition;
            float optionOffset = 0;


            // Only the selected option is drawn here, at drawPoint.
            if (!showAllOptions) //draw only one option (the selected option) AND center it on the screen (horizontally)
            {                    //for our Save/Load screen.  Due to our variable string lengths
                optionPosition = drawPoint;//on the save and load options this is the only easy way to center the options
                if (centerOptions)
                {
                    // Shifting right by half the width difference lines each option's centre up
                    // with the centre of the longest one. Example: longest 200, this one 120, so
                    // it moves 40 right.
                    longestLength = GetLongestOption();
                    optionOffset = longestLength - font.MeasureString(Options[selectedOption]).X;
                    optionPosition.X += (optionOffset * .5f);
                }
                spriteBatch.DrawString(font, Options[selectedOption].ToString(), optionPosition, currentSelectedColor);
            }
            else if (showAllOptions)
            {
                for (int i = 0; i < Options.Count; i++)
                {
                    if (i == selectedOption)//draw the currently selected option a different color
                        useColor = currentSelectedColor;
                    else
                        useColor = nonSelectedColor;

                    // A positive margin.Y stacks the options in a column, stepping margin per
                    // index. Otherwise they form a row, each placed after the measured widths of
                    // the ones before it.
                    if (margin.Y > 0)
                    {
                        optionPosition = new Vector2(drawPoint.X + ((margin.X * i) + 1), drawPoint.Y + ((margin.Y * i) + 1));
                    }
                    else
                    {
                        optionPosition = new Vector2(drawPoint.X + ((margin.X * i) + 1) + optionOffset, drawPoint.Y);
                        optionOffset += font.MeasureString(Options[i]).X;
                    }
                    // The centring shift is kept apart from optionOffset, which a row still needs
                    // for the options after this one.
                    if (centerOptions)
                    {
                        longestLength = GetLongestOption();
                        optionPosition.X += ((longestLength - font.MeasureString(Options[i]).X) * .5f);
                    }
                    spriteBatch.DrawString(font, Options[i].ToString(), optionPosition, useColor);
                }
            }
        }

        public void Update(GameTime gameTime)
        {
            // Elapsed time builds up across calls, so the colour changes at a steady rate whatever
            // the frame rate is.
            timeSinceLastFrame += gameTime.ElapsedGameTime.Milliseconds;

            if (timeSinceLastFrame > millisecondsPerFrame)
            {
                // Subtracting rather than zeroing keeps the leftover time. Example: 70 ms built up
                // with a 60 ms frame leaves 10 ms toward the next change. The test is strict, so
                // exactly 60 ms does not fire yet.
                timeSinceLastFrame -= millisecondsPerFrame;

                //change the selected option's color
                if (flashSelectedOption)
                {
                    currentSelectedColor = new Helper().GetRandomColor();
                }
                else
                {
                    currentSelectedColor = selectedColor;
                }
            }
        }

        /// <summary>
        /// Meant to be called every frame while "next" is held. The selection only advances once
        /// selectionChangeInterval has built up, so holding the input steps through the options at
        /// a steady pace.
        /// </summary>
        public void MoveNext(GameTime gameTime)
        {
            timeSinceLastSelectionChange += gameTime.ElapsedGameTime.Milliseconds;
            
            if (timeSinceLastSelectionChange > selectionChangeInterval)//we've waited a little bit, to move
            {
                timeSinceLastSelectionChange -= selectionChangeInterval;

                // At the last option without looping, the index stays put.
                if (selectedOption < (Options.Count - 1))
                    selectedOption++;
                else
                {
                    if (loopOptions)
                        selectedOption = 0;
                }
                // The cue plays on every step, including at an end when loopOptions is false and
                // the index did not change.
                soundBank.PlayCue("bloom");
            }
        }

        /// <summary>
        /// Mirror of MoveNext. From index 0 with looping on, it wraps to the last option.
        /// </summary>
        public void MovePrevious(GameTime gameTime)
        {
            timeSinceLastSelectionChange += gameTime.ElapsedGameTime.Milliseconds;
            
            if (timeSinceLastSelectionChange > selectionChangeInterval)//we've waited a little bit, to move
            {
                timeSinceLastSelectionChange -= selectionChangeInterval;

                if (selectedOption == 0)
                {
                    if (loopOptions)
                        selectedOption = Options.Count - 1;
                }
                else
                    selectedOption--;
                soundBank.PlayCue("bloom");
            }
        }

        /// <summary>
        /// Returns the widest option in the current font, or 0 when Options is empty.
        /// </summary>
        private float GetLongestOption()
        {
            float longest = 0;
            for (int i = 0; i < Options.Count; i++)
            {
                if (font.MeasureString(Options[i]).X > longest)// if the current option is longer than what we think is the longest...
                    longest = font.MeasureString(Options[i]).X;
            }
            return longest;//send it back
        }
    }
}
