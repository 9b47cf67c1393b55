/*
 * Plays a sequence of splash images over a black screen, each fading in to a capped alpha,
 * holding, then fading out, and raises IntroCompleted when the last one is gone. LoadContent
 * builds the screen list in play order. ShowInto rewinds every screen and starts the first. Update
 * advances the alpha of each live screen in fixed millisecond steps, and Draw paints the live
 * screens with that alpha. A screen that fades out far enough switches on the one after it, so
 * neighbours can overlap, and the last screen to drop below its minimum turns the whole component
 * off. ShowInto must run after LoadContent, because it reads the first screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace BombsAway
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class Intro : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Fade state and tuning for one image; the integer alpha rises from minAlphaValue to about
        /// maxAlphaValue and falls back, and all delays are milliseconds of game time.
        /// </summary>
        public class Screen
        {
            public Vector2 position;
            public int currentAlphaValue;
            public bool alive = false;
            public bool center = true;
            public Texture2D screenTexture;
            public FadingTypes currentFadingType;
            /// <summary>
            /// Hold time at the cap before fading out, counted in fadeInDelay-sized steps as Update
            /// shows.
            /// </summary>
            public int fadeWaitAfterMax = 800;
            public int fadeInDelay = 30;
            public int fadeOutDelay = 40;
            public int fadeValue = 15;
            public int minAlphaValue = 0;
            public int maxAlphaValue = 255;
            /// <summary>
            /// While fading out, an alpha at or below this switches the next screen on, so a
            /// threshold at or above the cap hands over on the first fade-out frame.
            /// </summary>
            public int startNextAlphaValue = 100;
            /// <summary>
            /// Milliseconds not yet spent on fade steps; leftover time carries into the next step.
            /// </summary>
            public int timeSinceLastFade = 0;

            public int timeToFadeOut = 0;
        }


        public enum FadingTypes
        {
            FadeIn,
            FadeOut
        }
        /// <summary>
        /// Screens in play order; a screen's index decides which one it switches on next.
        /// </summary>
        List<Screen> screens = new List<Screen>();

        SpriteBatch spriteBatch;
        Vector2 centerPoints;

        /// <summary>
        /// Gates Update and Draw; ShowInto sets it and the end of the last screen clears it.
        /// </summary>
        public bool alive = false;


        public Intro(Game game)
            : base(game)
        {


        }

        public event EventHandler IntroCompleted;

        public void ShowInto()
        {
            // Every screen starts hidden, at the first screen's minimum alpha and fading in; only
            // the first is then made live.
            foreach (Intro.Screen s in screens)
            {
                s.currentAlphaValue = screens[0].minAlphaValue;
                s.timeSinceLastFade = 0;
                s.timeToFadeOut = 0;
                s.currentFadingType = FadingTypes.FadeIn;
                s.alive = false;
            }

            GraphicsDevice.Clear(Color.Black);
            screens[0].alive = true;
            alive = true;
        }

        /// <summary>
        /// Allows the game component to load its content.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            // Viewport centre is captured once at load time; Draw lays out centred screens around
            // it.
            centerPoints = new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);

            Screen s = new Screen();
            s.screenTexture = Game.Content.Load<Texture2D>("Backgrounds\\selroren");
            s.fadeInDelay = 100;
            s.fadeWaitAfterMax = 300;
            s.maxAlphaValue = 180;
            s.center = false;
            // Centred horizontally by hand and placed 85 pixels down, because center is false.
            s.position.X = centerPoints.X - s.screenTexture.Width / 2;
            s.position.Y = 85;
            // Capped at 180 and faded in steps of 15 every 100 ms, this screen reaches its cap in
            // 12 steps, about 1.2 s, and holds for 4 ticks (400 > 300). Because 180 is at or below
            // 255, the second screen starts on the frame after this one begins to fade out.
            s.startNextAlphaValue = 255;


            screens.Add(s);


            // Uses the default 30 ms fade-in step: 12 steps of 15 reach 180 in about 360 ms, and
            // the 850 ms hold ends after 29 ticks (870 > 850).
            s = new Screen();
            s.position.Y = 125;
            s.fadeWaitAfterMax = 850;
            s.screenTexture = Game.Content.Load<Texture2D>("Backgrounds\\copyrights");
            s.startNextAlphaValue = 255;
            s.maxAlphaValue = 180;

            screens.Add(s);


            base.LoadContent();
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {

            base.Initialize();
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            if (!alive)  
                return;

            foreach (Screen s in screens)
            {
                if (!s.alive)
                {
                    continue;
                }

                // At most one fade step is taken per frame; surplus milliseconds stay in
                // timeSinceLastFade for later frames.
                s.timeSinceLastFade += gameTime.ElapsedGameTime.Milliseconds;
                if (s.currentFadingType == FadingTypes.FadeIn)
                {
                    if (s.timeSinceLastFade > s.fadeInDelay)
                    {
                        s.timeSinceLastFade -= s.fadeInDelay;
                        // The cap is checked before adding, so alpha can pass maxAlphaValue by
                        // less than fadeValue when the cap is not a multiple of it; 0 to 180 in
                        // steps of 15 lands exactly.
                        if (s.currentAlphaValue < s.maxAlphaValue)
                        {
                            s.currentAlphaValue += s.fadeValue;
                        }
                        else if (s.currentAlphaValue >= s.maxAlphaValue)
                        {
                            // The hold time grows on fade-tick frames, by the fadeInDelay that each
                            // tick stands for, so the wait after reaching the cap lasts about
                            // fadeWaitAfterMax in real time.
                            s.timeToFadeOut += s.fadeInDelay;
                            if (s.timeToFadeOut > s.fadeWaitAfterMax)
                            {
                                // Keeps the surplus hold time; fading out starts from the current
                                // alpha.
                                s.timeToFadeOut -= s.fadeWaitAfterMax;
                                s.currentFadingType = FadingTypes.FadeOut;
                            }
                        }
                    }
                }
                else if (s.currentFadingType == FadingTypes.FadeOut)
                {
                    if (s.timeSinceLastFade > s.fadeOutDelay)
                    {
                        s.timeSinceLastFade -= s.fadeOutDelay;
                        // No floor is applied here: 180 falls through 0 to -15 on the thirteenth
                        // step, and that drop below the minimum ends the screen.
                        s.currentAlphaValue -= s.fadeValue;
                    }
                    // Checked on every fade-out frame, and the next screen is only switched on if
                    // it is not already live.
                    if (s.currentAlphaValue <= s.startNextAlphaValue)
                    {
                        // time to start the next screen
                        if (screens.IndexOf(s) < screens.Count - 1)
                        {
                            if (screens[screens.IndexOf(s) + 1].alive == false)
                            {
                                screens[screens.IndexOf(s) + 1].alive = true;
                            }
                        }
                    }
                    // Below the minimum the screen ends; the next screen is switched on here too
                    // in case the start-next threshold was never reached, and the last screen ends
                    // the intro.
                    if (s.currentAlphaValue < s.minAlphaValue)
                    {
                        s.alive = false;
                        if (screens.IndexOf(s) < screens.Count - 1)
                        {
                            if (screens[screens.IndexOf(s) + 1].alive == false)
                            {
                                screens[screens.IndexOf(s) + 1].alive = true;
                            }
                        }
                        else
                        {

                            // The component switches itself off before the event is raised, so
                            // Update and Draw stop on the next frame.
                            alive = false;
                            if (IntroCompleted != null)
                                IntroCompleted(this, new EventArgs());
                        }
                    }
                }

            }


            base.Update(gameTime);
        }



        /// <summary>
        /// Allows the game component to draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {
            Vector2 drawingPosition = new Vector2();
            if (!alive)
                return;

            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            foreach (Screen s in screens)
            {
                if (!s.alive)
                {
                    continue;
                }
                // Centred screens ignore position; integer halving of the texture size puts
                // odd-sized textures half a pixel left and up.
                if (s.center)
                {
                    drawingPosition.X = centerPoints.X - s.screenTexture.Width / 2;
                    drawingPosition.Y = centerPoints.Y - s.screenTexture.Height / 2;
                }
                else
                {
                    drawingPosition = s.position;
                }
                // A white tint keeps the texture's colours, so only its opacity follows
                // currentAlphaValue.
                spriteBatch.Draw(s.screenTexture, drawingPosition, new Color(255, 255, 255, (byte)s.currentAlphaValue));
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
