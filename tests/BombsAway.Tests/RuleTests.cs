/*
 * Exercises the game's scoring, level record, weather, kept high scores and saved settings, some
 * through a Player driving a live Game1 and some on the classes directly. Private members such as
 * the score keeper, the weather object and AddScore are reached by reflection, so renaming them
 * breaks these tests at run time rather than at compile time. Each Player gets its own temporary
 * storage folder through the environment variable it sets, and the assembly's disabled parallelism
 * keeps one game alive at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BombsAway.Tests
{
    /// <summary>
    /// The rules the jobs rest on: scoring, the game's record, the kept scores and settings.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null, so the
        /// call throws NullReferenceException, and a wrong T throws InvalidCastException.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void CaughtBombsScoreByKindAndADudCarriesItsPowerUp()
        {
            using (Player player = new Player())
            {
                // StartPlaying reaches level 1 on Easy, so the score keeper and AddScore act on a
                // running game.
                player.StartPlaying();
                Game1 game = player.Game;
                ScoreKeeper keeper = Field<ScoreKeeper>(game, "scoreKeeper");
                // AddScore is private and is invoked by reflection, so an exception inside it
                // arrives wrapped in TargetInvocationException.
                Action<Bomb> addScore = bomb =>
                    typeof(Game1).GetMethod("AddScore", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { bomb });
                // A black bomb marked as a dud, whose frame picks its power-up: the asserts below
                // show frame 0 carries none, 1 a detonator, 2 a life and 3 a speed boost of 0.2.
                Func<int, Bomb> dud = frame =>
                {
                    Bomb bomb = new BlackBomb();
                    bomb.isDud = true;
                    bomb.SetFrame(frame);
                    return bomb;
                };
                // Baselines are read after StartPlaying, so every check compares a change, not an
                // absolute value.
                int score = keeper.score, lives = keeper.livesRemaining, detonators = keeper.detonatorCount;
                float boost = game.denisSpeedBoostValue;

                addScore(new BlackBomb());
                // score += 50 both updates the running total and yields the expected value, so
                // each assert also checks the earlier sums: black 50, smoke 75, dud 200.
                Assert.Equal(score += 50, keeper.score);
                addScore(new SmokeBomb());
                Assert.Equal(score += 75, keeper.score);
                addScore(dud(0));
                Assert.Equal(score += 200, keeper.score);
                Assert.Equal(lives, keeper.livesRemaining);
                Assert.Equal(detonators, keeper.detonatorCount);
                Assert.Equal(boost, game.denisSpeedBoostValue);

                // score is not advanced past the first dud here, so after the three duds of frames
                // 1 to 3 the total is score + 600.
                addScore(dud(1));
                Assert.Equal(detonators + 1, keeper.detonatorCount);
                addScore(dud(2));
                Assert.Equal(lives + 1, keeper.livesRemaining);
                addScore(dud(3));
                Assert.Equal(boost + 0.2f, game.denisSpeedBoostValue);
                Assert.Equal(score + 600, keeper.score);

                // A smoke dud scores as a dud and carries nothing.
                SmokeBomb smokeDud = new SmokeBomb();
                smokeDud.isDud = true;
                smokeDud.SetFrame(1);
                addScore(smokeDud);
                Assert.Equal(score + 800, keeper.score);
                Assert.Equal(detonators + 1, keeper.detonatorCount);

                // An extra man every 10,000 points.
                game.scoreTracker = 9990;
                // 9990 plus the black bomb's 50 crosses 10,000: one extra life, lives + 2 counting
                // the frame-2 dud's, and the tracker goes back to 0, not to the 40 left over.
                addScore(new BlackBomb());
                Assert.Equal(lives + 2, keeper.livesRemaining);
                Assert.Equal(0, game.scoreTracker);

                // The power-up's text slides to the centre and holds there for its two seconds,
                // the next time as long as the first. The game is paused, so that no other bomb
                // reaches Denis meanwhile; the text plays on.
                player.Press(Buttons.Start);
                // Each call scores a detonator dud, then plays 400 frames, counting those where
                // the one-letter texts at height 200 keep the x positions of the frame before; 120
                // to 130 such frames is taken as the two-second hold.
                Func<int> held = () =>
                {
                    addScore(dud(1));
                    int still = 0;
                    string last = null;
                    for (int i = 0; i < 400; i++)
                    {
                        player.Frames(1);
                        // The letters' x positions are joined into one string; an empty string
                        // means no letters are drawn, and that never counts as still.
                        string letters = string.Join(",", player.Screen.Where(item => item.Text != null && item.Text.Length == 1
                                                                                      && item.Position.Y == 200).Select(item => item.Position.X));
                        if (letters != "" && letters == last) still++;
                        last = letters;
                    }
                    return still;
                };
                Assert.InRange(held(), 120, 130);
                Assert.InRange(held(), 120, 130);
            }
        }

        [Fact]
        public void TheGameRecordAddsUpTheBombsOfEachLevel()
        {
            // Slot 0 of levelData is the whole game's record and slots 1 and 2 are levels;
            // AddToGameSummary(n) adds level n into slot 0.
            LevelSummary summary = new LevelSummary(new Game());
            summary.levelData.Add(new LevelData());
            for (int level = 1; level <= 2; level++)
            {
                LevelData data = new LevelData();
                data.blackBombsCount = level * 10;
                data.blackBombsCaught = level * 10 - 1;
                data.blackBombsPoints = 50;
                data.smokeBombsCount = level + 3;
                data.smokeBombsCaught = level;
                data.smokeBombsPoints = 75;
                data.dudsBombsCount = level + 1;
                data.dudsBombsCaught = 1;
                data.dudsBombsPoints = 200;
                summary.levelData.Add(data);
            }

            summary.AddToGameSummary(1);
            summary.AddToGameSummary(2);

            LevelData game = summary.levelData[0];
            // Counts and catches add up: black 10+20=30 and 9+19=28, smoke 4+5=9 and 1+2=3, duds
            // 2+3=5 and 1+1=2, while points stay the per-bomb values 50, 75 and 200.
            Assert.Equal(new[] { 30, 28, 50 }, new[] { game.blackBombsCount, game.blackBombsCaught, game.blackBombsPoints });
            Assert.Equal(new[] { 9, 3, 75 }, new[] { game.smokeBombsCount, game.smokeBombsCaught, game.smokeBombsPoints });
            Assert.Equal(new[] { 5, 2, 200 }, new[] { game.dudsBombsCount, game.dudsBombsCaught, game.dudsBombsPoints });
            // Adding a level to the game record leaves that level's own record unchanged.
            Assert.Equal(10, summary.levelData[1].blackBombsCount);
        }

        [Fact]
        public void EachWeatherTypeShowsItsNumberOfClouds()
        {
            using (Player player = new Player())
            {
                player.ToTitle();
                // The weather's type is not referenced here, so its WeatherType property and
                // nested WeatherTypes enum are found by name and the enum value is parsed from a
                // string.
                object weather = Field<object>(player.Game, "weather");
                Action<string> set = type => weather.GetType().GetProperty("WeatherType")
                    .SetValue(weather, Enum.Parse(weather.GetType().GetNestedType("WeatherTypes"), type));
                // The clouds list is fetched once and read after each change, so setting the type
                // must change the alive flags in this same list.
                List<GameObject> clouds = (List<GameObject>)weather.GetType().GetField("clouds").GetValue(weather);

                set("Storm");
                Assert.Equal(8, clouds.FindAll(cloud => cloud.alive).Count);
                set("Sunny");
                // Sunny keeps the first two clouds alive and the third not; clouds past index 2
                // are not checked.
                Assert.Equal(new[] { true, true, false }, new[] { clouds[0].alive, clouds[1].alive, clouds[2].alive });
            }
        }

        /// <summary>
        /// Every field other than gamer, score and time is fixed, so the tests vary only those
        /// three.
        /// </summary>
        static Highscore Score(string gamer, long score, DateTime when)
        {
            Highscore hs = new Highscore();
            hs.Gamer = gamer;
            hs.Score = score;
            hs.When = when;
            hs.Difficulty = "Hard";
            hs.PowerUpsCollected = 4;
            hs.MagicDetonatorsUsed = 2;
            hs.Message = "Level Message";
            hs.Level = 7;
            return hs;
        }

        [Fact]
        public void AHighscoreDecodesWhatItEncodedAndRejectsOtherLines()
        {
            Highscore kept = Score("Iggy", 12345, new DateTime(2009, 5, 1, 12, 30, 0));
            Highscore read = new Highscore();
            Assert.True(read.Decode(kept.Encode()));
            Assert.Equal(new object[] { kept.When, "Iggy", 12345L, "Hard", 4, 2, "Level Message", 7 },
                         new object[] { read.When, read.Gamer, read.Score, read.Difficulty, read.PowerUpsCollected,
                                        read.MagicDetonatorsUsed, read.Message, read.Level });

            // Decode returns false on null, on seven fields instead of eight, on a message holding
            // the ';' separator, which adds a field, and on a score that is not a number.
            Assert.False(new Highscore().Decode(null));
            Assert.False(new Highscore().Decode("1;Iggy;5;Hard;4;2;Level Message"));
            kept.Message = "Level; Message";
            Assert.False(new Highscore().Decode(kept.Encode()));
            Assert.False(new Highscore().Decode("1;Iggy;lots;Hard;4;2;Level Message;7"));
        }

        [Fact]
        public void HighscoresSortBestFirstThenNewestThenByGamer()
        {
            DateTime day = new DateTime(2009, 5, 1);
            Highscore low = Score("Denis", 100, day.AddDays(1));
            Highscore high = Score("Denis", 900, day);
            Highscore older = Score("Denis", 500, day);
            Highscore newer = Score("Denis", 500, day.AddDays(1));
            Highscore iggy = Score("Iggy", 500, day);
            List<Highscore> scores = new List<Highscore> { low, older, iggy, newer, high };

            // Sort uses Highscore's CompareTo: the higher score first, then the later When, and on
            // a full tie here Iggy comes ahead of Denis.
            scores.Sort();

            Assert.Equal(new[] { high, newer, iggy, older, low }, scores);
            // Any score compares as less than null, so a null would sort after real scores.
            Assert.Equal(-1, low.CompareTo(null));
        }

        [Fact]
        public void TheHighscoreComponentKeepsScoresInTheStorageDeviceBestFirst()
        {
            using (Player player = new Player())
            {
                // Two scores and an unreadable line are written before the component reads the
                // folder; the file holds three lines afterwards, so the bad line is not written
                // back.
                Directory.CreateDirectory(Path.Combine(player.Storage, "BombsAway"));
                string file = Path.Combine(player.Storage, "BombsAway", "highscores.txt");
                File.WriteAllLines(file, new[]
                {
                    Score("Iggy", 300, new DateTime(2009, 5, 1)).Encode(),
                    "not a score",
                    Score(Environment.UserName, 200, new DateTime(2009, 5, 2)).Encode(),
                });
                HighscoreComponent component = new HighscoreComponent(player.Game, null, "BombsAway");
                component.storage_ = Guide.EndShowStorageDeviceSelector(null);

                // 250 falls between 300 and 200, so it must come second.
                component.SetNewScore(PlayerIndex.One, 250, "Easy", 1, 0, "Level Message", 2);

                Highscore[] all = new Highscore[10];
                Assert.Equal(3, component.GetHighscores(all));
                Assert.Equal(new long[] { 300, 250, 200 }, new[] { all[0].Score, all[1].Score, all[2].Score });
                Highscore[] mine = new Highscore[1];
                // The one-slot array caps the result at one entry, which holds the new 250 marked
                // as local.
                Assert.Equal(1, component.GetHighscores(mine, PlayerIndex.One));
                Assert.Equal(250, mine[0].Score);
                Assert.True(mine[0].IsLocal);
                Assert.Equal(3, File.ReadAllLines(file).Length);
            }
        }

        [Fact]
        public void SettingsAreSavedToAndLoadedFromTheStorageDevice()
        {
            using (Player player = new Player())
            {
                GameData data = new GameData();
                // With no device set, Save and Load both return false; with a device but no file
                // yet, Load still returns false.
                Assert.False(data.Save());
                Assert.False(data.Load());
                data.SetStorageDevice(Guide.EndShowStorageDeviceSelector(null));
                Assert.False(data.Load());

                data.settings.GamerTag = "Denis";
                data.settings.HiScore = 4200;
                data.settings.MusicVolume = 0.5f;
                data.settings.SoundVolume = 0.75f;
                Assert.True(data.Save());

                GameData again = new GameData();
                again.SetStorageDevice(Guide.EndShowStorageDeviceSelector(null));
                Assert.True(again.Load());
                // The settings come from two separate GameData objects, so this passes only if the
                // settings type compares by value.
                Assert.Equal(data.settings, again.settings);
            }
        }
    }
}
