/*
 * Holds the state of one on-screen sprite and advances it each frame: Update moves it by its
 * velocity, can fade its alpha, grow its scale or speed up its horizontal velocity, steps its
 * sprite-sheet frame, and rebuilds its source rectangle and transform, while Draw renders it. Both
 * do nothing unless alive is true, and several of the optional effects set alive to false when
 * they finish, so a caller can drop finished objects. The timed effects share one pattern: elapsed
 * milliseconds build up in a counter, and when it exceeds a delay the delay is subtracted and one
 * step is taken.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BombsAway
{
    public class GameObject
    {
        // One generator for every object, so objects made in the same tick still differ.
        private static Random rand = new Random();
        /// <summary>
        /// Column (X) and row (Y) of the current frame on the sprite sheet; UpdateRectangle turns
        /// it into the source rectangle.
        /// </summary>
        public Point currentFrame = new Point(0, 0);
        public Color[] textureData;
        public Matrix transform;
        public bool loopAnimiation = true;
        public Point frameSize;
        /// <summary>
        /// Number of frame columns (X) and rows (Y) on the sheet; leaving both at zero makes Draw
        /// use the whole texture and makes Update skip frame stepping.
        /// </summary>
        public Point sheetSize;


        public int millisecondsPerFrame;
        public float _scale = 1f;
        public int timeSinceLastFrame = 0;
        public Rectangle rect = new Rectangle();
        public Color drawColor = Color.White;

        public bool Animate = true;

        /// <summary>
        /// When set, Update lowers the alpha by autoFadeIncrement each time the delay is exceeded;
        /// from 255 with the default 3 it takes 85 steps to reach zero and end the object.
        /// </summary>
        public bool autoFade = false;
        public int timeSinceLastAutoFadeIncrement = 0;
        public int autoIncrementFadeDelay = 10;
        public int autoFadeIncrement = 3;

        public bool autoIncrementVelocity = false;
        public int timeSinceLastVelocityIncrement = 0;
        public int autoIncrementVelocityDelay = 200;

        public bool autoIncrementScale = false;

        public Texture2D sprite
        {
            get { return _sprite; }
            // Setting the texture also recomputes center as half its size and rebuilds rect.
            set
            {
                _sprite = value;
                center = new Vector2(_sprite.Width / 2, _sprite.Height / 2);
                UpdateRectangle();
            }
        }

        public float scale
        {
            get { return _scale; }
            set
            {
                _scale = value;
                UpdateRectangle();
            }
        }

        public Texture2D _sprite;

        public Vector2 origPosition;
        public Vector2 position;
        public float rotation;
        public Vector2 center;
        public Vector2 velocity;
        public Vector2 minVelocity;
        public Vector2 maxVelocity;
        public Vector2 velocityIncrement;

        public bool alive;
        public float autoIncrementScaleAmount;
        public float autoIncrementScaleMax;
        public SpriteEffects spriteEffect;

        public GameObject()
        {
        }

        /// <summary>
        /// Starts the object dead, still and at normal scale at the origin, so a caller must set
        /// alive before it draws or updates.
        /// </summary>
        public GameObject(Texture2D loadedTexture)
        {
            rotation = 0f;
            position = Vector2.Zero;
            sprite = loadedTexture;
            if (sprite != null)
                center = new Vector2(sprite.Width / 2, sprite.Height / 2);
            velocity = Vector2.Zero;
            alive = false;
            spriteEffect = SpriteEffects.None;
            _scale = 1f;
        }

        public void ResetAnimation()
        {
            currentFrame = new Point(0, 0);
        }

        /// <summary>
        /// Selects a column in the first row; like ResetAnimation, this leaves rect unchanged until
        /// UpdateRectangle next runs, normally in the next Update.
        /// </summary>
        public void SetFrame(int frame)
        {
            currentFrame = new Point(frame, 0);
        }

        /// <summary>
        /// Maps the [0, 1) range of NextDouble linearly onto [min, max); for example min 2, max 6
        /// and a draw of 0.5 give 4.
        /// </summary>
        private float RandomFloat(float min, float max)
        {
            return (float) ((max - min)*rand.NextDouble() + min);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
            //Draws the object to the screen, if its alive
        {
            if (alive)
            {
                // A sheet size of zero on both axes marks a single-image sprite, so the whole
                // texture is drawn; otherwise rect picks out the current frame.
                if (sheetSize.X == 0 && sheetSize.Y == 0)
                {
                    // Drawn with a zero origin, so position is the top-left corner, as in
                    // transform.
                    spriteBatch.Draw(sprite, position, null, drawColor, rotation, Vector2.Zero
                                     , scale, spriteEffect, 0);
                }
                else
                {
                    spriteBatch.Draw(sprite, position, rect, drawColor, rotation, Vector2.Zero
                                     , scale, spriteEffect, 0);
                }
            }
        }


        public virtual void Update(GameTime gameTime)
            //Updates the object based on its velocity, if its alive
        {
            if (alive)
            {
                if (autoFade) //If autoFade bool is true we decrement drawColor's alpha value here
                {
                    timeSinceLastAutoFadeIncrement += gameTime.ElapsedGameTime.Milliseconds;
                    // At most one fade step happens per Update even if several delays have built
                    // up; the remainder carries over to the next call.
                    if (timeSinceLastAutoFadeIncrement > autoIncrementFadeDelay)
                    {
                        timeSinceLastAutoFadeIncrement -= autoIncrementFadeDelay;
                        // The clamp keeps the subtraction from going below zero before it is cast
                        // back to a byte.
                        drawColor = new Color(drawColor.R, drawColor.G, drawColor.B, (byte) MathHelper.Clamp(
                                                                                          drawColor.A - autoFadeIncrement
                                                                                          , 0, 255));
                        if (drawColor.A == 0) //if alpha value reaches zero - kill this dude.
                        {
                            alive = false;
                        }
                    }
                }

                if (autoIncrementScale == true)
                {
                    // Grows by a fixed amount on each Update call rather than by elapsed time, and
                    // ends the object once the scale passes autoIncrementScaleMax.
                    scale += autoIncrementScaleAmount;
                    if (scale > autoIncrementScaleMax)
                    {
                        alive = false;
                    }
                }


                if (autoIncrementVelocity == true)
                {
                    timeSinceLastVelocityIncrement += gameTime.ElapsedGameTime.Milliseconds;
                    if (timeSinceLastVelocityIncrement > autoIncrementVelocityDelay)
                    {
                        timeSinceLastVelocityIncrement -= autoIncrementVelocityDelay;
                        // Only the X speed changes: it moves further from zero by
                        // velocityIncrement.X while its size is below maxVelocity.X, and a speed
                        // of exactly zero is left alone. For example X = -2 with increment 1 and
                        // max 5 becomes -3, -4, -5, then stops.
                        if (velocity.X < 0f)
                        {
                            if (velocity.X > -maxVelocity.X)
                            {
                                velocity.X += -velocityIncrement.X;
                            }
                        }
                        else if (velocity.X > 0f)
                        {
                            if (velocity.X < maxVelocity.X)
                            {
                                velocity.X += velocityIncrement.X;
                            }
                        }
                    }
                }


                // Velocity is added once per Update, so it is measured in pixels per frame, not
                // per second.
                position += velocity;
                if (sheetSize.X != 0 || sheetSize.Y != 0)
                    AnimateFrames(gameTime);
                // Runs after AnimateFrames so rect matches the frame just chosen.
                UpdateRectangle();
                // Built as Draw places the sprite, with a zero origin: scale, rotate about the
                // top-left corner, then translate to position.
                transform =
                    Matrix.CreateScale(scale) *
                    Matrix.CreateRotationZ(rotation) *
                    Matrix.CreateTranslation(new Vector3(position, 0.0f));
            }
        }

        /// <summary>
        /// Steps one frame left to right along a row, then drops to the next row; after the last
        /// row it wraps to (0,0) and, when loopAnimiation is false, ends the object. With sheetSize
        /// (3,2) the order is (0,0), (1,0), (2,0), (0,1), (1,1), (2,1).
        /// </summary>
        public void AnimateFrames(GameTime gameTime)
        {
            timeSinceLastFrame += gameTime.ElapsedGameTime.Milliseconds;
            if (timeSinceLastFrame > millisecondsPerFrame)
            {
                timeSinceLastFrame -= millisecondsPerFrame;

                // The timer keeps running while Animate is false, so the frame holds still but
                // time does not build up.
                if (Animate == true)
                {
                    ++currentFrame.X;
                    if (currentFrame.X >= sheetSize.X)
                    {
                        currentFrame.X = 0;
                        ++currentFrame.Y;
                        if (currentFrame.Y >= sheetSize.Y)
                        {
                            currentFrame.Y = 0;
                            if (loopAnimiation == false)
                            {
                                alive = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each axis is drawn independently from its own min/max range.
        /// </summary>
        public void RandomizeVelocity()
        {
            velocity.X = RandomFloat(minVelocity.X, maxVelocity.X);
            velocity.Y = RandomFloat(minVelocity.Y, maxVelocity.Y);
        }

        /// <summary>
        /// Example: frame (2,1) with frameSize (64,32) gives a source rectangle at (128,32) that is
        /// 64 by 32.
        /// </summary>
        public void UpdateRectangle()
        {
            rect = new Rectangle(currentFrame.X*frameSize.X, currentFrame.Y*frameSize.Y, frameSize.X, frameSize.Y);
        }
    }
}
