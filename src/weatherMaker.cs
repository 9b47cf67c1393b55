/*
 * Simulates the sky behind play: sky colour, drifting clouds, rain, wind and storm lightning, each
 * with its sounds. Setting WeatherType runs ChangeWeather, which only sets targets: end colours,
 * how many clouds live, wind-speed bounds, and whether rain and wind sound are wanted. Update then
 * moves toward these targets step by step, each part on its own millisecond timer, and fires
 * lightning in Storm and Huricane. Draw clears to the sky colour and sends rain, clouds and any
 * flash to a SpriteBatch that the caller has already begun. weatherSoundBank must be assigned
 * before a type that starts rain or wind is set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


namespace BombsAway
{
    class WeatherMaker
    {
        private GraphicsDevice graphicsDevice;
        /// <summary>
        /// Clouds at a list index below this stay alive; UpdateClouds retires higher-index clouds
        /// as they pass the right edge.
        /// </summary>
        public int cloudCount;
        /// <summary>
        /// True while at least one live drop is on screen, as found by the latest UpdateRainDrops;
        /// looksLikeRain, by contrast, says whether rain is wanted.
        /// </summary>
        public bool isRaining = false;
        public Texture2D rainDropTexture;

        private int rainDropsAllowed;
        private Rectangle rainRect;
        private Rectangle lightningRect;
        private Texture2D lightningTexture;
        /// <summary>
        /// Set by UpdateLightning and cleared by the next Draw, so a flash shows for one drawn
        /// frame.
        /// </summary>
        private bool bDrawLightning = false;


        /// <summary>
        /// skyColor and cloudColor are the colours drawn; the End fields are the targets that
        /// UpdateSky and UpdateClouds ease them toward.
        /// </summary>
        Color skyColor = Color.SkyBlue;
        Color skyColorEnd = Color.SkyBlue;
        
        Color cloudColor = new Color(Color.White.R,Color.White.G,Color.White.B);
        Color cloudColorStart = Color.White;
        Color cloudColorEnd = Color.DarkGray;

       

        public List<GameObject> rainDrops = new List<GameObject>();
        private List<GameObject> rainDropsSmall;
        public List<GameObject> clouds;

        /// <summary>
        /// One pixel of colour for lightningTexture, which DrawLightning stretches over
        /// lightningRect, the full viewport.
        /// </summary>
        Color[] lightningColor = new[] { Color.Yellow };

        /// <summary>
        /// Each delay is in milliseconds; the matching private counter accumulates elapsed time
        /// against it.
        /// </summary>
        public int windSpeedChangeDelay = 0;
        private int timeSinceLastWindSpeedChange = 0;

        public int cloudColorChangeDelay = 0;
        private int timeSinceLastCloudColorChange = 0;

        public int skyColorChangeDelay = 0;
        private int timeSinceLastSkyColorChange = 0;

        public int changeInWeatherDelay = 0;
        private int timeSinceLastStorm = 0;
        public int lightningDelay = 0;
        private int timeSinceLastLightning = 0;
        public bool couldRainMightRain = false;
        public bool looksLikeRain = false;


        public SoundBank weatherSoundBank;
        public WaveBank weatherWaveBank;
        public Cue rainCue;
        public Cue windCue;
        public Cue thunderCue;

        /// <summary>
        /// Whether wind is wanted. It gates the wind sound, that sound's WindSpeed variable and the
        /// sideways drift of rain.
        /// </summary>
        public bool playWind = false;

        private System.Random rand = new System.Random();

        /// <summary>
        /// X drifts rain sideways and drives the sound variable; Y is added to every drop's fall on
        /// each update. Both are re-rolled within minWindSpeed and maxWindSpeed, whose X also
        /// bounds cloud speeds.
        /// </summary>
        public Vector2 windSpeed;

        public Vector2 minWindSpeed;
        public Vector2 maxWindSpeed;

        private float windSpeedTarget = 0f;

        public enum WeatherTypes
        {
            Sunny,
            PartlyCloudy,
            PartlyCloudy_LightWind,
            PartlyCloudy_HighWind,
            MostlyCloudy,
            LightRain,
            ModerateRain,
            HeavyRain,
            Storm,
            Huricane
        }

        WeatherTypes _weathertype;

        public WeatherTypes WeatherType
        {
            get { return _weathertype; }
            set
            {
                _weathertype = value;
                ChangeWeather();
            }
        }

        public WeatherMaker(GraphicsDevice agraphicsDevice)
        {
            graphicsDevice = agraphicsDevice;

            lightningRect = new Rectangle(0,0,graphicsDevice.Viewport.Width,graphicsDevice.Viewport.Height);
            lightningTexture = new Texture2D(graphicsDevice, 1, 1);
            lightningTexture.SetData(lightningColor);

            clouds = new List<GameObject>();

            cloudColorStart = Color.White;
            cloudColorChangeDelay = 350;
            skyColorChangeDelay = 650;
            windSpeedChangeDelay = 6500;
            lightningDelay = 9000;

            rainRect = new Rectangle(0, 0, graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height);

            // 600 drops are created once and reused. Each starts at a random X across the viewport
            // and a Y from 500 pixels above the top to one pixel above it, and returns to that
            // spot after every fall.
            for (int i = 0; i < 600; i++)
            {
                rainDrops.Add(new GameObject());

                rainDrops[i].origPosition = new Vector2(rand.Next(0, graphicsDevice.Viewport.Width), rand.Next(-500, 0));
                rainDrops[i].position = rainDrops[i].origPosition;
                rainDrops[i].alive = true;
            }

            // SoundEffect.MasterVolume is global, so this halves every SoundEffect in the game,
            // not just the weather.
            SoundEffect.MasterVolume = 0.5f;
            
        }

        /// <summary>
        /// A type with no case here, such as HeavyRain, changes none of these settings; only the
        /// cloud step and the wind timer reset below run.
        /// </summary>
        public void ChangeWeather()
        {
            switch (_weathertype)
            {
                case WeatherTypes.Sunny:
                    skyColorEnd = Color.SkyBlue;
                    cloudColorEnd = Color.White;
                    cloudCount = 2;
                    minWindSpeed = new Vector2(0.1f, 5);
                    maxWindSpeed = new Vector2(0.3f, 6);
                    StopRain();
                    StopWind();
                    break;
                case WeatherTypes.PartlyCloudy:
                    skyColorEnd = Color.SkyBlue;
                    cloudColorEnd = Color.White;
                    cloudCount = 3;
                    minWindSpeed = new Vector2(0.3f, 5);
                    maxWindSpeed = new Vector2(0.4f, 6);
                    looksLikeRain = false;
                    StopRain();
                    StopWind();
                    break;
                case WeatherTypes.PartlyCloudy_LightWind:
                    skyColorEnd = Color.SkyBlue;
                    cloudColorEnd = Color.White;
                    cloudCount = 3;
                    minWindSpeed = new Vector2(0.1f, 2);
                    maxWindSpeed = new Vector2(0.4f, 6);
                    looksLikeRain = false;
                    StopRain();
                    StartWind();
                    break;
                case WeatherTypes.PartlyCloudy_HighWind:
                    skyColorEnd = Color.SkyBlue;
                    cloudColorEnd = Color.White;
                    cloudCount = 3;
                    minWindSpeed = new Vector2(0.2f, 3);
                    maxWindSpeed = new Vector2(0.4f, 5);
                    looksLikeRain = false;
                    StopRain();
                    StartWind();
                    break;
                case WeatherTypes.MostlyCloudy:
                    skyColorEnd = Color.SkyBlue;
                    cloudColorEnd = Color.LightGray;
                    cloudCount = 5;
                    minWindSpeed = new Vector2(0.3f, 5);
                    maxWindSpeed = new Vector2(0.5f, 6);
                    looksLikeRain = false;
                    StopRain();
                    StopWind();
                    break;
                case WeatherTypes.LightRain:
                    skyColorEnd = new Color(152, 175, 196);
                    cloudColorEnd = Color.LightGray;
                    cloudCount = 5;
                    minWindSpeed = new Vector2(0.1f, 4);
                    maxWindSpeed = new Vector2(0.4f, 4);
                    looksLikeRain = true;
                    rainDropsAllowed = 100;
                    StartRain();
                    StopWind();
                    break;
                case WeatherTypes.ModerateRain:
                    skyColorEnd = new Color(163, 175, 185);
                    cloudColorEnd = Color.LightGray;
                    cloudCount = 6;
                    minWindSpeed = new Vector2(0.5f, 6);
                    maxWindSpeed = new Vector2(0.7f, 6);
                    looksLikeRain = true;
                    rainDropsAllowed = 200;
                    StartRain();
                    StopWind();
                    break;
                case WeatherTypes.Storm:
                    skyColorEnd = Color.DarkGray;
                    cloudColorEnd = Color.DarkGray;
                    cloudCount = 8;
                    minWindSpeed = new Vector2(0.5f, 8);
                    maxWindSpeed = new Vector2(0.7f, 8);
                    looksLikeRain = true;
                    rainDropsAllowed = 300;
                    StartRain();
                    StartWind();
                    break;
                case WeatherTypes.Huricane:
                    skyColorEnd = Color.DarkGray;
                    cloudColorEnd = Color.DarkGray;
                    cloudCount = 8;
                    minWindSpeed = new Vector2(0.9f, 9);
                    maxWindSpeed = new Vector2(1.2f, 12);
                    looksLikeRain = true;
                    // 599 for the 600 drops made in the constructor.
                    rainDropsAllowed = rainDrops.Count - 1;
                    StartRain();
                    StartWind();
                    break;

            }
            // The first cloudCount clouds are made alive with a fresh speed within the new bounds.
            // The rest are marked dead, which hides them in DrawClouds, though UpdateClouds still
            // moves them.
            for (int i = 0; i < clouds.Count; i++)
            {
                if (i < cloudCount)
                {
                    clouds[i].alive = true;
                    clouds[i].velocity.X = Helper.RandomFloat(minWindSpeed.X, maxWindSpeed.X);
                }
                else
                {
                    clouds[i].alive = false;
                }
            }

            // Zero makes the next UpdateWindSpeed re-roll the wind at once for the new bounds.
            timeSinceLastWindSpeedChange = 0;
        }

        /// <summary>
        /// Fetches and plays a fresh wind cue only when there is none or the current one has
        /// stopped; playWind is set only in that branch.
        /// </summary>
        public void StartWind()
        {
            if (windCue == null || !windCue.IsPlaying)
            {
                playWind = true;
                windCue = weatherSoundBank.GetCue("wind-01");
                windCue.Play();
            }
        }

        public void StopWind()
        {
            playWind = false;
            if (windCue != null) windCue.Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// While drops are still on screen from earlier rain, no new cue is fetched and only
        /// looksLikeRain renews the rain.
        /// </summary>
        public void StartRain()
        {
            if (!isRaining)
            {
                looksLikeRain = true;
                rainCue = weatherSoundBank.GetCue("rain-medium-01");
                rainCue.Play(); 
            }
        }
        /// <summary>
        /// Only clears the wish for rain; UpdateRainDrops lets the drops on screen finish and then
        /// stops the sound.
        /// </summary>
        public void StopRain()
        {
            looksLikeRain = false;
        }

        /// <summary>
        /// Fetches both cues without playing them, so the null checks in Update and StopWind find a
        /// cue; StartWind and StartRain may still replace them.
        /// </summary>
        public void SetupSound()
        {
            windCue = weatherSoundBank.GetCue("wind-01");
            rainCue = weatherSoundBank.GetCue("rain-medium-01");
        }

        /// <summary>
        /// Sets both colour targets to one colour for sky and clouds to ease toward, until the next
        /// ChangeWeather sets its own targets.
        /// </summary>
        public void ForceColorChange(Color DayNightColor)
        {
            skyColorEnd = DayNightColor;
            cloudColorEnd = DayNightColor;
        }

        /// <summary>
        /// Wind is updated first so rain moved later in the same update uses this update's wind.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            UpdateWindSpeed(gameTime);
            UpdateClouds(gameTime);
            UpdateSky(gameTime);

            // Keeps updating while isRaining even after looksLikeRain is cleared, so drops already
            // on screen finish their fall, and while the rain sound plays, so that it stops even
            // when no drop had reached the screen yet.
            if (looksLikeRain || isRaining || (rainCue != null && rainCue.IsPlaying))
            {
                UpdateRainDrops(gameTime);
            }

            // Lightning timing only advances in these two types.
            if (_weathertype == WeatherTypes.Storm || _weathertype == WeatherTypes.Huricane)
            {
                UpdateLightning(gameTime);
            }


            // The wind speed was already updated at the top; here a wind sound that is no longer
            // wanted is stopped.
            if (!playWind)
            {
                if (windCue != null)
                {
                    if (windCue.IsPlaying)
                    {
                        windCue.Stop(AudioStopOptions.Immediate);
                    }
                }

            }
        }

        /// <summary>
        /// DrawSky clears the whole back buffer, so this must run before anything else the frame
        /// draws. The caller must have called Begin on spriteBatch, which then receives rain,
        /// clouds and any flash in that order.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            DrawSky(spriteBatch);

            if (looksLikeRain || isRaining)
            {
                DrawRainDrops(spriteBatch);
            }

            DrawClouds(spriteBatch);

            if (bDrawLightning)
            {
                DrawLightning(spriteBatch);
                bDrawLightning = false;
            }
        }

        public void DrawSky(SpriteBatch spriteBatch)
        {
            graphicsDevice.Clear(skyColor);
        }

        public void DrawLightning(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(lightningTexture, lightningRect, Color.White);
        }

        public void DrawClouds(SpriteBatch spriteBatch)
        {
            foreach (GameObject cloud in clouds)
            {
                if (cloud.alive) spriteBatch.Draw(cloud.sprite, cloud.position, cloudColor);
            }
        }

        public void DrawRainDrops(SpriteBatch spriteBatch)
        {
            foreach (GameObject drop in rainDrops)
            {
                if (drop.alive) spriteBatch.Draw(rainDropTexture, drop.position, Color.DarkGray);
            }
        }

        /// <summary>
        /// Picks a new wind each time the count passes windSpeedChangeDelay (6500 ms by default),
        /// carrying the overrun into the next period. When a bound pair is equal or reversed, the
        /// minimum is used as is.
        /// </summary>
        public void UpdateWindSpeed(GameTime gameTime)
        {
            // A zero count, from ChangeWeather or the first update, is raised to the full delay so
            // this update re-rolls: 0 becomes 6500, plus 16 ms elapsed gives 6516, which passes
            // 6500 and leaves 16.
            if (timeSinceLastWindSpeedChange == 0) timeSinceLastWindSpeedChange = windSpeedChangeDelay;

            timeSinceLastWindSpeedChange += gameTime.ElapsedGameTime.Milliseconds;

            if (timeSinceLastWindSpeedChange >= windSpeedChangeDelay)
            {
                timeSinceLastWindSpeedChange -= windSpeedChangeDelay;
                if (minWindSpeed.X < maxWindSpeed.X)
                {
                    windSpeed.X = Helper.RandomFloat(minWindSpeed.X, maxWindSpeed.X);
                }
                else
                {
                    windSpeed.X = minWindSpeed.X;
                }

                if (minWindSpeed.Y < maxWindSpeed.Y)
                {
                    windSpeed.Y = Helper.RandomFloat(minWindSpeed.Y, maxWindSpeed.Y);
                }
                else
                {
                    windSpeed.Y = minWindSpeed.Y;
                }

                if (playWind)
                {
                    // The wind cue's WindSpeed variable receives X times 100, so an X of 0.3 sends
                    // 30.
                    windCue.SetVariable("WindSpeed", windSpeed.X * 100);
                }
               
            }
        }

        /// <summary>
        /// Moves each live drop by its own velocity plus windSpeed.Y, and sideways by windSpeed.X
        /// only while wind is wanted, then sorts it by where it ended up. Only drops strictly
        /// inside the screen count as falling.
        /// </summary>
        public void UpdateRainDrops(GameTime gameTime)
        {
            bool stopRain = true;
            foreach (GameObject drop in rainDrops)
            {
                if (drop.alive)
                {
                    drop.position += drop.velocity;
                    drop.position.Y += windSpeed.Y;
                    if (playWind) drop.position.X += windSpeed.X;
                    // A drop reaching the bottom goes back to its start above the screen with a
                    // new fall speed of 1 to 3, since Random.Next excludes its upper bound. It
                    // stays alive only while rain is wanted, so after StopRain drops vanish as
                    // they land.
                    if (drop.position.Y >= graphicsDevice.Viewport.Height)
                    {
                        drop.position = drop.origPosition;

                        drop.alive = looksLikeRain;

                        drop.velocity.Y = rand.Next(1, 4);
                    }
                    else if (drop.position.Y <= 0)
                    {
                        drop.alive = looksLikeRain;
                    }

                    else
                    {
                        stopRain = false;
                    }

                }
                
            }

            // Once nothing is falling and rain is unwanted, the sound stops and every drop is
            // revived at its start, ready for the next StartRain.
            if (stopRain && !looksLikeRain)
            {
                rainCue.Stop(AudioStopOptions.Immediate);

                //make all rain drops back alive and return to origins
                foreach (GameObject drop in rainDrops)
                {
                    drop.alive = true;
                    drop.position = drop.origPosition;
                }
            }

            if (stopRain)
            {
                isRaining = false;
            }
            else
            {
                isRaining = true;
            }

        }

        /// <summary>
        /// Steps cloudColor toward cloudColorEnd with Helper.ColorLerp at amount 0.1, once per
        /// cloudColorChangeDelay (350 ms by default), carrying the overrun into the next interval.
        /// </summary>
        public void UpdateClouds(GameTime gameTime)
        {
            timeSinceLastCloudColorChange += gameTime.ElapsedGameTime.Milliseconds;

            if (timeSinceLastCloudColorChange > cloudColorChangeDelay)
            {
                timeSinceLastCloudColorChange -= cloudColorChangeDelay;

                if (cloudColor != cloudColorEnd)
                {
                    cloudColor = Helper.ColorLerp(cloudColor, cloudColorEnd, 0.1f);
                }
            }

            for (int i = 0; i < clouds.Count; i++)
            {
                
                clouds[i].position.X += clouds[i].velocity.X;
                // A cloud past the right edge retires if its index is at or beyond cloudCount.
                // Otherwise it comes back just off the left edge at a new random speed within the
                // wind bounds.
                if (clouds[i].position.X > graphicsDevice.Viewport.Width)
                {
                    if (clouds.IndexOf(clouds[i]) > cloudCount - 1)
                    {
                        clouds[i].alive = false;
                    }
                    else
                    {
                        clouds[i].velocity.X = Helper.RandomFloat(minWindSpeed.X, maxWindSpeed.X);
                        clouds[i].position.X = -clouds[i].sprite.Width;
                        clouds[i].alive = true;
                    }
                    // If any other cloud is more than this cloud's width past the right edge, this
                    // cloud goes off the left edge and the method returns, so clouds later in the
                    // list do not move on this update.
                    foreach (GameObject cloud in clouds)
                    {
                        if (cloud != clouds[i])
                        {
                            if (cloud.position.X > graphicsDevice.Viewport.Width + clouds[i].sprite.Width)
                            {
                                clouds[i].position.X = -clouds[i].sprite.Width;
                                return;
                            }
                        }
                    }
               }
            }

        }

        /// <summary>
        /// Steps skyColor toward its target on the same scheme as the cloud colour, once per
        /// skyColorChangeDelay (650 ms by default); the result shows through DrawSky's clear.
        /// </summary>
        public void UpdateSky(GameTime gameTime)
        {
            timeSinceLastSkyColorChange += gameTime.ElapsedGameTime.Milliseconds;

            if (timeSinceLastSkyColorChange > skyColorChangeDelay)
            {
                timeSinceLastSkyColorChange -= skyColorChangeDelay;

                if (skyColor != skyColorEnd)
                {
                    skyColor = Helper.ColorLerp(skyColor, skyColorEnd, 0.1f);
                }
            }
        }

        

        /// <summary>
        /// The count is kept, not reset, while Update skips this between storms. Each time it
        /// passes lightningDelay (9000 ms by default), the overrun is carried, a one-frame flash is
        /// requested and a thunder cue plays.
        /// </summary>
        public void UpdateLightning(GameTime gameTime)
        {
            timeSinceLastLightning += gameTime.ElapsedGameTime.Milliseconds;
            if (timeSinceLastLightning > lightningDelay)
            {
                timeSinceLastLightning -= lightningDelay;
                bDrawLightning = true;
                // rand.Next(1, 3) yields 1 or 2, so the cue name is thunder1 or thunder2, and each
                // flash gets a new cue from the bank.
                thunderCue = weatherSoundBank.GetCue("thunder" + rand.Next(1, 3).ToString());
                thunderCue.Play();
            }
            
        }

        
    }
}
