// Stand-in for XNA 3.1's game loop (Microsoft.Xna.Framework.Game and its components), see
// README.md. Run drives pad One from standard input and runs 60 frames a second; Tick runs one
// frame with no waiting, for tests.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public interface IGameComponent
    {
        void Initialize();
    }

    public class Game : IDisposable
    {
        readonly GameComponentCollection components;
        readonly ContentManager content = new ContentManager();
        /// <summary>
        /// Every frame gets the same 1/60 s however long it really took. XNA's fixed step also runs
        /// extra Updates to catch up when it falls behind, but this stub does not.
        /// </summary>
        readonly GameTime gameTime = new GameTime(TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60));
        GraphicsDevice graphicsDevice;
        bool started;
        bool exiting;
        bool finished;
        internal bool initialized;

        public Game()
        {
            components = new GameComponentCollection(this);
            XnaStandIn.StandIn.ResetDevices();
        }

        public ContentManager Content { get { return content; } }

        public GameComponentCollection Components { get { return components; } }

        public GraphicsDevice GraphicsDevice { get { return graphicsDevice; } }

        internal bool HasExited { get { return finished; } }

        /// <summary>
        /// Runs frames until Exit or the end of standard input, then unloads the content.
        /// </summary>
        public void Run()
        {
            XnaStandIn.PadScript script = new XnaStandIn.PadScript(Console.In, this);
            Stopwatch clock = Stopwatch.StartNew();
            for (long frame = 1; !exiting; frame++)
            {
                if (!script.NextFrame())
                {
                    Exit();
                    break;
                }
                Tick();
                TimeSpan wait = TimeSpan.FromTicks(frame * gameTime.ElapsedGameTime.Ticks) - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                    Thread.Sleep(wait);
            }
            Finish();
        }

        /// <summary>
        /// One frame, Update then Draw; the first call starts the game (device, Initialize,
        /// LoadContent).
        /// </summary>
        public void Tick()
        {
            if (finished) return;
            if (!started)
            {
                started = true;
                graphicsDevice = new GraphicsDevice(800, 600);
                Initialize();
            }
            graphicsDevice.BeginFrame();
            Update(gameTime);
            Draw(gameTime);
            graphicsDevice.EndFrame();
            if (exiting) Finish();
        }

        public void Exit()
        {
            exiting = true;
        }

        void Finish()
        {
            if (finished || !started) return;
            finished = true;
            UnloadContent();
            foreach (IGameComponent component in components)
                if (component is DrawableGameComponent) ((DrawableGameComponent)component).Unload();
        }

        /// <summary>
        /// Does nothing in this stub, whereas XNA's Game.Dispose releases its components and
        /// graphics.
        /// </summary>
        public void Dispose()
        {
        }

        protected virtual void Initialize()
        {
            // Components added while this runs (by another component's Initialize) are met by
            // the loop; components added later are initialised by the collection.
            for (int i = 0; i < components.Count; i++)
                components[i].Initialize();
            initialized = true;
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
            // Every component is updated each frame in the order it was added. XNA also checks
            // each component's Enabled flag and sorts by UpdateOrder, which this stub does not.
            foreach (IGameComponent component in new List<IGameComponent>(components))
                if (component is GameComponent) ((GameComponent)component).Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
            // Drawn in insertion order, where XNA sorts drawable components by DrawOrder.
            foreach (IGameComponent component in new List<IGameComponent>(components))
            {
                DrawableGameComponent drawable = component as DrawableGameComponent;
                if (drawable != null && drawable.Visible) drawable.Draw(gameTime);
            }
        }
    }

    public class GameComponentCollection : Collection<IGameComponent>
    {
        readonly Game game;

        internal GameComponentCollection(Game game) { this.game = game; }

        protected override void InsertItem(int index, IGameComponent item)
        {
            base.InsertItem(index, item);
            if (game.initialized) item.Initialize();
        }
    }

    public class GameComponent : IGameComponent
    {
        readonly Game game;

        public GameComponent(Game game) { this.game = game; }

        public Game Game { get { return game; } }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }

    public class DrawableGameComponent : GameComponent
    {
        bool loaded;
        bool visible = true;

        public DrawableGameComponent(Game game) : base(game) { }

        public GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }

        public bool Visible { get { return visible; } set { visible = value; } }

        public override void Initialize()
        {
            base.Initialize();
            if (!loaded)
            {
                loaded = true;
                LoadContent();
            }
        }

        internal void Unload()
        {
            if (loaded) UnloadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }

    /// <summary>
    /// The device itself is made by Game when it starts (800x600, XNA's default back buffer).
    /// </summary>
    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game) { }
    }
}
