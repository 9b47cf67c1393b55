using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    /// <summary>
    /// Tints the full-screen backdrop and the four lamp sprites with one colour. The colour eases
    /// toward the target for the current time of day.
    /// </summary>
    class Background
    {
        private TimesofDay _time = TimesofDay.Morning;
        private bool _intransition = false;
        public bool inTransition { get { return _intransition; } }

        public enum TimesofDay
        {
            Morning = 0,
            Noon = 1,
            Evening = 2,
            Dusk = 3,
            Night = 4
        }

        public Color dimcolor;
        public Texture2D texture;

        int colorFadeDelay;
        int timeSinceLastColorFade;
        
        List<GameObject> lamps = new List<GameObject>();

        public Background(Texture2D back, Texture2D lamp, TimesofDay t)
        {
            texture = back;
            colorFadeDelay = 200;

            _time = t;
            dimcolor = GetColor(_time);
            SetupLamps(lamp);
        }

        public void SetupLamps(Texture2D lampTexture)
        {
            GameObject g = new GameObject(lampTexture);
            g.alive = true;
            g.position = new Vector2(65, 388);
            g.scale = 0.85f;
            lamps.Add(g);

            g = new GameObject(lampTexture);
            g.alive = true;
            g.position = new Vector2(285, 388);
            g.scale = 0.85f;
            lamps.Add(g);

        
            g = new GameObject(lampTexture);
            g.alive = true;
            g.position = new Vector2(512, 388);
            g.scale = 0.85f;
            lamps.Add(g);

            g = new GameObject(lampTexture);
            g.alive = true;
            g.position = new Vector2(732, 388);
            g.scale = 0.85f;
            lamps.Add(g);

        }

        public TimesofDay time
        {
            get
            {
                return _time;
            }
            set
            {
                // Setting time only changes the target colour. Update then fades dimcolor toward
                // it over many frames.
                _time = value;
            }
        }


        public void Update(GameTime gameTime) 
        {
            // Once dimcolor matches the target exactly, the fade stops and inTransition turns
            // false. Because the lerp moves 5% of the gap per step, byte rounding is what finally
            // lands it on the target.
            if (dimcolor == GetColor(_time))
            {
                _intransition = false;
                return; 
            }
            // Elapsed milliseconds pile up, and one lerp step runs per 200 ms. Subtracting the
            // delay rather than zeroing keeps the leftover time, so the pace does not drift with
            // frame timing.
            timeSinceLastColorFade += gameTime.ElapsedGameTime.Milliseconds;
            if (timeSinceLastColorFade > colorFadeDelay)
            {
                timeSinceLastColorFade -= colorFadeDelay;
                // Each step moves 5% of the way to the target. For example, going from 255 toward
                // 80 moves the first step about 9 units, and later steps get smaller.
                dimcolor = Helper.ColorLerp(dimcolor, GetColor(_time), 0.05f);
            }

            _intransition = true;

        }

        public void Draw(SpriteBatch spriteBatch, int Width, int Height)
        {
            Rectangle screenRectangle = new Rectangle(0, 0, Width, Height);
            
            spriteBatch.Draw(texture, screenRectangle, dimcolor);
        }

        public void DrawLamps(SpriteBatch spriteBatch)
        {
            foreach (GameObject g in lamps)
            {
                // The lamps take the same tint as the backdrop, so they darken with it.
                g.drawColor = dimcolor;
                g.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Lighting is due only when all three channels are below 220. Noon (255) never qualifies,
        /// and Morning, Evening, Dusk and Night all do once the fade gets there.
        /// </summary>
        public bool TimeForLighting()
        {
            if (dimcolor.R < 220 && dimcolor.G < 220 && dimcolor.B < 220)
                return true;
            else
                return false;
        }

        public Color GetColor(TimesofDay t)
        {
            switch (t)
            {
                case TimesofDay.Morning:
                    {
                        return new Color(155, 155, 155);
                    }

                case TimesofDay.Noon:
                    {
                        return new Color(255, 255, 255);
                    }

                case TimesofDay.Evening:
                    {
                        return new Color(155, 155, 155);
                    }

                case TimesofDay.Dusk:
                    {
                        return new Color(100, 100, 100);
                    }

                case TimesofDay.Night:
                    {
                        return new Color(80, 80, 80);
                    }
            }
            // This is reached only for a value outside the enum, and it falls back to the Morning
            // tint.
            return GetColor(TimesofDay.Morning);
        }
    }
}
