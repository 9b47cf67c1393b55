/*
 * A smoke cloud made of a fixed pool of particles that rise from one point, swell, then fade and
 * drift up off the screen. Start arms the cloud, and each Update launches waiting particles at one
 * per 50 ms of elapsed time and moves the live ones. Stop halts new launches while live particles
 * finish their course.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace BombsAway
{
    class SmokeParticle : GameObject
    {
        public Color particleColor;
        /// <summary>
        /// Stays true until the particle has been launched and has left the top of the screen;
        /// after that it is never launched again, so each particle rises once per cloud.
        /// </summary>
        public bool standby = true;
    }
    class SmokeBombCloud
    {
        public SmokeBomb bomb;
        public float windX;
        int timeSinceLastFrame = 0;
        /// <summary>
        /// Alpha removed per fading update, so a fully opaque particle reaches 0 after 37 updates.
        /// </summary>
        byte cloudDisapation = 7;
        /// <summary>
        /// Each launched particle's scale changes by this times 1 or 2 per update, that is by -0.08
        /// or -0.16.
        /// </summary>
        float plumeSize = 0.08f;

        int timeSinceLastScale = 0;
        int millisecondsPerFrame = 50;
        int scaleDelay = 0;


        SpriteBatch spriteBatch;
        List<SmokeParticle> smokeParticles;

        public Color cloudColor = new Color(150, 16, 18);
        public bool inProgress = false;
        public bool generatingNewParticles = false;
        public bool stopGrowing = false;

        /// <summary>
        /// Every particle starts not alive, waiting, opaque red, at the given position.
        /// </summary>
        public SmokeBombCloud(GraphicsDevice graphicsDevice, Texture2D smokeTexture, int particleCount, Vector2 position)
        {
            smokeParticles = new List<SmokeParticle>();
            spriteBatch = new SpriteBatch(graphicsDevice);

            for (int i = 0; i < particleCount; i++)
            {
                SmokeParticle smokePart = new SmokeParticle();
                smokePart.sprite = smokeTexture;
                smokePart.position = position;
                smokePart.origPosition = position;
                smokePart.alive = false;
                smokePart.particleColor = Color.Red;
                smokeParticles.Add(smokePart);
            }
        }

        public void Start()
        {
            if (!inProgress)
            {
                inProgress = true;
                generatingNewParticles = true;
                stopGrowing = false;
            }
        }

        public void Stop()
        {
            stopGrowing = true;
        }


        public void Update(GameTime gameTime)
        {
            Random rdm = new Random();
            timeSinceLastFrame += gameTime.ElapsedGameTime.Milliseconds;
            timeSinceLastScale += gameTime.ElapsedGameTime.Milliseconds;
            Boolean updateInProgress = false;
            generatingNewParticles = false;
            foreach (SmokeParticle smokeParticle in smokeParticles)
            {
                // Before Start, or after the cloud ends, the method leaves here at the first
                // particle without changing any particle.
                if (!inProgress)
                    return;
                if (!smokeParticle.alive && smokeParticle.standby && !stopGrowing)
                {
                    updateInProgress = true;
                    generatingNewParticles = true;
                    // The timer is drawn down by 50 ms per launch, so 120 ms of backlog can launch
                    // two particles in one pass.
                    if (timeSinceLastFrame > millisecondsPerFrame)
                    {
                        timeSinceLastFrame -= millisecondsPerFrame;
                        // Next excludes its upper bound, giving a start scale of 0.01 to 0.04, a
                        // speed of 1 or 2 plume steps and a rotation of 0.7 to 1.0.
                        smokeParticle.scale = rdm.Next(1, 5) * 0.01f;
                        smokeParticle.velocity.Y = rdm.Next(1, 3) * -plumeSize;
                        smokeParticle.alive = true;
                        smokeParticle.rotation = rdm.Next(7, 11) * 0.1f;
                    }

                }
                else if (smokeParticle.alive)
                {
                    updateInProgress = true;
                    // The growth phase ends once scale passes -4; starting at 0.04 with -0.08 per
                    // update, that takes 51 updates. After that, alpha fades, the particle climbs
                    // 5 pixels per update and scale moves back the other way.
                    if (smokeParticle.scale > -4.0f)
                    {
                        smokeParticle.scale += smokeParticle.velocity.Y;

                    }
                    else
                    {
                        if(smokeParticle.particleColor.A > cloudDisapation)
                            smokeParticle.particleColor.A -=  cloudDisapation;
                        else
                            smokeParticle.particleColor.A = 0;
                        
                        smokeParticle.position.Y -= 5;
                        smokeParticle.scale -= smokeParticle.velocity.Y;
                    }
                    // Only positive wind moves particles; a zero or negative windX leaves X
                    // unchanged.
                    if (windX > 0)
                    {
                        smokeParticle.position.X += windX;
                    }
                    // Retired when the whole texture is above the top of the screen.
                    if (smokeParticle.position.Y + smokeParticle.sprite.Height < 0)
                    {
                        smokeParticle.alive = false;
                        smokeParticle.standby = false;
                    }

                    
                }
            }
            // The cloud ends when no particle is waiting or alive; its bomb is spent and the link
            // is then dropped. A cloud stopped before its first particle would otherwise leave a
            // live bomb on the ground that ignites again every frame, and the level never ends.
            inProgress = updateInProgress;
            if (!inProgress)
            {
                bomb.alive = false;
                bomb = null;
            }

        }

        public void Draw()
        {
            if (!inProgress) return;
            // Alpha blending lets the fading alpha of particleColor show.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            foreach (SmokeParticle smokeParticle in smokeParticles)
            {
                if (smokeParticle.alive)
                {
                    smokeParticle.drawColor = smokeParticle.particleColor;
                    smokeParticle.Draw(spriteBatch);
                }
            }
            spriteBatch.End();
        }
    }
}
