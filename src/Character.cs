/*
 * A sprite object whose height follows a curve. Each Update sets Y from curve at the current X
 * before the base GameObject update runs. ReverseDirection turns it round and mirrors the sprite
 * to face the new way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    public class Character : GameObject
    {
        //gravitational pull
        const float GravityAcceleration = -9.81f;

        public Vector2 jumpStart;

        public Curve curve = new Curve();

        public RandomMovement range = new RandomMovement();

        //constructor
        public Character(Texture2D loadedTexture)
        {
            sprite = loadedTexture;
        }

        public void ReverseDirection()
        {
            // Negating X flips the heading. The sprite is mirrored whenever the new heading is
            // leftward, and a zero X velocity counts as rightward.
            velocity.X = velocity.X * -1;
            if (velocity.X < 0)
            {
                spriteEffect = SpriteEffects.FlipHorizontally;
            }
            else
            {
                spriteEffect = SpriteEffects.None;
            }
        }

        public override void Update(GameTime gameTime)
        {
            position.Y = curve.Evaluate(position.X);
            base.Update(gameTime);
        }

        public class RandomMovement
        {
            public float destination;
            public float min;
            public float max;

            public float GetNext()
            {
                // The picked value is also kept in destination for later reads.
                destination = Helper.RandomFloat(min, max);
                return destination;
            }
        }
    }
}
