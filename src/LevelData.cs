using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombsAway
{
    /// <summary>
    /// Per-level tally of bombs by kind, with count, caught and points for each. The remaining
    /// lives and detonators also earn points.
    /// </summary>
    public class LevelData
    {
        public int level;

        public int blackBombsCount;
        public int blackBombsCaught;
        public int blackBombsPoints;

        public int smokeBombsCount;
        public int smokeBombsCaught;
        public int smokeBombsPoints;

        public int dudsBombsCount;
        public int dudsBombsCaught;
        public int dudsBombsPoints;

        public int remainingLives;
        public int remainingLivesPoints;

        public int remainingDetonators;
        public int remainingDetonatorPoints;
    }

   
}
