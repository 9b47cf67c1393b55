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
    /// Four lamp lights that flicker a set number of times when switched on, then stay lit with a
    /// warm colour.
    /// </summary>
    class StreetLights
    {
        public Texture2D lightTexture;
       

        private bool _showLights = false;
        private bool _intransition = false;
        public bool inTransition { get { return _intransition; } }

        public bool showLights
        { get
            {
                return _showLights;
            } 
          set 
            {
                // TurnOn runs only on an off-to-on change, so setting true again does not restart
                // the flicker.
                if (value && !_showLights)
                    TurnOn();
                else if (!value && _showLights)
                    TurnOff();
            } 
        }

        public class Light
        {
            public Vector2 position;
            public Color color;
            public int timeSinceLastFlicker = 0;
            public int flickerDelay = 0;
            public int flickerCount = 0;
            public int maxFlickerCount = 0;
            public bool isLit = false;
            public bool isFlickering = true;

            public Light(Vector2 p, Color c)
            {
                position = p;
                color = c;
            }
        }

        

        public List<Light> lights = new List<Light>();

        public StreetLights(Texture2D tex)
        {
            lightTexture = tex;


            // Each light is centred on a point near its lamp by subtracting half the texture size.
            // Differing delays and counts make the lamps come on at different times.
            lights.Add(new Light(new Vector2(77.5f - (lightTexture.Width * 0.5f), 399 - (lightTexture.Height * 0.5f)), Color.White));
            lights[lights.Count - 1].flickerDelay = 190;
            lights[lights.Count - 1].maxFlickerCount = 4;

            lights.Add(new Light(new Vector2(297.5f - (lightTexture.Width * 0.5f), 399 - (lightTexture.Height * 0.5f)), Color.White));
            lights[lights.Count - 1].flickerDelay = 130;
            lights[lights.Count - 1].maxFlickerCount = 4;

            lights.Add(new Light(new Vector2(524.5f - (lightTexture.Width * 0.5f), 399 - (lightTexture.Height * 0.5f)), Color.White));
            lights[lights.Count - 1].flickerDelay = 150;
            lights[lights.Count - 1].maxFlickerCount = 5;

            lights.Add(new Light(new Vector2(744.5f - (lightTexture.Width * 0.5f), 399 - (lightTexture.Height * 0.5f)), Color.White));
            lights[lights.Count - 1].flickerDelay = 110;
            lights[lights.Count - 1].maxFlickerCount = 4;

            
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!_showLights) return;

            foreach (Light l in lights)
            {
                if (l.isLit)
                    spriteBatch.Draw(lightTexture, l.position, l.color);
            }
            
        }


        public void Update(GameTime gameTime)
        {
            bool found = false;

            if (!_showLights) return;

            foreach (Light l in lights)
            {
                if (l.isFlickering)
                {
                    found = true;
                    l.timeSinceLastFlicker += gameTime.ElapsedGameTime.Milliseconds;

                    if (l.timeSinceLastFlicker > l.flickerDelay)
                    {
                        l.timeSinceLastFlicker -= l.flickerDelay;
                        l.isLit = !l.isLit;
                        l.flickerCount++;
                        // While flickering, a light toggles between hidden and a dim colour. For
                        // example, with a 190 ms delay and 4 flips, the light settles after about
                        // 760 ms.
                        l.color = new Color(51, 53, 46);
                    }

                    // After the last flip the light is forced lit, whatever the toggle state.
                    if (l.flickerCount >= l.maxFlickerCount)
                    {
                        l.isFlickering = false;
                        l.isLit = true;
                        l.color = new Color(251, 253, 146);
                    }

                }
            }

            // inTransition stays true until every light has finished flickering.
            _intransition = found; 
        }

        /// <summary>
        /// Turning off only hides the lights. Flicker state is reset the next time they turn on.
        /// </summary>
        private void TurnOff()
        {
            _showLights = false;
        }
        public void TurnOn()
        {
            foreach(Light l in lights)
            {
                l.flickerCount = 0;
                l.isFlickering = true;
                l.isLit = false;
                _intransition = true;
            }                                                              
            _intransition = true;
            _showLights = true;
        }
    }
}
