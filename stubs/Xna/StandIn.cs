// The stand-in's own surface (no XNA counterpart), see README.md: the screen record, the calls
// tests use to set pad One, read the motors, count the textures in use and mark the game
// purchased, and the reader that turns standard input into pad One's steps when the game runs
// as a program.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaStandIn
{
    /// <summary>
    /// One draw of a frame: a text (Texture null) or a texture (its asset name, or "generated").
    /// </summary>
    public class ScreenItem
    {
        public readonly string Text;
        public readonly string Texture;
        public readonly Vector2 Position;
        public readonly Color Color;

        internal ScreenItem(string text, string texture, Vector2 position, Color color)
        {
            Text = text;
            Texture = texture;
            Position = position;
            Color = color;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1:0},{2:0}) {3}",
                Texture == null ? "text \"" + Text.Replace("\r", "").Replace("\n", "\\n") + "\"" : "texture " + Texture,
                Position.X, Position.Y, Color);
        }
    }

    public static class StandIn
    {
        /// <summary>Marks the game purchased; only a test sets it.</summary>
        public static bool Purchased { get; set; }

        /// <summary>How often the marketplace was shown.</summary>
        public static int MarketplaceShows { get; internal set; }

        public static void SetPad(PlayerIndex player, GamePadState state)
        {
            GamePad.States[(int)player] = state;
        }

        /// <summary>The left and right motor speeds last set on the pad.</summary>
        public static float[] Vibration(PlayerIndex player)
        {
            return new float[] { GamePad.Motors[(int)player, 0], GamePad.Motors[(int)player, 1] };
        }

        /// <summary>What the screen shows: the draws of the last finished frame, in order.</summary>
        public static IList<ScreenItem> Screen(Game game)
        {
            return game.GraphicsDevice == null ? new List<ScreenItem>() : game.GraphicsDevice.Shown;
        }

        /// <summary>How many textures the game made itself and has not disposed.</summary>
        public static int GeneratedTexturesInUse { get { return Texture2D.GeneratedInUse; } }

        /// <summary>True once the game has ended (Exit, then its content unloaded).</summary>
        public static bool HasExited(Game game)
        {
            return game.HasExited;
        }

        internal static void ResetDevices()
        {
            for (int i = 0; i < 4; i++)
            {
                GamePad.States[i] = default(GamePadState);
                GamePad.Motors[i, 0] = GamePad.Motors[i, 1] = 0;
            }
            GamePad.States[0] = PadScript.Released;
            Guide.Reset();
        }
    }

    /// <summary>
    /// Standard input, a step a line: buttons joined by '+' and how many frames to hold them
    /// (default 1), each step followed by one released frame; "wait N" holds nothing for N frames;
    /// "look" prints the screen. With no line waiting the pad is released.
    /// </summary>
    internal class PadScript
    {
        internal static readonly GamePadState Released = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0);

        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly Game game;
        volatile bool ended;
        GamePadState current;
        int held;
        bool releaseNext;

        public PadScript(TextReader input, Game game)
        {
            this.game = game;
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) lines.Add(line);
                ended = true;
            });
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Sets pad One for the next frame; false once the input has ended and been played.
        /// </summary>
        public bool NextFrame()
        {
            while (held == 0 && !releaseNext)
            {
                bool done = ended;
                string line;
                if (!lines.TryTake(out line))
                {
                    if (done) return false;
                    StandIn.SetPad(PlayerIndex.One, Released);
                    return true;
                }
                Read(line);
            }
            if (held > 0)
            {
                held--;
                StandIn.SetPad(PlayerIndex.One, current);
            }
            else
            {
                releaseNext = false;
                StandIn.SetPad(PlayerIndex.One, Released);
            }
            return true;
        }

        void Read(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            if (words[0] == "look")
            {
                Console.WriteLine("--- screen ---");
                foreach (ScreenItem item in StandIn.Screen(game)) Console.WriteLine(item);
                return;
            }
            int frames = 1;
            if (words.Length > 1 && (!int.TryParse(words[1], out frames) || frames < 0))
            {
                Console.Error.WriteLine("not a number of frames: " + line);
                return;
            }
            if (words[0] == "wait")
            {
                current = Released;
                held = frames;
                return;
            }
            List<Buttons> buttons = new List<Buttons>();
            float leftTrigger = 0, rightTrigger = 0;
            foreach (string name in words[0].Split('+'))
            {
                switch (name)
                {
                    case "LT": leftTrigger = 1; break;
                    case "RT": rightTrigger = 1; break;
                    case "LB": buttons.Add(Buttons.LeftShoulder); break;
                    case "RB": buttons.Add(Buttons.RightShoulder); break;
                    case "Up": buttons.Add(Buttons.DPadUp); break;
                    case "Down": buttons.Add(Buttons.DPadDown); break;
                    case "Left": buttons.Add(Buttons.DPadLeft); break;
                    case "Right": buttons.Add(Buttons.DPadRight); break;
                    case "A": case "B": case "X": case "Y": case "Back": case "Start":
                        buttons.Add((Buttons)Enum.Parse(typeof(Buttons), name));
                        break;
                    default:
                        Console.Error.WriteLine("unknown button in: " + line);
                        return;
                }
            }
            current = new GamePadState(Vector2.Zero, Vector2.Zero, leftTrigger, rightTrigger, buttons.ToArray());
            held = frames;
            releaseNext = true;
        }
    }
}
