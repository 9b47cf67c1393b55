using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace BombsAway
{
    /// <summary>
    /// Signature for handlers told of a highscore change, given the component and the highest
    /// score.
    /// </summary>
    public delegate void HighscoresChanged(HighscoreComponent sender, Highscore highestScore);

    /// <summary>
    /// Keeps the high scores in the storage device, one encoded score a line in a file of the
    /// title's container, best first.
    /// </summary>
    public class HighscoreComponent : Microsoft.Xna.Framework.GameComponent
    {
#if XBOX
        public static string HostType = "Xbox 360";
#else
        public static string HostType = "Windows";
#endif

        // Handed over by the game once the player has chosen a storage device.
        public IAsyncResult deviceAsync_;
        public StorageDevice storage_;

        private string titleName;
        private StorageDevice loadedFrom;
        private List<Highscore> highscores = new List<Highscore>();

        public HighscoreComponent(Game game, StorageDevice storage, string titleName)
            : base(game)
        {
            storage_ = storage;
            this.titleName = titleName;
        }

        /// <summary>
        /// Records a score of the player's gamertag and saves the scores.
        /// </summary>
        public void SetNewScore(PlayerIndex player, long score, string difficulty, int powerUpsCollected,
                                int magicDetonatorsUsed, string message, int level)
        {
            Load();
            Highscore hs = new Highscore();
            hs.When = DateTime.Now;
            hs.Gamer = Gamer.SignedInGamers[player].Gamertag;
            hs.Score = score;
            hs.Difficulty = difficulty;
            hs.PowerUpsCollected = powerUpsCollected;
            hs.MagicDetonatorsUsed = magicDetonatorsUsed;
            hs.Message = message;
            hs.Level = level;
            hs.IsLocal = true;
            highscores.Add(hs);
            highscores.Sort();
            Save();
        }

        /// <summary>
        /// Fills space with the player's own scores, best first, and returns how many.
        /// </summary>
        public int GetHighscores(Highscore[] space, PlayerIndex player)
        {
            Load();
            string gamertag = Gamer.SignedInGamers[player].Gamertag;
            return Fill(space, highscores.FindAll(hs => hs.Gamer == gamertag));
        }

        /// <summary>
        /// Fills space with all known scores, best first, and returns how many.
        /// </summary>
        public int GetHighscores(Highscore[] space)
        {
            Load();
            return Fill(space, highscores);
        }

        private static int Fill(Highscore[] space, List<Highscore> scores)
        {
            int count = Math.Min(space.Length, scores.Count);
            scores.CopyTo(0, space, 0, count);
            return count;
        }

        private string ScoresFile()
        {
            StorageContainer container = storage_.OpenContainer(titleName);
            string path = Path.Combine(container.Path, "highscores.txt");
            container.Dispose();
            return path;
        }

        /// <summary>
        /// Reads the scores once from each device the game hands over.
        /// </summary>
        private void Load()
        {
            if (storage_ == loadedFrom)
                return;
            loadedFrom = storage_;
            highscores.Clear();
            if (storage_ == null)
                return;
            string file = ScoresFile();
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                Highscore hs = new Highscore();
                if (hs.Decode(line))
                {
                    hs.IsLocal = true;
                    highscores.Add(hs);
                }
            }
            highscores.Sort();
        }

        private void Save()
        {
            if (storage_ == null)
                return;
            List<string> lines = new List<string>();
            foreach (Highscore hs in highscores)
                lines.Add(hs.Encode());
            File.WriteAllLines(ScoresFile(), lines.ToArray());
        }
    }
}
