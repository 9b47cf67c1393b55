/*
 * An animated sprite that steps through the cells of a sprite sheet laid out in rows and draws one
 * frame-sized cell of its texture at its position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BombsAway.IxvaTro
{
    public class WeatherObject
    {
        public Texture2D sprite;
        public Vector2 origPosition;
        public Vector2 position;
        public float rotation;
        public Vector2 center;
        public Vector2 velocity;
        public Boolean alive;
        public Point frameSize;
        public Point sheetSize;
        public int millisecondsPerFrame;
        public Point currentFrame = new Point(0, 0);
        public int timeSinceLastFrame = 0;

        public WeatherObject(Texture2D loadedTexture)
        {
            rotation = 0.0f;
            position = Vector2.Zero;
            sprite = loadedTexture;
            // Integer halves of the texture size, so a 65-pixel-wide texture gets center X 32; the
            // texture must be non-null here.
            center = new Vector2(sprite.Width/2, sprite.Height/2);
            velocity = Vector2.Zero;
            alive = false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The source cell is currentFrame times frameSize, so frame (2, 0) with 34-pixel-wide
            // frames starts at X 68.
            spriteBatch.Draw(sprite, position, new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0);
        }

        public void Update(GameTime gameTime)
        {
            timeSinceLastFrame += gameTime.ElapsedGameTime.Milliseconds;
            // Advances at most one frame per call and keeps the leftover time, moving along a row,
            // then to the next row, and wrapping to (0, 0) after the last.
            if (timeSinceLastFrame > millisecondsPerFrame)
            {
                timeSinceLastFrame -= millisecondsPerFrame;
                ++currentFrame.X;
                if (currentFrame.X >= sheetSize.X)
                {
                    currentFrame.X = 0;
                    ++currentFrame.Y;
                    if (currentFrame.Y >= sheetSize.Y)
                        currentFrame.Y = 0;
                }
            }
        }
    }
}
