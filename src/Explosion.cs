/*
 * Explosion is a GameObject that adds only a bomb index, which starts at -1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BombsAway
{
    internal class Explosion : GameObject
    {
        public int bombIndex = -1;

        public Explosion()
        {
        }
    }
}
