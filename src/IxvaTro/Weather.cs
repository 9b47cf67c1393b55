/*
 * Animated weather backdrop. Setting Type picks one of seven shared presets. Each Update then
 * fades the drawn sky and cloud colours a tenth of the gap at a time, moves the first count clouds
 * rightwards on the preset's wind, and runs a fixed pool of rain drops while the preset is rainy
 * or drops are still falling. Draw clears to the faded sky colour and draws the live clouds and
 * drops. The fades work on a separate WeatherType, so this class never writes the presets after
 * building them.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace BombsAway.IxvaTro
{
    /// <summary>
    /// Clouds and drops move a fixed amount per Update call rather than per elapsed second, so
    /// their speeds scale with the frame rate; only the colour fades use elapsed time.
    /// </summary>
    public class Weather
    {
        private GraphicsDevice graphicsDevice;

        private WeatherSprites _sprites = new WeatherSprites();
        private WeatherSounds _sounds = new WeatherSounds();
        /// <summary>
        /// Null until Type is first set. The cloud loop in UpdateClouds reads it for every cloud,
        /// so if Sprites.Clouds has any cloud, Type must be set before the first Update.
        /// </summary>
        private WeatherType _type = null;
        /// <summary>
        /// Built once per Weather; each preset's wind speed is drawn at random in its constructor
        /// and then stays fixed.
        /// </summary>
        private WeatherTypes _types = new WeatherTypes();

        Random rand = new Random();

        /// <summary>
        /// The colours actually drawn. Until Type is first set this is the shared Sunny preset
        /// itself; from then on it is a private copy that the fades change.
        /// </summary>
        private WeatherType screenType = new WeatherType();
        private int timeSinceLastSkyColorChange = 0;
        /// <summary>
        /// One sky step every 650 ms against one cloud step every 350 ms, so cloud colours change
        /// almost twice as often as the sky.
        /// </summary>
        private int skyColorChangeDelay = 650;
        private int timeSinceLastCloudColorChange;
        private int cloudColorChangeDelay = 350;
        /// <summary>
        /// Set together by CopyWeatherType; each is cleared by its own update when a step no longer
        /// changes the colour, and while clear, that colour is left alone.
        /// </summary>
        private bool cloudTransition;
        private bool skyTransition;
        private bool isRaining = false;
        /// <summary>
        /// Declared but never read.
        /// </summary>
        private int lightningDelay = 9000;

        /// <summary>
        /// gd must already have its viewport set, because the drop start points are spread over
        /// Viewport.Width here and the cloud and rain edges come from the viewport later.
        /// </summary>
        public Weather(GraphicsDevice gd)
        {
            graphicsDevice = gd;
            screenType = Types.Sunny;

            // The pool is always 1000 drops, whatever kind is chosen, and every drop in it falls
            // while it rains.
            for (int i = 0; i < 1000; i++)
            {
                _sprites.Rain.drops.Add(new RainDrop());
                // Only the start point and a fall speed of 1 to 3 pixels a frame are set here;
                // alive starts false, and UpdateRain starts each drop from origPosition once it
                // rains.
                _sprites.Rain.drops[_sprites.Rain.drops.Count - 1].origPosition = new Vector2(Helper.RandomFloat(-10, graphicsDevice.Viewport.Width),
                                                                                              Helper.RandomFloat(50, 300) * -1);
                // Only Y is set; X stays zero, so any sideways drift comes from the wind.
                _sprites.Rain.drops[_sprites.Rain.drops.Count - 1].velocity.Y = Helper.RandomFloat(1, 3);
            }
        }

        public WeatherSprites Sprites
        {
            get { return _sprites; }
            set { _sprites = value; }
        }

        public WeatherSounds Sounds
        {
            get { return _sounds; }
            set { _sounds = value; }
        }

        public WeatherType Type
        {
            get { return _type; }
            set
            {
                // WeatherType does not override equality, so this compares references. Choosing
                // the preset already set does nothing, while a different one restarts both fades
                // from the colours on screen. The step timers are not reset, so the first step can
                // come before a full delay.
                if (_type != value)
                {
                    _type = value; 
                    screenType = CopyWeatherType(screenType, _type);
                }
            }
        }

        public WeatherTypes Types
        {
            get { return _types; }
        }

        /// <summary>
        /// True while the kind faded towards is one that rains.
        /// </summary>
        private bool RainyKind
        {
            get { return _type == Types.LightRain || _type == Types.HeavyRain || _type == Types.Stormy || _type == Types.Huricane; }
        }

        public void Update(GameTime gameTime)
        {
            UpdateSky(gameTime);
            UpdateClouds(gameTime);

            // Once isRaining is set it stays set until UpdateRain finds no live drop and turns it
            // off, so the drops already falling finish their fall after the weather changes to a
            // dry kind.
            bool rainyKind = RainyKind;
            if (rainyKind || isRaining)
            {
                // While UpdateRain runs, isRaining says whether drops start falling again.
                isRaining = rainyKind;
                UpdateRain(gameTime);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Clearing first makes the sky colour the background behind clouds and rain.
            // spriteBatch must already be inside Begin, as SpriteBatch.Draw requires.
            graphicsDevice.Clear(screenType.sky.color);
            DrawClouds(spriteBatch);

            if (RainyKind || isRaining)
            {
                DrawRain(spriteBatch);
            }
        }

        #region Private Methods

        /// <summary>
        /// Returns a new WeatherType holding startWeather's cloud and sky colours and turns both
        /// fades on; endWeather is not read here, and its colours are reached later through _type.
        /// </summary>
        private WeatherType CopyWeatherType(WeatherType startWeather, WeatherType endWeather)
        {
            // A new object that keeps the colours as drawn, so they fade from there towards
            // endWeather's and no preset is written into.
            WeatherType copy = new WeatherType();
            copy.clouds.color = startWeather.clouds.color;
            copy.sky.color = startWeather.sky.color;
            cloudTransition = true;
            skyTransition = true;

            return copy;
        }

        private void UpdateSky(GameTime gameTime)
        {
            if (skyTransition)
            {
                // TimeSpan.Milliseconds is only the part below one second, so a frame of one
                // second or more adds less than its full length.
                timeSinceLastSkyColorChange += gameTime.ElapsedGameTime.Milliseconds;
                // Strictly greater: at 16 ms a frame the timer is 640 after 40 frames and 656
                // after 41, so the 41st frame steps and carries 6 ms. Only one step runs per
                // Update, so a long pause spreads its missed steps over later frames.
                if (timeSinceLastSkyColorChange > skyColorChangeDelay)
                {
                    timeSinceLastSkyColorChange -= skyColorChangeDelay;
                    // ColorLerp with 0.1 moves each channel a tenth of the remaining gap. For
                    // example, red 135 fading to 211 gains about 7.6 on the first step and less on
                    // each later one. Channels are whole bytes, so once every gap is small a step
                    // changes nothing, the fade ends, and a small gap to the target can remain.
                    Color newColor = Helper.ColorLerp(screenType.sky.color, _type.sky.color, 0.1f);
                    if (screenType.sky.color == newColor)
                    {
                        skyTransition = false;
                    }
                    else
                    {
                        screenType.sky.color = newColor;
                    }
                }
            }
        }

        private void UpdateClouds(GameTime gameTime)
        {
            if (cloudTransition)
            {
                timeSinceLastCloudColorChange += gameTime.ElapsedGameTime.Milliseconds;
                if (timeSinceLastCloudColorChange > cloudColorChangeDelay)
                {
                    timeSinceLastCloudColorChange -= cloudColorChangeDelay;
                    Color newColor = Helper.ColorLerp(screenType.clouds.color, _type.clouds.color, 0.1f);
                    if (screenType.clouds.color == newColor) 
                    {
                        cloudTransition = false;
                    }
                    else
                    {
                        screenType.clouds.color = newColor;
                    }
                }
            }


            foreach (WeatherObject cloud in _sprites.Clouds)
            {
                // The clouds whose index is below the kind's count are active; for example, count
                // 2 keeps indices 0 and 1. IndexOf on each pass makes this loop quadratic in the
                // number of clouds.
                if (_sprites.Clouds.IndexOf(cloud) < _type.clouds.count)
                {
                    // A cloud with no rightward speed gets one from the target kind's wind range,
                    // for example 0.1 to 0.3 pixels a frame for Sunny. A speed already set
                    // survives a change of Type until the cloud wraps.
                    if (cloud.velocity.X <= 0)
                    {
                        cloud.velocity.X = Helper.RandomFloat(_type.wind.minVelocity.X, _type.wind.maxVelocity.X);
                    }
                    cloud.position += cloud.velocity;
                    cloud.alive = true;

                    // Cloud went out of the screen to right
                    if (cloud.position.X > graphicsDevice.Viewport.Width + cloud.sprite.Width)
                    {
                        // Wrapping waits until the cloud is a full sprite width past the right
                        // edge. It then restarts just over a sprite width left of the screen,
                        // slides back in from out of view, and takes a new speed from the current
                        // kind.
                        cloud.position.X = -cloud.sprite.Width - 0.5f;
                        cloud.velocity.X = Helper.RandomFloat(_type.wind.minVelocity.X, _type.wind.maxVelocity.X);
                    }
                }
                else
                {
                    // An inactive cloud keeps its position and speed, so if a later kind needs
                    // more clouds it resumes from where it stopped.
                    cloud.alive = false;
                }
            }
        }

        private void UpdateRain(GameTime gameTime)
        {
            // Stays true only while no drop has been counted as still falling; each drop that
            // stays alive sets it false.
            bool anyDrops = true;
            foreach (RainDrop drop in _sprites.Rain.drops)
            {
                // While it rains, a drop that is not falling starts again from its start point.
                if (!drop.alive && isRaining)
                {
                    drop.position = drop.origPosition;
                    drop.alive = true;
                }
                if (drop.alive)
                {
                    // Drops fall by their own speed and drift by the wind vector of the target
                    // kind.
                    drop.position += drop.velocity + _type.wind.velocity;

                    // bottom of screen?
                    if (drop.position.Y >= graphicsDevice.Viewport.Height)
                    {
                        // The drop goes back to its start point, so the wind's drift does not
                        // carry it further across the screen on each fall.
                        drop.position = drop.origPosition;
                        // While it rains, a drop that reaches the bottom is live again at once,
                        // already back at its start point, and it counts as falling.
                        if (isRaining)
                        {
                            drop.alive = true;
                            anyDrops = false;
                        }
                        else
                        {
                            // Once the weather is dry, a drop that reaches the bottom stays dead,
                            // since the restart at the top of the loop needs isRaining.
                            drop.alive = false;
                        }
                    }
                    else if (drop.position.Y <= 0 && !isRaining)
                    {
                        // When dry, a drop still at or above the top edge, such as one that has
                        // just left its negative start point, dies at once, so only drops already
                        // on screen finish their fall.
                        drop.alive = false;
                    }
                    else
                    {
                        // Example: a drop starting at Y -100 with speed 2 under a HeavyRain wind
                        // of 0.15 moves 2.15 a frame and needs about 270 frames to pass the bottom
                        // of a 480-pixel viewport.
                        drop.alive = true;
                        anyDrops = false;
                    }
                }
            }
            // The rain sound stops and isRaining clears only after every drop has gone; until
            // then it stays set, so the next Update goes on with the falling drops.
            if (anyDrops)
            {
                // Reached only when no drop is live. While it rains this never happens, because
                // every live drop then sets anyDrops false.
                _sounds.RainCue.Stop(AudioStopOptions.Immediate);
                isRaining = false;
            }
            else
            {
                isRaining = true;
            }
        }

        private void DrawClouds(SpriteBatch spriteBatch)
        {
            foreach (WeatherObject cloud in _sprites.Clouds)
            {
                // Every cloud is tinted with the fading cloud colour, not a colour of its own, so
                // all clouds change colour together.
                if (cloud.alive) spriteBatch.Draw(cloud.sprite, cloud.position, screenType.clouds.color);
            }
        }

        private void DrawRain(SpriteBatch spriteBatch)
        {
            foreach (RainDrop drop in _sprites.Rain.drops)
            {
                if (drop.alive) spriteBatch.Draw(_sprites.Rain.sprite, drop.position, Color.Wheat);
            }
        }

        #endregion

        #region Classes

        /// <summary>
        /// One instance of each preset is shared. A fade works on a copy, so it does not write
        /// into these objects.
        /// </summary>
        public class WeatherTypes
        {
            private WeatherType _sunny = new WeatherType();
            public WeatherType Sunny
            {
                get { return _sunny; }
            }

            private WeatherType _partlycloudly = new WeatherType();
            public WeatherType PartlyCloudly
            {
                get { return _partlycloudly; }
            }

            private WeatherType _mostlycloudy = new WeatherType();
            public WeatherType MostlyCloudy
            {
                get { return _mostlycloudy; }
            }

            private WeatherType _lightrain = new WeatherType();
            public WeatherType LightRain
            {
                get { return _lightrain; }
            }

            private WeatherType _heavyrain = new WeatherType();
            public WeatherType HeavyRain
            {
                get { return _heavyrain; }
            }

            private WeatherType _stormy = new WeatherType();
            public WeatherType Stormy
            {
                get { return _stormy; }
            }

            private WeatherType _huricane = new WeatherType();
            public WeatherType Huricane
            {
                get { return _huricane; }
            }

            /// <summary>
            /// Each kind sets sky and cloud colours for the fades, a cloud count for UpdateClouds,
            /// a wind range for cloud speeds, and a wind velocity drawn once from that range for
            /// rain drift.
            /// </summary>
            public WeatherTypes()
            {
                #region SUNNY
                _sunny.sky.color     = Color.SkyBlue;
                _sunny.raindrops        = 0;
                _sunny.fog.color     = Color.White;
                _sunny.wind.minVelocity = new Vector2(0.1f, 0);
                _sunny.wind.maxVelocity = new Vector2(0.3f, 0);
                // Drawn here once, so a preset keeps the same wind for the whole life of this
                // Weather; rain drift reads this value, not the range.
                _sunny.wind.velocity.X = Helper.RandomFloat(_sunny.wind.minVelocity.X, _sunny.wind.maxVelocity.X);
                // Min and max Y are both zero for the first four kinds, so their wind adds nothing
                // to a drop's fall speed.
                _sunny.wind.velocity.Y = Helper.RandomFloat(_sunny.wind.minVelocity.Y, _sunny.wind.maxVelocity.Y);
                _sunny.clouds.count     = 2;
                _sunny.clouds.color  = Color.White;
                _sunny.clouds.velocity = new Vector2(_sunny.wind.velocity.X, 0);
                _sunny.lightning.count  = 0;
                #endregion
                #region PARTLY CLOUDY
                _partlycloudly.sky.color     = Color.SkyBlue;
                _partlycloudly.raindrops        = 0;
                _partlycloudly.fog.color     = Color.White;
                _partlycloudly.wind.minVelocity = new Vector2(0.1f, 0);
                _partlycloudly.wind.maxVelocity = new Vector2(0.3f, 0);
                _partlycloudly.wind.velocity.X = Helper.RandomFloat(_partlycloudly.wind.minVelocity.X, _partlycloudly.wind.maxVelocity.X);
                _partlycloudly.wind.velocity.Y = Helper.RandomFloat(_partlycloudly.wind.minVelocity.Y, _partlycloudly.wind.maxVelocity.Y);
                _partlycloudly.clouds.count     = 3;
                _partlycloudly.clouds.color  = Color.White;
                _partlycloudly.clouds.velocity = new Vector2(PartlyCloudly.wind.velocity.Y, 0);
                _partlycloudly.lightning.count  = 0;
                #endregion
                #region MOSTLY CLOUDY
                _mostlycloudy.sky.color     = Color.SkyBlue;
                _mostlycloudy.raindrops        = 0;
                _mostlycloudy.fog.color     = Color.White;
                _mostlycloudy.wind.minVelocity = new Vector2(0.1f, 0);
                _mostlycloudy.wind.maxVelocity = new Vector2(0.3f, 0);
                _mostlycloudy.wind.velocity.X = Helper.RandomFloat(_mostlycloudy.wind.minVelocity.X, _mostlycloudy.wind.maxVelocity.X);
                _mostlycloudy.wind.velocity.Y = Helper.RandomFloat(_mostlycloudy.wind.minVelocity.Y, _mostlycloudy.wind.maxVelocity.Y);
                _mostlycloudy.clouds.count     = 6;
                _mostlycloudy.clouds.color  = Color.WhiteSmoke;
                _mostlycloudy.clouds.velocity = new Vector2(MostlyCloudy.wind.velocity.Y, 0);
                _mostlycloudy.lightning.count  = 0;
                #endregion
                #region LIGHT RAIN
                _lightrain.sky.color     = Color.LightGray;
                _lightrain.raindrops        = 200;
                _lightrain.fog.color     = Color.White;
                _lightrain.wind.minVelocity = new Vector2(0.2f, 0);
                _lightrain.wind.maxVelocity = new Vector2(0.4f, 0);
                _lightrain.wind.velocity.X = Helper.RandomFloat(_lightrain.wind.minVelocity.X, _lightrain.wind.maxVelocity.X);
                _lightrain.wind.velocity.Y = Helper.RandomFloat(_lightrain.wind.minVelocity.Y, _lightrain.wind.maxVelocity.Y);
                _lightrain.clouds.count     = 6;
                _lightrain.clouds.color  = Color.LightGray;
                _lightrain.clouds.velocity = new Vector2(LightRain.wind.velocity.Y, 0);
                _lightrain.lightning.count  = 0;
                #endregion
                #region HEAVY RAIN
                _heavyrain.sky.color     = Color.DarkGray;
                _heavyrain.raindrops        = 400;
                _heavyrain.fog.color     = Color.White;
                // From here on the wind also pushes downwards: HeavyRain adds a fixed 0.1 to 0.2
                // pixels a frame to each drop's fall, Stormy 0.3 to 0.4 and Huricane 0.5 to 0.6.
                _heavyrain.wind.minVelocity = new Vector2(0.2f, 0.1f);
                _heavyrain.wind.maxVelocity = new Vector2(0.5f, 0.2f);
                _heavyrain.wind.velocity.X = Helper.RandomFloat(_heavyrain.wind.minVelocity.X, _heavyrain.wind.maxVelocity.X);
                _heavyrain.wind.velocity.Y = Helper.RandomFloat(_heavyrain.wind.minVelocity.Y, _heavyrain.wind.maxVelocity.Y);
                _heavyrain.clouds.count     = 8;
                _heavyrain.clouds.color  = Color.DarkGray;
                _heavyrain.clouds.velocity = new Vector2(HeavyRain.wind.velocity.X, 0);
                _heavyrain.lightning.count  = 0;
                #endregion
                #region STORMY
                _stormy.sky.color     = Color.DarkGray;
                _stormy.raindrops        = 600;
                _stormy.fog.color     = Color.White;
                _stormy.wind.minVelocity = new Vector2(0.7f, 0.3f);
                _stormy.wind.maxVelocity = new Vector2(0.8f, 0.4f);
                _stormy.wind.velocity.X = Helper.RandomFloat(_stormy.wind.minVelocity.X, _stormy.wind.maxVelocity.X);
                _stormy.wind.velocity.Y = Helper.RandomFloat(_stormy.wind.minVelocity.Y, _stormy.wind.maxVelocity.Y);
                _stormy.clouds.count     = 8;
                _stormy.clouds.color  = Color.DarkGray;
                _stormy.clouds.velocity = new Vector2(Stormy.wind.velocity.Y, 0);
                _stormy.lightning.count  = 0;
                #endregion
                #region HURICANE
                _huricane.sky.color = new Color(127, 127, 127);
                _huricane.raindrops = 800;
                _huricane.fog.color = Color.White;
                _huricane.wind.minVelocity = new Vector2(0.9f, 0.5f);
                _huricane.wind.maxVelocity = new Vector2(1.0f, 0.6f);
                _huricane.wind.velocity.X = Helper.RandomFloat(_huricane.wind.minVelocity.X, _huricane.wind.maxVelocity.X);
                _huricane.wind.velocity.Y = Helper.RandomFloat(_huricane.wind.minVelocity.Y, _huricane.wind.maxVelocity.Y);
                _huricane.clouds.count  = 8;
                _huricane.clouds.color  = Color.DarkGray;
                _huricane.clouds.velocity = new Vector2(Huricane.wind.velocity.Y, 0);
                _huricane.lightning.count  = 0;
                #endregion
            }
        }

        /// <summary>
        /// One set of fields for every part of a weather kind; each part uses only a few of them,
        /// for example the sky only its color and the wind its velocity and range.
        /// </summary>
        public class ObjectProperties
        {
            public Texture2D sprite;
            public int count;
            public Color color;
            public Vector2 origPosition;
            public Vector2 position;
            public float rotation;
            public Vector2 center;
            public Vector2 velocity;
            public Vector2 minVelocity;
            public Vector2 maxVelocity;
            public bool alive;
        }

        /// <summary>
        /// Inherits the fields above, but Weather reads the nested sky, clouds and wind parts
        /// instead.
        /// </summary>
        public class WeatherType : ObjectProperties
        {
            public ObjectProperties wind = new ObjectProperties();
            public ObjectProperties clouds = new ObjectProperties();
            public ObjectProperties lightning = new ObjectProperties();
            public ObjectProperties sky = new ObjectProperties();
            public ObjectProperties fog = new ObjectProperties();
            public int raindrops = 0;
        }

        public class Rain
        {
            public Texture2D sprite;
            public List<RainDrop> drops = new List<RainDrop>();
        }

        /// <summary>
        /// origPosition is fixed at creation and is where the drop restarts each time it falls.
        /// </summary>
        public class RainDrop
        {
            public Vector2 position;
            public Vector2 origPosition;
            public float rotation;
            public Vector2 velocity;
            public bool alive;
        }

        public class WeatherSounds
        {
            private SoundBank _soundBank;
            public SoundBank SoundBank
            {
                get { return _soundBank; }
                set { _soundBank = value; }
            }

            private WaveBank _waveBank;
            public WaveBank WaveBank
            {
                get { return _waveBank; }
                set { _waveBank = value; }
            }

            /// <summary>
            /// UpdateRain stops this cue at once when the last drop has gone, so it has to be set
            /// by then.
            /// </summary>
            private Cue _rainCue;
            public Cue RainCue
            {
                get { return _rainCue; }
                set { _rainCue = value; }
            }

            private Cue _windCue;
            public Cue WindCue
            {
                get { return _windCue; }
                set { _windCue = value; }
            }
        }

        public class WeatherSprites
        {
            /// <summary>
            /// Order matters: a kind with count n shows the first n clouds, so the list decides
            /// which clouds appear at each count.
            /// </summary>
            private List<WeatherObject> _clouds = new List<WeatherObject>();
            public List<WeatherObject> Clouds
            {
                get { return _clouds; }
                set { _clouds = value; }
            }

            private Rain _rain = new Rain();
            public Rain Rain
            {
                get { return _rain; }
                set { _rain = value; }
            }
        }
        #endregion
    }
}
