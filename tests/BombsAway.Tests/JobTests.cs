using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaStandIn;
using Xunit;

namespace BombsAway.Tests
{
    /// <summary>
    /// One test a job of the game, played through Game1 as the program runs it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartShowsTheIntroThenTheTitleMenuOnceTheStorageDeviceIsChosen()
        {
            using (Player player = new Player())
            {
                Assert.True(player.Until(() => player.ShowsTexture(@"Backgrounds\selroren")));
                Assert.True(player.Until(() => player.ShowsTexture(@"Backgrounds\copyrights")));
                player.ToTitle();

                // Assert.Equal compares the texts in draw order, so the title screen must draw
                // exactly the menu entries and no other text.
                Assert.Equal(Player.TitleMenu, player.Screen.Where(item => item.Text != null).Select(item => item.Text));
                // No settings were kept yet: the game saved its defaults in the chosen device.
                Assert.Contains("<MusicVolume>0.2</MusicVolume>", File.ReadAllText(player.SettingsFile));
            }
        }

        [Fact]
        public void PlayCatchesABlackBombForFiftyAndAMissedOneCostsALife()
        {
            using (Player player = new Player())
            {
                // A new game starts with a score of 0 and three lives.
                player.StartPlaying();
                Assert.Equal("0", player.Score);
                Assert.Equal(3, player.Lives);

                // Pausing shows the whole score at once: once with Denis under a black bomb about to
                // land and no other bomb near, once after he caught it.
                Assert.True(player.Play(player.CatchNext, player.UnderALoneBlackBomb));
                player.Press(Buttons.Start);
                // Both numbers are read while paused, because only the pause screen shows the
                // whole score; the next Start resumes play.
                int before = int.Parse(player.Score), caught = int.Parse(player.Caught);
                player.Press(Buttons.Start);
                // Caught must rise by exactly one within the limit, which means the bomb Denis
                // stood under was the one caught.
                Assert.True(player.Play(player.CatchNext, () => player.Caught == (caught + 1).ToString(), 60));
                player.Press(Buttons.Start);
                // A black bomb is worth 50, so a score of 1200 before the catch must read 1250
                // after it.
                Assert.Equal(before + 50, int.Parse(player.Score));
                player.Press(Buttons.Start);
                // Denis steps away so that the next black bomb lands uncaught.
                player.StandAside();

                // Aside, Denis misses the next black bomb: every bomb explodes and a life goes.
                Assert.True(player.Until(() => player.Lives == 2));
                string caughtSoFar = player.Caught;
                // The wait ends on any of the five explosion frames or on the level text, so it
                // holds whichever of them is on screen when checked.
                Assert.True(player.Until(() => player.ShowsTexture(@"Sprites\Bombs\explosion1") ||
                                               player.ShowsTexture(@"Sprites\Bombs\explosion2") ||
                                               player.ShowsTexture(@"Sprites\Bombs\explosion3") ||
                                               player.ShowsTexture(@"Sprites\Bombs\explosion4") ||
                                               player.ShowsTexture(@"Sprites\Bombs\explosion5") ||
                                               player.Shows("Level 1")));
                // The level's text again, then play goes on with the bombs caught so far.
                Assert.True(player.Until(() => player.Shows("Level 1")));
                Assert.True(player.Until(() => !player.Shows("Level 1")));
                Assert.True(player.Until(() => player.FallingBombs().Count > 0));
                // A lost life must not reset the caught count.
                Assert.Equal(caughtSoFar, player.Caught);

                // The speed boost on B: Denis runs further in the same frames.
                float start = player.Denis.Position.X;
                player.Frames(10, Buttons.DPadRight);
                float walked = player.Denis.Position.X - start;
                start = player.Denis.Position.X;
                player.Frames(10, Buttons.DPadRight, Buttons.B);
                // Ten frames with B must cover more than 10 pixels beyond the plain walk; if
                // walking moved 30, boosted running must pass 40.
                Assert.True(player.Denis.Position.X - start > walked + 10);
            }
        }

        [Fact]
        public void MagicDetonatorOnAOrTheRightTriggerExplodesTheFallingBombs()
        {
            using (Player player = new Player())
            {
                player.StartPlaying();
                player.StandAside();
                // The text after "x" is the detonator count; each use lowers it by one, 3 to 2 to
                // 1.
                Assert.Equal("3", player.After("x"));

                // It waits for a bomb lower than 250 so there is something falling to detonate.
                Assert.True(player.Until(() => player.FallingBombs().Any(bomb => bomb.Position.Y > 250)));
                player.Frames(1, Buttons.A);
                // The detonation draws a texture the game generated itself, not a loaded asset.
                Assert.True(player.ShowsTexture("generated"));
                Assert.Equal("2", player.After("x"));
                Assert.True(player.Until(() => player.FallingBombs().Count == 0, 120));
                // Bombs cleared by the detonator cost no life.
                Assert.Equal(3, player.Lives);
                // One released frame comes between the A use and the trigger use.
                player.Frames(1);

                Assert.True(player.Until(() => player.FallingBombs().Any(bomb => bomb.Position.Y > 250)));
                // The right trigger is a second way to detonate, and it uses up the next charge.
                player.Trigger(1);
                Assert.Equal("1", player.After("x"));
                Assert.True(player.Until(() => player.FallingBombs().Count == 0, 120));
            }
        }

        [Fact]
        public void LevelsGoFromTheSummaryToTheNextLevelAndTheTrialEndsAfterLevelThree()
        {
            using (Player player = new Player())
            {
                player.StartPlaying();
                // Catching every bomb until the truck with its sign appears ends the level; if
                // that fails, the message lists the screen items.
                Assert.True(player.Play(player.CatchNext, () => player.ShowsTexture(@"Sprites\Truck\truck-with-sign1"), 5000), string.Join("|", player.Screen.Select(i => i.ToString())));
                Assert.True(player.Shows("Level 1 Summary"));
                // Level 1 holds ten bombs, and all of them were caught.
                Assert.True(player.Shows("10 / 10"));
                // The summary stays after 60 frames, so only A closes it.
                player.Frames(60);
                Assert.True(player.Shows("Level 1 Summary"));

                // A closes the summary; the next level's text comes, then its play.
                player.Press(Buttons.A);
                Assert.False(player.Shows("Level 1 Summary"));
                Assert.True(player.Until(() => player.Shows("Level 2")));
                Assert.True(player.Until(() => !player.Shows("Level 2")));
                Assert.True(player.Until(() => player.FallingBombs().Count > 0));
                // Level 2 shows 20 here, which fits the game record of 10 + 20 + 30 = 60 bombs
                // over the three levels.
                Assert.Equal("20", player.After("___"));

                // Levels 2 and 3; in trial the game then ends.
                for (int level = 2; level <= 3; level++)
                {
                    Assert.True(player.Play(player.CatchNext, () => player.ShowsTexture(@"Sprites\Truck\truck-with-sign1"), 8000));
                    // Only level 2 ends on a summary; in trial, level 3 goes straight to game
                    // over.
                    if (level == 2)
                    {
                        Assert.True(player.Shows("Level 2 Summary"));
                        player.Press(Buttons.A);
                    }
                }
                Assert.True(player.Shows("G A M E  O V E R"));
                Assert.True(player.Shows("30 / 30"));
                player.Press(Buttons.A);
                // The whole game's record.
                Assert.True(player.Until(() => player.Shows("60 / 60")));
                // The record gives 60 bombs × 50 points = 3000.
                Assert.True(player.Shows("G A M E  O V E R"));
                Assert.True(player.Shows(" +3000 pts"));
                // After the game record, a trial game leads to the BuyNow screen.
                player.Press(Buttons.A);
                Assert.True(player.Until(() => player.ShowsTexture(@"Backgrounds\BuyNow")));
            }
        }

        [Fact]
        public void LosingTheLastLifeEndsTheGameWithTheLevelItWasLostIn()
        {
            using (Player player = new Player())
            {
                player.StartPlaying();
                // The game record has to name level 1, the level where the last life was lost.
                player.CatchOneThenLoseEveryLife();
                int caught = int.Parse(player.Caught);
                player.Press(Buttons.A);
                // The game's record holds the level the last life was lost in.
                Assert.True(player.Until(() => player.Shows(caught + " / 10")));
                Assert.True(player.Shows("G A M E  O V E R"));
                // Each caught bomb is worth 50 points, so two catches give " +100 pts".
                Assert.True(player.Shows(" +" + caught * 50 + " pts"));
            }
        }

        [Fact]
        public void PauseOnStartResumesOrExitsToTheTitleMenu()
        {
            string[] pauseMenu = { "Resume Game", "How To Play", "Game Settings", "Exit Game" };
            using (Player player = new Player())
            {
                player.StartPlaying();
                player.Press(Buttons.Start);
                Assert.True(player.Shows("Resume Game"));
                Assert.True(player.ShowsTexture(@"Backgrounds\paused"));

                // A second Start resumes play, and Denis is drawn again.
                player.Press(Buttons.Start);
                Assert.False(player.Shows("Resume Game"));
                Assert.True(player.ShowsTexture(@"Sprites\Denis\Denis"));

                player.Press(Buttons.Start);
                // Exit Game from pause goes back to the title menu, where Denis is no longer
                // drawn.
                player.Choose("Exit Game", pauseMenu);
                Assert.True(player.Until(() => player.Shows("Play Game")));
                Assert.False(player.ShowsTexture(@"Sprites\Denis\Denis"));
            }
        }

        [Fact]
        public void HowToPlayControlsAndCreditsSwitchWithLeftAndRightAndCloseWithB()
        {
            using (Player player = new Player())
            {
                player.ToTitle();
                player.Choose("How to Play", Player.TitleMenu);
                Assert.True(player.Shows("   You must move Denis into position to catch the bombs that"));

                Assert.True(player.Hold(Buttons.DPadRight, () => player.ShowsTexture(@"Backgrounds\player1Controls")));
                Assert.False(player.Shows("   You must move Denis into position to catch the bombs that"));
                // Right moves from the instructions to the controls page and then on to the
                // credits, which show the logo.
                Assert.True(player.Hold(Buttons.DPadRight, () => player.ShowsTexture(@"Sprites\Logo\logo")));
                // The credits scroll up a tenth of a pixel a frame.
                float logo = player.Textures(@"Sprites\Logo\logo").Single().Position.Y;
                player.Frames(60);
                // A tenth of a pixel per frame times 60 frames moves the logo up 6 pixels; the
                // check allows one decimal place.
                Assert.Equal(logo - 6, player.Textures(@"Sprites\Logo\logo").Single().Position.Y, 1);
                Assert.True(player.Until(() => player.Shows("Created by PELDERIX Studios  Springfield, ST  USA")));
                // Left goes back one page, from the credits to the controls.
                Assert.True(player.Hold(Buttons.DPadLeft, () => player.ShowsTexture(@"Backgrounds\player1Controls")));

                // B closes How To Play from any page and returns to the title menu.
                player.Press(Buttons.B);
                Assert.False(player.ShowsTexture(@"Backgrounds\instructions"));
                Assert.True(player.Shows("Play Game"));
            }
        }

        [Fact]
        public void SettingsKeepTheAcceptedMusicVolumeForTheNextStart()
        {
            using (Player player = new Player())
            {
                // A settings file left empty, as by a save cut short, gives way to the defaults.
                Directory.CreateDirectory(Path.GetDirectoryName(player.SettingsFile));
                // An empty settings file must still give the default of 20%.
                File.WriteAllText(player.SettingsFile, "");
                player.ToTitle();
                player.Choose("Game Settings", Player.TitleMenu);
                Assert.True(player.Shows("Music Volume"));
                Assert.True(player.Shows("20%"));
                int textures = StandIn.GeneratedTexturesInUse;
                player.Frames(10, Buttons.DPadRight);
                // Right held for 10 frames and then released moves the bar one step, from 20% to
                // 30%.
                player.Frames(1);
                Assert.True(player.Shows("30%"));
                // Each step of the bar releases the texture of the step before.
                Assert.Equal(textures, StandIn.GeneratedTexturesInUse);
                // A accepts the volume and closes the settings screen.
                player.Press(Buttons.A);
                Assert.False(player.Shows("Music Volume"));

                player.Choose("Return to Dashboard", Player.TitleMenu);
                Assert.True(StandIn.HasExited(player.Game));
                // The accepted volume is in the settings file once the game has exited.
                Assert.Contains("<MusicVolume>0.3</MusicVolume>", File.ReadAllText(player.SettingsFile));

                // A second Player over the same storage reads the saved 30% back.
                using (Player again = new Player(player.Storage))
                {
                    again.ToTitle();
                    again.Choose("Game Settings", Player.TitleMenu);
                    Assert.True(again.Shows("30%"));
                }
            }
        }

        [Fact]
        public void HighScoresOfAFinishedFullGameAreKeptAndShownWithTheirDetails()
        {
            string[] fullMenu = { "Play Game", "High Scores", "How to Play", "Game Settings", "Return to Dashboard" };
            string storage, score;
            // With purchased set, the title menu offers High Scores in place of Unlock Full Game.
            using (Player player = new Player(purchased: true))
            {
                storage = player.Storage;
                player.StartPlaying();
                player.CatchOneThenLoseEveryLife();
                score = player.Score;
                player.Press(Buttons.A);
                // The first A moves from the level record to the game record, and the second
                // returns to the title menu.
                player.Press(Buttons.A);
                Assert.True(player.Until(() => player.Shows("Play Game")));
            }
            // Two lower scores of other players.
            File.AppendAllLines(Path.Combine(storage, "BombsAway", "highscores.txt"),
                                new[] { "633000000000000000;Alien;2;Hard;0;0;Level Message;1",
                                        "633000000000000000;Iggy;1;Hard;0;0;Level Message;1" });

            // This second start reads the high score file, which holds this player's score plus
            // the two lines appended above.
            using (Player player = new Player(storage, purchased: true))
            {
                player.ToTitle();
                Assert.False(player.Shows("Unlock Full Game"));
                player.Choose("High Scores", fullMenu);
                Assert.True(player.ShowsTexture(@"Backgrounds\leaderboard"));
                Assert.True(player.Shows("Global Scores"));
                // This player's score ranks first, above the two appended ones.
                Assert.True(player.Shows("1.  " + Environment.UserName));
                Assert.Equal(score, player.After("1.  " + Environment.UserName));
                Assert.True(player.Shows("Score Details"));
                // The details belong to the selected row: the game just played, on Easy, ended in
                // level 1.
                Assert.Equal("Easy", player.After("Difficulty:  "));
                Assert.Equal("1", player.After("Level:  "));
                // Down held for 14 frames (over 150 ms, under 300) moves the selection one row,
                // to the next score's details.
                player.Frames(14, Buttons.DPadDown);
                player.Frames(1);
                // Selecting the second row shows that score's player, Alien.
                Assert.Equal("Alien", player.After("Score Details"));

                // My scores, then back to the title menu.
                Assert.True(player.Hold(Buttons.RightShoulder, () => player.Shows("Friends Scores")));
                Assert.True(player.Shows("<< No friends are playing Bombs Away >>"));
                Assert.True(player.Hold(Buttons.RightShoulder, () => player.Shows("My Scores")));
                Assert.True(player.Shows("1.  " + Environment.UserName));
                // B leaves the leaderboard and returns to the title menu.
                player.Press(Buttons.B);
                Assert.False(player.ShowsTexture(@"Backgrounds\leaderboard"));
            }
        }

        [Fact]
        public void UnlockFullGameShowsTheMarketplaceAndTheGameStaysATrial()
        {
            using (Player player = new Player())
            {
                player.ToTitle();
                int shown = StandIn.MarketplaceShows;
                player.Choose("Unlock Full Game", Player.TitleMenu);
                // The marketplace is shown exactly once per choice.
                Assert.Equal(shown + 1, StandIn.MarketplaceShows);
                player.Frames(2);
                // After the marketplace, the game is still a trial, because nothing set Purchased.
                Assert.True(player.Shows("Unlock Full Game"));

                // In trial, High Scores offers the full game instead of the leaderboard.
                player.Choose("High Scores", Player.TitleMenu);
                // In trial, High Scores leads to the BuyNow offer and never to the leaderboard.
                Assert.True(player.ShowsTexture(@"Backgrounds\BuyNow"));
                Assert.False(player.ShowsTexture(@"Backgrounds\leaderboard"));
            }
        }

        [Fact]
        public void ReturnToDashboardEndsTheGame()
        {
            using (Player player = new Player())
            {
                player.ToTitle();
                Assert.False(StandIn.HasExited(player.Game));
                player.Choose("Return to Dashboard", Player.TitleMenu);
                // Choosing Return to Dashboard ends the game at once.
                Assert.True(StandIn.HasExited(player.Game));
            }
        }

        [Fact]
        public void ExplodingBombsVibrateThePadForAMoment()
        {
            using (Player player = new Player())
            {
                player.StartPlaying();
                player.StandAside();
                // Full vibration appears while the missed bombs explode.
                Assert.True(player.Until(() => StandIn.Vibration(PlayerIndex.One).Max() == 1));
                // Each explosion's pulse runs its whole time, so the pad rumbles on while the
                // bombs blow up one by one, then stops and stays still.
                Assert.True(player.Until(() => StandIn.Vibration(PlayerIndex.One).Max() == 0, 120));
                // Until returns false here: during the following 60 frames the motors stay at
                // zero.
                Assert.False(player.Until(() => StandIn.Vibration(PlayerIndex.One).Max() > 0, 60));
            }
        }
    }
}
