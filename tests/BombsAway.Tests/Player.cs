using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaStandIn;
using Xunit;

// The stand-in's devices are shared by the process: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BombsAway.Tests
{
    /// <summary>
    /// A Game1 played as a player would: pad One through the stand-in, a frame a Tick, and what
    /// the screen shows through the stand-in's screen record. Its storage is a folder of its own.
    /// </summary>
    sealed class Player : IDisposable
    {
        public readonly Game1 Game;
        public readonly string Storage;

        public Player(string storage = null, bool purchased = false)
        {
            Storage = storage ?? Directory.CreateTempSubdirectory("bombsaway").FullName;
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", Storage);
            StandIn.Purchased = purchased;
            Game = new Game1();
        }

        public void Dispose()
        {
            StandIn.Purchased = false;
            Game.Dispose();
        }

        public IList<ScreenItem> Screen { get { return StandIn.Screen(Game); } }

        public string SettingsFile { get { return Path.Combine(Storage, "BombsAway", "settings.xml"); } }

        public bool Shows(string text) { return Screen.Any(item => item.Text == text); }

        public bool ShowsTexture(string name) { return Screen.Any(item => item.Texture == name); }

        public List<ScreenItem> Textures(string name) { return Screen.Where(item => item.Texture == name).ToList(); }

        /// <summary>The text drawn right after the given one (a value after its label).</summary>
        public string After(string text)
        {
            IList<ScreenItem> screen = Screen;
            for (int i = 0; i + 1 < screen.Count; i++)
                if (screen[i].Text == text) return screen[i + 1].Text;
            return null;
        }

        public void Frames(int count, params Buttons[] held)
        {
            StandIn.SetPad(PlayerIndex.One, new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, held));
            for (int i = 0; i < count; i++) Game.Tick();
        }

        public void Press(params Buttons[] buttons)
        {
            Frames(1, buttons);
            Frames(1);
        }

        public void Trigger(float right)
        {
            StandIn.SetPad(PlayerIndex.One, new GamePadState(Vector2.Zero, Vector2.Zero, 0, right));
            Game.Tick();
            Frames(1);
        }

        /// <summary>Plays released frames until done holds; false if it never did.</summary>
        public bool Until(Func<bool> done, int frames = 3000)
        {
            for (int i = 0; i < frames && !done(); i++) Frames(1);
            return done();
        }

        /// <summary>Plays frames of its own until done holds; false if it never did.</summary>
        public bool Play(Action frame, Func<bool> done, int frames = 3000)
        {
            for (int i = 0; i < frames && !done(); i++) frame();
            return done();
        }

        /// <summary>Intro, then the title menu once the storage device is chosen.</summary>
        public void ToTitle()
        {
            Assert.True(Until(() => Shows("Play Game")));
            Frames(2);
        }

        /// <summary>
        /// The selected option of a flashing menu: the only one not drawn in the menu's colour.
        /// </summary>
        public string Selected(params string[] options)
        {
            List<ScreenItem> items = Screen.Where(item => options.Contains(item.Text)).ToList();
            return items.Where(item => items.Count(other => other.Color == item.Color) == 1)
                        .Select(item => item.Text).FirstOrDefault();
        }

        /// <summary>Steps a menu down to the option, then presses A.</summary>
        public void Choose(string option, params string[] options)
        {
            for (int i = 0; i < 200 && Selected(options) != option; i++) Frames(1, Buttons.DPadDown);
            Assert.Equal(option, Selected(options));
            Frames(1);
            Press(Buttons.A);
        }

        public static readonly string[] TitleMenu =
            { "Play Game", "High Scores", "How to Play", "Game Settings", "Unlock Full Game", "Return to Dashboard" };

        /// <summary>Title menu, buy-now screen in trial, Easy, then the level's text until play.</summary>
        public void StartPlaying()
        {
            ToTitle();
            Choose("Play Game", TitleMenu);
            if (!StandIn.Purchased)
            {
                Assert.True(ShowsTexture(@"Backgrounds\BuyNow"));
                Press(Buttons.A);
            }
            Assert.True(Until(() => Shows("Select Difficulty")));
            Press(Buttons.A);
            Assert.True(Until(() => Shows("Level 1")));
            Assert.True(Until(() => !Shows("Level 1")));
        }

        public ScreenItem Denis { get { return Textures(@"Sprites\Denis\Denis").Single(); } }

        /// <summary>Live black bombs falling below the alien's craft, lowest first.</summary>
        public List<ScreenItem> FallingBombs()
        {
            return Textures(@"Sprites\Bombs\blackbombs").Where(bomb => bomb.Position.Y > 150)
                                                         .OrderByDescending(bomb => bomb.Position.Y).ToList();
        }

        /// <summary>
        /// One frame steering Denis under the lowest falling black bomb (the bomb's right edge, 17
        /// pixels in, must land on Denis's 39 pixels).
        /// </summary>
        public void CatchNext()
        {
            List<ScreenItem> bombs = FallingBombs();
            float offset = bombs.Count == 0 ? 0 : bombs[0].Position.X - 2 - Denis.Position.X;
            if (offset > 6) Frames(1, Buttons.DPadRight);
            else if (offset < -6) Frames(1, Buttons.DPadLeft);
            else Frames(1);
        }

        /// <summary>
        /// Denis stands under the lowest black bomb as it is about to land, and no other bomb
        /// falls near enough to land on him as well.
        /// </summary>
        public bool UnderALoneBlackBomb()
        {
            List<ScreenItem> bombs = FallingBombs();
            if (bombs.Count == 0 || bombs[0].Position.Y < 420 || Math.Abs(bombs[0].Position.X - 2 - Denis.Position.X) > 6)
                return false;
            string[] kinds = { @"Sprites\Bombs\blackbombs", @"Sprites\Bombs\smokebombs", @"Sprites\Bombs\powerupbombs" };
            return Screen.Count(item => kinds.Contains(item.Texture) && item.Position.Y > bombs[0].Position.Y - 60
                                        && Math.Abs(item.Position.X - bombs[0].Position.X) < 45) == 1;
        }

        /// <summary>
        /// Walks Denis to the far left, away from every bomb; it gives up after 3000 frames, as
        /// when the level ended meanwhile and Denis stands still under its summary.
        /// </summary>
        public void StandAside()
        {
            for (int i = 0; i < 3000 && Denis.Position.X > 30; i++) Frames(1, Buttons.DPadLeft);
        }

        /// <summary>Catches a black bomb, then misses until the game is over.</summary>
        public void CatchOneThenLoseEveryLife()
        {
            Assert.True(Play(CatchNext, () => Caught == "1"));
            StandAside();
            Assert.True(Until(() => Shows("G A M E  O V E R"), 8000));
        }

        public int Lives { get { return Textures(@"Sprites\Denis\denis-head").Count; } }

        /// <summary>Holds a button until the screen shows what is wanted.</summary>
        public bool Hold(Buttons button, Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++) Frames(1, button);
            Frames(1);
            return done();
        }

        /// <summary>The score shown under the gamertag.</summary>
        public string Score { get { return After(Environment.UserName); } }

        /// <summary>The black bombs caught in this level, over the bomb icon's bar.</summary>
        public string Caught
        {
            get
            {
                IList<ScreenItem> screen = Screen;
                for (int i = 0; i + 1 < screen.Count; i++)
                    if (screen[i].Texture == @"Sprites\Bombs\scoreBomb") return screen[i + 1].Text;
                return null;
            }
        }
    }
}
