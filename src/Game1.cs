/*
 * Runs the whole bomb-catching game inside one XNA Game subclass. The constructor registers the
 * helper components, and Initialize and LoadContent build the sprites, menus, sounds and scroller
 * text. Each Update call then routes control through a chain of flags (intro, leaderboards, pause,
 * settings, title, difficulty, level transition, gameplay), so only one screen's logic runs per
 * frame. During play, copies of a hanging next bomb are dropped from the moving alien and tested
 * against the player sprite and the screen edges; misses become chained explosions or smoke
 * clouds. Per-level counts and point values live in levelSummary.levelData, indexed by gameLevel,
 * which StartNextLevel, SetUpLevel and GotoMainMenu keep in step; level 0 is the title state and
 * 11 marks a won game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Diagnostics;

namespace BombsAway
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Enums
        /// <summary>
        /// Named power-up kinds. The reward of a caught dud is decided by its sprite frame in
        /// DropBomb and AddScore, not through this enum.
        /// </summary>
        public enum PowerUps
        {
            None,
            MagicDetonator,
            ExtraMan,
            BoostExtender
        }

        /// <summary>
        /// Facing of the player sprite. UpdateDenis uses it to zero the velocity when the input
        /// reverses, and to choose which way the speed boost is applied.
        /// </summary>
        public enum Direction
        {
            Left,
            Right
        }

        /// <summary>
        /// The numeric values matter. SetUpLevel computes difficultyFactor as value * 0.3 + 1,
        /// giving 1.0 for Easy, 1.3 for Medium and 1.6 for Hard. Reordering or inserting members
        /// therefore changes every bomb speed and drop delay.
        /// </summary>
        public enum DifficultyType
        {
            Easy,
            Medium,
            Hard
        }

        public enum GameType
        {
            OnePlayer,
            TwoPlayer,
            XboxLive
        }


        /// <summary>
        /// The event Args that are passed to our Event
        /// </summary>
        public delegate void IntroEventHandler(object sender);
        #endregion

        #region Fields
        #region Graphic & Content Manager
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        // Our standard XNA debug information console.
        DebugInfo debugInfo;
        /// <summary>
        /// Rumble component. ExplodeBombs starts it once per explosion, and the controllingPlayer
        /// setter tells it which pad to use.
        /// </summary>
        PadVibrator padVibrator;
        /// <summary>
        /// Holds score, lives, detonators and the black-bomb indicator. Gameplay reads and changes
        /// livesRemaining and detonatorCount here rather than keeping its own copies.
        /// </summary>
        ScoreKeeper scoreKeeper;
        MagicText magicText;
        /// <summary>
        /// Its Alive and TransitionComplete flags select between the two level-transition branches
        /// and the gameplay branch in Update.
        /// </summary>
        LevelTransitioner levelTransitioner;
        /// <summary>
        /// Owns levelData, the per-level record list. Index 0 is created in Initialize and survives
        /// GotoMainMenu; indexes 1 and up are added by StartGame and StartNextLevel as levels
        /// start.
        /// </summary>
        LevelSummary levelSummary;
        TextScroller howToPlayTextScroller;
        TextScroller creditsScroller;
        ProgressBar musicVolumePB;
        ProgressBar soundVolumePB;
        Intro introScreen;
        NagScreen nagScreen;
        /// <summary>
        /// Only X is used: 753, the right-hand limit past which UpdateBombs removes a drifting
        /// bomb.
        /// </summary>
        public Vector2 screenSafeArea;
        HighscoreComponent highscore;
        LeaderBoards leaderBoards;
        MessageBox messageBox;
        MagicDetonatorEffect magicDetonatorEffect;
        /// <summary>
        /// Points counted toward the next score-based extra life. SetUpLevel starts it at -1 for a
        /// new game, and AddScore resets it to 0 each time it reaches 10,000.
        /// </summary>
        public int scoreTracker;
        Texture2D stampTexture;
        Texture2D titleTexture;
        Texture2D pausedTexture;
        Texture2D player1Controls;
        Texture2D instructions;
        Texture2D difficultyMenuTexture;
        Texture2D settingsTexture;
        Texture2D leaderBoardTexture;
        Texture2D MagicDetonatorTexture;
        Texture2D BombScoreTexture;
        #endregion

        #region Scene
        Texture2D titleAirplaneTexture;
        private Random rand;
        /// <summary>
        /// Reset in StartGame, raised in AddScore, and sent to the high-score component together
        /// with the score when the game ends.
        /// </summary>
        int powerUpsCollected;
        int magicDetonatorsUsed;
        DateTime gameStarted;
        Background background;
        bool showSummary;

        WeatherMaker weather;

        Texture2D streetLampTexture;
        StreetLights streetLights;
        #endregion

        #region Input fields
        /// <summary>
        /// One slot per PlayerIndex, so (int)index addresses it directly. Update refreshes only the
        /// controlling player's slot at the end of each frame, while the title, settings and
        /// controls screens read all four slots to detect press edges.
        /// </summary>
        GamePadState[] playerOnePreviousGamePadState;
        #endregion

        #region Game Logic
        /// <summary>
        /// Settings tied to the chosen storage device. SetStorageDevice fills it, the settings
        /// screen changes its volumes in memory, and UnloadContent copies the high score into it
        /// and saves.
        /// </summary>
        private GameData gameData = new GameData();
        private bool cheatMode = false;
        /// <summary>
        /// 0 is the title state, 1 to gameLevels are playable levels, and 11 marks a won game. It
        /// indexes levelData, Music and levelTextMessage, so those must have a slot for every
        /// playable level.
        /// </summary>
        int gameLevel = 0;
        /// <summary>
        /// Number of playable levels. Music and levelTextMessage get gameLevels + 1 slots so they
        /// can be indexed by level number directly.
        /// </summary>
        int gameLevels = 10;
        private Song[] Music;
        private bool showControls;
        private bool showDifficulty;
        private bool showNagScreen;
        bool gameOver = false;
        private string[] levelTextMessage;
        /// <summary>
        /// Drop timer. Elapsed milliseconds accumulate here until they pass
        /// timeSinceLastBombDropDelay; that delay is then redrawn between the per-level Min and Max
        /// that SetUpLevel sets and scales.
        /// </summary>
        int timeSinceLastBombDrop;
        int timeSinceLastBombDropDelay;
        int timeSinceLastBombDropDelayMin;
        int timeSinceLastBombDropDelayMax;
        /// <summary>
        /// Live black bombs dropped (not caught) this level. DropBomb raises it, and
        /// RemoveBombFromPlayerStats lowers it for bombs lost off-screen or blown up. Dropping
        /// stops once it equals the level's blackBombsCount, and the level-end test in UpdateBombs
        /// waits for that equality.
        /// </summary>
        int currentBlackBombCount;
        int timeSinceLevelEnded = 0;
        int timeSinceLevelEndedDelay = 0;
        /// <summary>
        /// Chosen in the difficulty menu; SetUpLevel scales the bomb speeds and drop delays from
        /// its numeric value.
        /// </summary>
        DifficultyType difficultySetting = DifficultyType.Easy;
        float deltaFPSTime = 0.0f;
        #endregion

        #region Game State
        int screenWidth;
        int screenHeight;
        /// <summary>
        /// Screen flags. Update tests them in a fixed order, so when several are set at once, the
        /// earlier one in that chain decides which screen gets input.
        /// </summary>
        private bool showTitlePage;
        private bool showSettings;
        private bool gameInProgress = false;
        private bool gamePaused = false;
        FlashingMenus TitleMenu;
        FlashingMenus pausedMenu;
        FlashingMenus ControlsScreen;
        FlashingMenus DifficultyMenu;
        FlashingMenus SettingsMenu;
        #endregion

        #region Bombs
        /// <summary>
        /// Every dropped bomb. DropBomb reuses dead entries before appending, and StartNextLevel
        /// and GotoMainMenu replace the whole collection.
        /// </summary>
        private Bombs bombs;
        /// <summary>
        /// The bomb drawn hanging from the alien before release. DropBomb releases a copy of it and
        /// then makes a fresh copy of the blackBomb or smokeBomb template to hang next.
        /// </summary>
        private Bomb nextBomb;

        //Black Bomb Textures
        private BlackBomb blackBomb;
        Texture2D blackBombTexture;
        Texture2D detonatorTexture;

        //Smoke Bomb Textures
        private SmokeBomb smokeBomb;
        Texture2D dudBombTexture;
        /// <summary>
        /// One cloud per ignited smoke bomb, linked through cloud.bomb. IgniteSmokeBomb overwrites
        /// finished clouds, and StartNextLevel replaces the list.
        /// </summary>
        private List<SmokeBombCloud> SmokeBombClouds;
        Texture2D smokeCloudTexture;
        Texture2D smokeBombTexture;
        Texture2D smokeBombNoFuse;
        #endregion

        #region Explosions
        private List<Texture2D> explosionTexture;
        /// <summary>
        /// ExplodeBombs creates these one at a time; each stores the index, in the sorted bombs
        /// collection, of the bomb it destroys.
        /// </summary>
        private List<Explosion> explosions;
        /// <summary>
        /// Milliseconds since the last chained explosion. ActivateDetonator and PlayerDied set it
        /// equal to timeSinceLastExplosionDelay, so the first bomb blows up on the very next
        /// ExplodeBombs call.
        /// </summary>
        private int timeSinceLastExplosion;
        private int timeSinceLastExplosionDelay;
        /// <summary>
        /// True while a detonator or a missed black bomb is blowing up the bombs on screen.
        /// DropBomb releases nothing while it is set, and UpdateExplosions clears it when no
        /// explosion is left alive.
        /// </summary>
        private bool explodeBlackBombs;
        #endregion

        #region Characters
        //Custom Game Objects
        private Character alien;
        private GameObject denis;
        private Direction denisDirection = Direction.Left;
        private Direction lastDenisDirection = Direction.Left;
        private bool denisSpeedBoosting = false;
        private float denisSpeedBoost;
        /// <summary>
        /// Set by PlayerDied. Once the explosion chain ends, Update restarts the level or ends the
        /// game, and ActivateDetonator and StartNextLevel clear it.
        /// </summary>
        private bool denisDied = false;
        GameObject titleAirPlane;
        /// <summary>
        /// Added to the player's velocity on each frame the boost is held. Each speed power-up
        /// raises it by 0.2, and PlayerDied and the level-0 setup put it back to 2.0.
        /// </summary>
        public float denisSpeedBoostValue = 2.0f;
        #endregion

        // Font
        SpriteFont Titlefont;
        SpriteFont gameSettingsFont;
        SpriteFont howToPlayFont;
        GameType gameType = GameType.OnePlayer;

        // Music and sound
        Song titlePageMusic;
        Song levelOneMusic;
        AudioEngine audioEngine;
        WaveBank rainWaveBank;
        SoundBank rainSoundBank;
        WaveBank otherWaveBank;
        SoundBank otherSoundBank;
        SoundBank bombSoundBank;

        public SignedInGamer gamer;

        /// <summary>
        /// The setter copies the index into levelSummary, scoreKeeper and padVibrator, so those
        /// must exist before the first assignment. Writing _controllingPlayer directly skips that
        /// propagation.
        /// </summary>
        public PlayerIndex controllingPlayer
        {
            get { return _controllingPlayer; }
            set
            {
                _controllingPlayer = value;
                levelSummary.controllingPlayer = value;
                scoreKeeper.controllingPlayer = value;
                padVibrator.controllingPlayer = value;
            }
        }
        public PlayerIndex _controllingPlayer = PlayerIndex.One;
        #endregion

        /// <summary>
        /// These vectors are not points. SetUpLevel copies X into alien.range.min and Y into
        /// alien.range.max, so each holds the horizontal limits of the alien's patrol, e.g. 351 to
        /// 497 on level 1 and 55 to 780 from level 4 on.
        /// </summary>
        public Vector2 BuildingOne = new Vector2(351.0f, 497.0f);
        public Vector2 BuildingOneAndTwo = new Vector2(55.0f, 497.0f);
        public Vector2 BuildingTwoAndThree = new Vector2(351.0f, 780.0f);
        public Vector2 BuildingOneTwoAndThree = new Vector2(55.0f, 780.0f);
        public Vector2 BuldingThree = new Vector2(588.0f, 780.0f);

        // Synchronising the level transition
        int stampFrameChange = 0;
        int stampFrameChangeDelay = 600;
        int openingFrame = 1;
        Vector2 titleTextDrawPoint = new Vector2(0.5f, 0.7f);

        #region Construction, Initialization, Loading
        /// <summary>
        /// Registers every helper as a game component, so XNA updates and draws them without
        /// explicit calls. Update and Draw here only switch their alive flags and fields, and
        /// base.Update and base.Draw run them.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            Content.RootDirectory = "Content";

            // Create the components needed for Gamer Services
            // i.e. Signin, Full game Marketplace detection, etc.
            Components.Add(new GamerServicesComponent(this));
            // With simulation off, Guide.IsTrialMode reflects the real license state wherever
            // BuildTitleMenu, StartNextLevel and the menus test it.
            Guide.SimulateTrialMode = false;

            padVibrator = new PadVibrator(this);
            Components.Add(padVibrator);

            scoreKeeper = new ScoreKeeper(this);
            Components.Add(scoreKeeper);

            magicText = new MagicText(this);
            Components.Add(magicText);

            // Level Transition Screen graphics
            levelTransitioner = new LevelTransitioner(this);
            Components.Add(levelTransitioner);

            levelSummary = new LevelSummary(this);
            Components.Add(levelSummary);

            // How to play text component

            howToPlayTextScroller = new TextScroller(this);
            Components.Add(howToPlayTextScroller);

            // Credits text component

            creditsScroller = new TextScroller(this);
            Components.Add(creditsScroller);

            // Music Volume Component

            musicVolumePB = new ProgressBar(this);
            Components.Add(musicVolumePB);

            // Sound Volume Component

            soundVolumePB = new ProgressBar(this);
            Components.Add(soundVolumePB);

            // Intro screen

            introScreen = new Intro(this);
            // When the intro finishes, intro_Completed asks for a storage device if none is set
            // and opens the title menu.
            introScreen.IntroCompleted +=
                        new EventHandler(intro_Completed);
            Components.Add(introScreen);

            //The Debug Console
            debugInfo = new DebugInfo(this, @"Fonts\debug");
            Components.Add(debugInfo);
            debugInfo.ShowFPS = true;

            // Nag screen initialization
            nagScreen = new NagScreen(this);
            Components.Add(nagScreen);

            // High Score Component
            highscore = new HighscoreComponent(this,null,"BombsAway");
            Components.Add(highscore);

           

            // Leaderboard Component
            leaderBoards = new LeaderBoards(this);
            Components.Add(leaderBoards);

            messageBox = new MessageBox(this);
            Components.Add(messageBox);

            magicDetonatorEffect = new MagicDetonatorEffect(this);
            Components.Add(magicDetonatorEffect);

            // The console is created with FPS display on but starts hidden.
            debugInfo.alive = false;

      }

        /// <summary>
        /// Handles the intro's completion. The storage selector is asynchronous, so GotoMainMenu
        /// runs without waiting for it. If SetStorageDevice has not yet set the volume,
        /// GotoMainMenu skips the title track because MediaPlayer.Volume is still the 0 set in
        /// Initialize, and SetStorageDevice starts the track instead.
        /// </summary>
        private void intro_Completed(System.Object sender, System.EventArgs e)
        {
            //If the storage hasn't been set, ask for it before showing the title screen
            if (gameData.storageDevice == null)
            {
                // Guide calls throw while the Guide is already showing, so the selector is only
                // requested when it is closed.
                if (!Guide.IsVisible)
                    Guide.BeginShowStorageDeviceSelector(
                        SetStorageDevice, "setDevice");
            }
           


            GotoMainMenu();

        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Sized for the four PlayerIndex values.
            playerOnePreviousGamePadState = new GamePadState[4];
            // Right-hand limit for bombs in UpdateBombs; the left limit there is x = 0.
            screenSafeArea.X = 753;

            // Muted until SetStorageDevice applies the saved music volume.
            MediaPlayer.Volume = 0.0f;

            rand = new Random();

            ////////////Initialize Bomb, Denis/////////////
            bombs = new Bombs();
            blackBomb = new BlackBomb();
            smokeBomb = new SmokeBomb();

            //Load Black Bombs
            blackBombTexture = Content.Load<Texture2D>(@"Sprites\Bombs\blackbombs");
            // blackBomb and smokeBomb act as templates. DropBomb copies them with GetCopy, and
            // SetUpLevel writes each level's fall-speed range onto them before copies are made.
            blackBomb.sprite = blackBombTexture;

            //Load Dud Bombs
            dudBombTexture = Content.Load<Texture2D>(@"Sprites\Bombs\powerupbombs");

            //Load Smoke Bomb with Lit Fuse
            smokeBombTexture = Content.Load<Texture2D>(@"Sprites\Bombs\smokebombs");
            smokeBomb.sprite = smokeBombTexture;

            //Load Smoke Bomb with No Fuse
            smokeBombNoFuse = Content.Load<Texture2D>(@"Sprites\Bombs\smokebomb-nofuse");

            //Load Smoke Cloud textures
            smokeCloudTexture = Content.Load<Texture2D>(@"Sprites\Bombs\smoke");

            // Explosion logic
            timeSinceLastExplosion = 0;
            timeSinceLastExplosionDelay = 150;
            explodeBlackBombs = false;

            // Explosion Textures
            explosionTexture = new List<Texture2D>();
            // Loads explosion1 to explosion5; ExplodeBombs picks one of the five at random for
            // each black bomb.
            for (int i = 1; i < 6; i++)
            {
                explosionTexture.Add(Content.Load<Texture2D>(
                    @"Sprites\Bombs\explosion" + i.ToString()));
            }

            // nextBomb starts as the blackBomb template itself, not a copy, until DropBomb
            // replaces it with copies.
            nextBomb = blackBomb;
            nextBomb.Animate = false;
            nextBomb.alive = true;


            //Create Alien Object
            alien = new Character(Content.Load<Texture2D>(@"Sprites\Alien\alien"));
            alien.curve = Content.Load<Curve>(@"Sprites\Alien\alienPath");
            alien.origPosition = alien.position;
            // Sprite sheet of three 31 by 69 frames in one row, advanced every 200 ms.
            alien.frameSize = new Point(31, 69);
            alien.sheetSize = new Point(3, 1);
            alien.millisecondsPerFrame = 200;
            alien.alive = false;
            alien.autoIncrementVelocity = true;
            alien.velocityIncrement.X = 0.1f;

            //Create Denis Object
            denis = new GameObject(Content.Load<Texture2D>(@"Sprites\Denis\Denis"));
            denis.velocity = new Vector2(0, 0);
            denis.frameSize = new Point(39, 82);
            denis.sheetSize = new Point(5, 1);
            denis.millisecondsPerFrame = 200;
            denis.alive = false;
            // Stands the player on the ground: the sprite's scaled height plus a 40-pixel margin
            // is taken from the viewport height. origPosition keeps that spot.
            denis.position = new Vector2(10, this.GraphicsDevice.Viewport.Height - denis.sprite.Height * denis.scale - 40);
            denis.origPosition = denis.position;

            //Setup Weather
            weather = new WeatherMaker(this.GraphicsDevice);

            // Eight cloud sprites start off-screen to the left, each one sprite-width further out.
            // For 200-pixel clouds that gives x = -200, -400, up to -1600, so they enter one after
            // another.
            for (int i = 0; i < 8; i++)
            {
                weather.clouds.Add(
                            new GameObject(
                            Content.Load<Texture2D>(
                            @"Sprites\Clouds\cloud" + (i + 1).ToString()
                            )));
                weather.clouds[i].position = new Vector2(-(weather.clouds[i].sprite.Width * (i + 1)), 1);
            }



            // Create Titlescreen AirPlane
            titleAirPlane = new GameObject(Content.Load<Texture2D>(@"Sprites\Titleplane"));
            // Drifts right 0.6 pixels per Update. UpdateAirplane adds the vertical bob and wraps
            // it back to -Width once it leaves the screen.
            titleAirPlane.velocity = new Vector2(.6f, 0.0f);
            titleAirPlane.position = new Vector2(-titleAirPlane.sprite.Width, 100);
            titleAirPlane.alive = true;


            ////////////////////////////////////////////////

            //Set the Game Type
            gameType = GameType.OnePlayer;

            // Setup the Main Menu
            TitleMenu = new FlashingMenus();
            TitleMenu.selectedOption = 0;
            TitleMenu.nonSelectedColor = Color.White;
            TitleMenu.margin = new Point(0, 30);
            TitleMenu.loopOptions = true;
            TitleMenu.centerOptions = true;
            TitleMenu.font = Content.Load<SpriteFont>(@"Fonts\Title");
            // Options and drawPoint come from BuildTitleMenu, which UpdateTitleScreenMenu also
            // calls on every frame.
            BuildTitleMenu();

            // Setup the Paused Menu
            pausedMenu = new FlashingMenus();
            // Option order must match the indexes handled in UpdatePausedMenu: 0 resume, 1 how to
            // play, 2 settings, 3 exit to the title.
            pausedMenu.Options.Add("Resume Game");
            pausedMenu.Options.Add("How To Play");
            pausedMenu.Options.Add("Game Settings");
            pausedMenu.Options.Add("Exit Game");
            pausedMenu.selectedOption = 0;
            pausedMenu.nonSelectedColor = Color.White;
            pausedMenu.margin = new Point(0, 30);
            pausedMenu.loopOptions = true;
            pausedMenu.font = Content.Load<SpriteFont>(@"Fonts\Title");
            pausedMenu.centerOptions = true;
            pausedMenu.drawPoint = new Vector2(325, 250);

            // Setup the Controls Menu
            ControlsScreen = new FlashingMenus();
            // Tabs laid out side by side (margin 45, 0) with no wrap-around. DrawControlsScreen
            // switches the scrollers by selectedOption: 0 instructions, 1 controls picture, 2
            // credits.
            ControlsScreen.Options.Add("Instructions");
            ControlsScreen.Options.Add("Player Controls");
            ControlsScreen.Options.Add("Credits");
            ControlsScreen.selectedOption = 0;
            ControlsScreen.nonSelectedColor = Color.Yellow;
            ControlsScreen.margin = new Point(45, 0);
            ControlsScreen.loopOptions = false;
            ControlsScreen.font = Content.Load<SpriteFont>(@"Fonts\Title");
            ControlsScreen.drawPoint = new Vector2(200.5f, 155f);

            // Setup Difficulty Menu
            DifficultyMenu = new FlashingMenus();
            // Order must match UpdateDifficultyMenu, which maps 0, 1 and 2 to Easy, Medium and
            // Hard.
            DifficultyMenu.Options.Add("Easy");
            DifficultyMenu.Options.Add("Medium");
            DifficultyMenu.Options.Add("Hard");
            DifficultyMenu.selectedOption = 0;
            DifficultyMenu.nonSelectedColor = Color.White;
            DifficultyMenu.margin = new Point(0, 30);
            DifficultyMenu.loopOptions = true;
            DifficultyMenu.font = Content.Load<SpriteFont>(@"Fonts\Title");
            DifficultyMenu.centerOptions = true;
            DifficultyMenu.drawPoint = new Vector2(340, 320);

            // Settings Menu
            SettingsMenu = new FlashingMenus();
            // Option 0 drives musicVolumePB and option 1 soundVolumePB in UpdateSettingsMenu.
            SettingsMenu.Options.Add("Music Volume");
            SettingsMenu.Options.Add("Sound Volume");
            SettingsMenu.selectedOption = 0;
            SettingsMenu.nonSelectedColor = Color.White;
            SettingsMenu.margin = new Point(0, 30);
            SettingsMenu.loopOptions = false;
            SettingsMenu.font = Content.Load<SpriteFont>(@"Fonts\Heading2");
            SettingsMenu.centerOptions = false;
            SettingsMenu.drawPoint = new Vector2(240, 245);

            // The bars hold percentages from 0 to 100, while the saved settings hold fractions
            // from 0 to 1. Values are multiplied by 100 on the way in and by 0.01 on the way out.
            musicVolumePB.Position = new Vector2(385, 250);
            musicVolumePB.Width = 180;
            musicVolumePB.Height = 20;
            musicVolumePB.backColor = Color.DarkGray;
            musicVolumePB.borderColor = Color.Black;
            musicVolumePB.barColor = new Color(192, 0, 0);
            musicVolumePB.borderSize = 1;
            musicVolumePB.showValue = true;
            // Hidden until the settings screen opens; UpdateSettingsMenu shows both bars, and both
            // of its exit paths hide them.
            musicVolumePB.alive = false;

            soundVolumePB.Position = new Vector2(385, 280);
            soundVolumePB.Width = 180;
            soundVolumePB.Height = 20;
            soundVolumePB.backColor = Color.DarkGray;
            soundVolumePB.borderColor = Color.Black;
            soundVolumePB.barColor = new Color(192, 0, 0);
            soundVolumePB.borderSize = 1;
            soundVolumePB.showValue = true;
            soundVolumePB.alive = false;


            // Initialize first map record in the game Summary.
            levelSummary.levelData.Add(new LevelData());

            // base.Initialize initializes the registered components and then calls LoadContent.
            // The menus built above therefore already exist when LoadContent assigns their sound
            // banks.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Cached viewport size, used to centre the title, pause and settings textures.
            screenWidth = GraphicsDevice.Viewport.Width;
            screenHeight = GraphicsDevice.Viewport.Height;

            // Screens
            titleTexture = Content.Load<Texture2D>(@"Backgrounds\title");
            pausedTexture = Content.Load<Texture2D>(@"Backgrounds\paused");
            player1Controls = Content.Load<Texture2D>(@"Backgrounds\player1Controls");
            instructions = Content.Load<Texture2D>(@"Backgrounds\instructions");
            settingsTexture = Content.Load<Texture2D>(@"Backgrounds\settings");
            leaderBoardTexture = Content.Load<Texture2D>(@"Backgrounds\leaderboard");
            MagicDetonatorTexture = Content.Load<Texture2D>(@"Sprites\Bombs\detonator");
            BombScoreTexture = Content.Load<Texture2D>(@"Sprites\Bombs\scoreBomb");

            // The city block, its street lamps and their lights
            streetLampTexture = Content.Load<Texture2D>(@"Backgrounds\streetlamp");
            background = new Background(Content.Load<Texture2D>(@"Backgrounds\city"),
                streetLampTexture, Background.TimesofDay.Noon);
            streetLights = new StreetLights(Content.Load<Texture2D>(@"Backgrounds\lamplight"));
            weather.rainDropTexture = Content.Load<Texture2D>(@"Sprites\raindrop");

            // Fonts
            Titlefont = Content.Load<SpriteFont>(@"Fonts\Title");
            howToPlayFont = Content.Load<SpriteFont>(@"Fonts\howToPlay");

            // Music: the title track, then the level track for levels 1 to 10.
            titlePageMusic = Content.Load<Song>(@"Music\TitlePage");
            levelOneMusic = Content.Load<Song>(@"Music\Level");
            Music = new Song[gameLevels + 1];
            Music[0] = titlePageMusic;
            // Every level slot points to the same track. StartNextLevel stops and replays it at
            // each level change, so it restarts from the beginning.
            for (int i = 1; i < Music.Length; i++)
            {
                Music[i] = levelOneMusic;
            }

            // Sound effects
            audioEngine = new AudioEngine(@"Content\Audio\BombsAway.xgs");
            rainWaveBank = new WaveBank(audioEngine, @"Content\Audio\Rain.xwb");
            rainSoundBank = new SoundBank(audioEngine, @"Content\Audio\Rain.xsb");
            otherWaveBank = new WaveBank(audioEngine, @"Content\Audio\Other.xwb");
            otherSoundBank = new SoundBank(audioEngine, @"Content\Audio\Other.xsb");
            // The fuse has a bank of its own: a bomb plays it while the bank is not in use.
            bombSoundBank = new SoundBank(audioEngine, @"Content\Audio\Bomb.xsb");
            weather.weatherWaveBank = rainWaveBank;
            weather.weatherSoundBank = rainSoundBank;
            TitleMenu.soundBank = otherSoundBank;
            pausedMenu.soundBank = otherSoundBank;
            ControlsScreen.soundBank = otherSoundBank;
            DifficultyMenu.soundBank = otherSoundBank;
            SettingsMenu.soundBank = otherSoundBank;
            levelSummary.soundBank = otherSoundBank;

            // The text shown before each level.
            levelTextMessage = new string[gameLevels + 1];
            // Slot 0 is left unset; only levels 1 to 10 get a caption, which StartNextLevel passes
            // to the level transitioner.
            for (int i = 1; i < levelTextMessage.Length; i++)
            {
                levelTextMessage[i] = "Level " + i.ToString();
            }

            // Nothing is falling or burning before the first level.
            SmokeBombClouds = new List<SmokeBombCloud>();
            explosions = new List<Explosion>();

            // Both builders use textures loaded earlier (bomb, detonator and score-bomb textures),
            // so they must run after those loads.
            BuildHowToPlayText();
            BuildCreditsScroller();

            // Intro screens, then the storage device and the title menu.
            introScreen.ShowInto();
        }


        #region BuildTitleMenu()
        /// <summary>
        /// Logic specific to building our title menu, because it may change
        /// periodically.
        /// </summary>
        public void BuildTitleMenu()
        {
            // Rebuilt from scratch on each call, so the unlock entry can appear or disappear when
            // the trial state changes. Indexes used by UpdateTitleScreenMenu: 0 play, 1 high
            // scores, 2 how to play, 3 settings; 4 is unlock in trial and return to dashboard
            // otherwise; 5 exists only in trial.
            TitleMenu.Options.Clear();
            TitleMenu.Options.Add("Play Game");
            TitleMenu.Options.Add("High Scores");
            TitleMenu.Options.Add("How to Play");
            TitleMenu.Options.Add("Game Settings");
            if (Guide.IsTrialMode)
            {
                TitleMenu.Options.Add("Unlock Full Game");
                // With the extra option the menu starts 10 pixels higher, so the longer list stays
                // balanced on the title picture.
                TitleMenu.drawPoint = new Vector2(300, 265);
            }
            else
            {
                TitleMenu.drawPoint = new Vector2(300, 275);
            }

            TitleMenu.Options.Add("Return to Dashboard");
        }
        #endregion

        /// <summary>
        /// Create the credits text/info and associated graphics.
        /// I'm sure this could be read from a text file, but that also
        /// introduces more overhead than I feel like dealing with.
        /// </summary>
        public void BuildCreditsScroller()
        {
            // Logo is stored in the text graphics array, so there
            // is no need to specify a blank header at the top of the
            // array.
            GameObject textGraphic = new GameObject();

            // The text box is 400 pixels wide. The logo below is centred in it by adding half the
            // box width and subtracting half the logo's width to the box's X.
            creditsScroller.textBoxSize =
                new Vector2(400, 300);
            //text starting vertical position.
            creditsScroller.startPoint = 197;
            // text ending vertical position.
            creditsScroller.stopPoint = -2620;
            //do we show the scroll bar.
            creditsScroller.showScrollBar = false;
            //do we autoscroll the text.
            creditsScroller.autoScroll = true;
            creditsScroller.fadeOutAtEnd = true;
            creditsScroller.autoRestart = true;
            creditsScroller.headerFont =
                Content.Load<SpriteFont>(@"Fonts\creditsLarge");
            creditsScroller.regularFont =
                Content.Load<SpriteFont>(@"Fonts\creditsSmall");

            // The logo is a graphic rather than a text line, and it scrolls with the text from its
            // start position of y = 300.
            textGraphic.sprite = Content.Load<Texture2D>(@"Sprites\Logo\logo");
            textGraphic.position =
                new Vector2(creditsScroller.textBoxPosition.X +
                            creditsScroller.textBoxSize.X / 2 -
                            textGraphic.sprite.Width / 2, 300);
            textGraphic.origPosition = textGraphic.position;
            // ENABLE the picture.
            textGraphic.alive = true;
            creditsScroller.textGraphics.Add(textGraphic);

            /////////////// CREDITS TEXT /////////////////////
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            // The run of blank lines pushes the first written line down below the logo graphic at
            // the top of the scroll.
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", false, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Created by PELDERIX Studios  Springfield, ST  USA", false, Color.Yellow, true));
            creditsScroller.textMessage.Add(new TextLine("www.dalnetro.example", false, Color.Yellow, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            // Each section below follows one pattern: a heading line, a blank line, the entries,
            // then two blank lines before the next heading. New sections should keep that spacing.
            creditsScroller.textMessage.Add(new TextLine("Credits", true, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("Game Concept", true, Color.White, true, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Alex Morgan", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Chris Bennett", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("Game Programming", true, Color.White, true, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Alex Morgan", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("Character Design", true, Color.White, true, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("3D Universe", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Iggy (Green Alien)", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Denis (Little Boy)", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("Graphics/Artwork", true, Color.White, true, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Kestrel", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("City Block Scene", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Bramble", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Black Bombs", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Positech Games", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Bomb Explosions", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("SnapShooter", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Red Smoke Bomb", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Glyphic", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Red Detonator", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Microsoft", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Xbox 360 Controller Images", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("Sound Track", true, Color.White, true, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Digital Sound Media", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Kids Play Time - Title Track", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Children's TV 2 - Level Track", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("Sound Effects", true, Color.White, true, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Shriek Productions", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Live Bomb Fuse", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Thunder Clap 1", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Thunder Clap 2", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Magic Detonator Catch", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Radio Mall", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Magic Detonator Initialize", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("SFX Bible", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Black Bomb Explostion", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("BlastWaveFX", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Smoke Bomb Explosion", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Robin Hale", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Extra Speed Boost", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("Phase 1 Testers", true, Color.White, true, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Sam Porter", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Taylor Brooks", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Jordan Brooks", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Casey Warren", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("Phase 2 Testers", true, Color.White, true, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Morgan Ellis", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("The QGuy", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Stir Fry Games", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Tesserine", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("FrostFalcon", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Tworkstudio", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Mr Tobin", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Dadoo Games", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Orbit Tinker", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Basalt4410", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Pablo Marquez", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("SORAKOBO", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Henry Paxton", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Julien Marchand", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Lucid Vision Games", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Caveo", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Riddlersoft", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("Marigold", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("Special Thanks To", true, Color.White, true, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("XNA Creators Club Online", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("XNA Resources.com", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Ziggyware.com", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Dana Whitfield", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Various Articles", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Leo Franks", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("High Score Component", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("HarborLight", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Simple Particle Effects and Resource Pooling Article", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Owen Maddox", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Explosion Generator / Bomb Explosion", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Eric Dalton", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Learning XNA 3.0", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Bram Vos", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("XNA 3.0 Game Programming Recipes", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("Neil Ashby", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("&", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("Lou Carver", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("XNA Game Studio Creators Guide", false, Color.DarkGray, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            ///////////////////////////////////
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("All Content Used Under License", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("All Other Content © 2009,2010 PELDERIX Game Design Studios", false, Color.White, true));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            creditsScroller.textMessage.Add(new TextLine("\n", true, Color.White));

            creditsScroller.textMessage.Add(new TextLine("THE GAME HAS NOT BEEN RATED BY THE ESRB", false, Color.White, true));
        }

        public void BuildHowToPlayText()
        {
            // Running y offset for the icons. Each += steps to the next icon so that it sits
            // beside the text line it illustrates: 275 + 155 puts the score icon at 430, a further
            // 155 puts button B at 585, and so on. Changing the wording below means retuning these
            // steps.
            float verticalPosition = 275.0f;

            GameObject blackBomb = new BlackBomb();
            GameObject blackBomb2 = new BlackBomb();
            GameObject smokeBomb = new SmokeBomb();
            GameObject smokeBomb2 = new SmokeBomb();
            // The three dud icons are BlackBomb objects given the dud texture. Frames 1, 2 and 3
            // show the detonator, extra-man and speed-boost rewards in the same order the text
            // lists them, which is also the frame-to-reward mapping AddScore uses.
            GameObject dudBomb = new BlackBomb();
            GameObject dudBomb2 = new BlackBomb();
            GameObject dudBomb3 = new BlackBomb();
            GameObject MagicDetonator = new GameObject(MagicDetonatorTexture);
            GameObject BombScore = new GameObject(BombScoreTexture);
            GameObject buttonB = new GameObject(
                    Content.Load<Texture2D>(@"Buttons\xboxControllerButtonB"));
            GameObject buttonA = new GameObject(
                    Content.Load<Texture2D>(@"Buttons\xboxControllerButtonA"));


            verticalPosition += 155.0f;
            BombScore.position = new Vector2(155.0f, verticalPosition);
                BombScore.origPosition = BombScore.position;
                BombScore.alive = true;

            verticalPosition += 155.0f;

            buttonB.position = new Vector2(474.5f, verticalPosition);
                buttonB.origPosition = buttonB.position;
                buttonB.scale = 0.6f;
                buttonB.alive = true;


            verticalPosition += 128.0f;
            blackBomb.sprite = blackBombTexture;
                blackBomb.position = new Vector2(175.0f, verticalPosition);
                blackBomb.origPosition = blackBomb.position;
                blackBomb.alive = true;

            verticalPosition += 170;
            smokeBomb.sprite = smokeBombTexture;
                smokeBomb.position = new Vector2(177.5f, verticalPosition);
                smokeBomb.origPosition = smokeBomb.position;
                smokeBomb.scale = 0.5f;
                smokeBomb.alive = true;

            verticalPosition += 155.0f;
            blackBomb2.sprite = blackBombTexture;
                blackBomb2.position = new Vector2(175.0f, verticalPosition);
                blackBomb2.origPosition = blackBomb2.position;
                blackBomb2.Animate = false;
                blackBomb2.alive = true;
            verticalPosition += 55.0f;
            smokeBomb2.sprite = smokeBombTexture;
                smokeBomb2.position = new Vector2(177.5f, verticalPosition);
                smokeBomb2.origPosition = smokeBomb2.position;
                smokeBomb2.Animate = false;
                smokeBomb2.alive = true;

            verticalPosition += 263.0f;
            dudBomb.sprite = dudBombTexture;
                dudBomb.scale = 0.6f;
                dudBomb.position = new Vector2(230.0f, verticalPosition);
                dudBomb.origPosition = dudBomb.position;
                dudBomb.Animate = false;
                dudBomb.SetFrame(1);
                dudBomb.alive = true;
            verticalPosition += 48.0f;
            dudBomb2.sprite = dudBombTexture;
                dudBomb2.scale = 0.6f;
                dudBomb2.position = new Vector2(230.0f, verticalPosition);
                dudBomb2.origPosition = dudBomb2.position;
                dudBomb2.SetFrame(2);
                dudBomb2.Animate = false;
                dudBomb2.alive = true;
            verticalPosition += 49.0f;
            dudBomb3.sprite = dudBombTexture;
                dudBomb3.scale = 0.6f;
                dudBomb3.position = new Vector2(230.0f, verticalPosition);
                dudBomb3.origPosition = dudBomb3.position;
                dudBomb3.SetFrame(3);
                dudBomb3.Animate = false;
                dudBomb3.alive = true;

            verticalPosition += 180.0f;
            MagicDetonator.scale = 0.4f;
                MagicDetonator.position = new Vector2(173f, verticalPosition);
                MagicDetonator.origPosition = MagicDetonator.position;
                MagicDetonator.Animate = false;
                MagicDetonator.alive = true;

                verticalPosition += 125.0f;

            buttonA.position = new Vector2(479.0f,verticalPosition);
                buttonA.origPosition = buttonA.position;
                buttonA.scale = 0.6f;
                buttonA.alive = true;
            

            howToPlayTextScroller.textBoxSize = new Vector2(450, 300);
            howToPlayTextScroller.textBoxPosition = new Vector2(165, 200);
            //text starting vertical position.
            howToPlayTextScroller.startPoint = 197;
            // text ending vertical position.
            howToPlayTextScroller.stopPoint = -1800;
            //do we show the scroll bar.
            howToPlayTextScroller.showScrollBar = true;
            howToPlayTextScroller.headerFont =
                Content.Load<SpriteFont>(@"Fonts\Heading1");
            howToPlayTextScroller.regularFont =
                Content.Load<SpriteFont>(@"Fonts\howToPlay");

            howToPlayTextScroller.textGraphics.Add(BombScore);
            howToPlayTextScroller.textGraphics.Add(buttonB);
            howToPlayTextScroller.textGraphics.Add(blackBomb);
            howToPlayTextScroller.textGraphics.Add(smokeBomb);
            howToPlayTextScroller.textGraphics.Add(blackBomb2);
            howToPlayTextScroller.textGraphics.Add(smokeBomb2);
            howToPlayTextScroller.textGraphics.Add(MagicDetonator);
            howToPlayTextScroller.textGraphics.Add(buttonA);
            howToPlayTextScroller.textGraphics.Add(dudBomb);
            howToPlayTextScroller.textGraphics.Add(dudBomb2);
            howToPlayTextScroller.textGraphics.Add(dudBomb3);

            // TextMessage
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("Objective", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   You must move Denis into position to catch the bombs that", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   Iggy drops.  Iggy drops different types of bombs randomally,", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   so you will need to identify the bomb type before you decide", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   if you want to catch it.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   As you progress through each level, the number of live Black", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   Bombs you must catch increases:",false, Color.DarkGray));
            // The table mirrors StartNextLevel, which sets blackBombsCount to gameLevel * 10.
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                     Level                   Live Black Bombs", false, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        1                                10", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        2                                20", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        3                                30", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        4                                40", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        5                                50", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        6                                60", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        7                                70", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        8                                80", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        9                                90", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                       10                              100", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           This indicator located in the top left corner (next to", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           your score) shows how many bombs you have caught", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           thus far and the total you must catch before you can", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           advance to the next level.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("Controls", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   Use the Left Stick or D-Pad to move Denis left or right.  Once", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   Denis is in contact with a bomb he will automatically catch it.", false, Color.DarkGray));
            // The run of spaces in this line leaves room for the B button icon placed at x 474.5.
            // The A button line in the detonator section uses the same trick.
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   If you need a speedboost, hold down the     button while", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   moving for a short burst of speed.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("Bomb Types", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Black Bombs:", false, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           These bombs are live and you must catch them.  If you", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           miss one, all the bombs currently on the screen will", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           explode and you will loose a life.  If you know for", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           sure that you cannot catch a Black Bomb, use a Magic", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Detonator before the bomb hits the ground.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));

            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Smoke Bombs:", false, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           These bombs are live but catching them is optional.",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           If you choose not to catch a smoke bomb or miss while",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           tying, these bombs will ignite when they hit the", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           ground and they will begin dispersing smoke onto", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           the scene making it more difficult to see the Black", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Bombs.  Although they are optional, its usually best", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           to catch them if you can.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));

            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Dud Bombs:", false, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           These bombs are NOT live and are completely optional,", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           you DO NOT have to catch them.  They will not ignite", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           when they hit the ground.  Iggy will use these bombs", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           to try and lore you away from the live bombs that he", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           throws.  For this reason, duds are always worth", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           more points than the others.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Power Ups:", false, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Occasionally, Dud Bombs will contain a Power Up.  If",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           you catch these bombs you will receive the points for",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           catching  a dud bomb and the power up option.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Because power up bombs are also dud bombs, you do", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           not have to catch them.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Each power up bomb will contain an image indicating", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           which type of power up it is:", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        Extra Magic Detonator", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        Extra Man", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("                        Extra Speed Boost", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("Magic Detonator", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Magic Detonators are your best friend.  When used,", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           they force all the bombs currently falling to",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           immediately explode so you no longer have to catch",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           them.  This is extremely useful when you become",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           overwhelmed with the number of bombs on the screen",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           or when you know you won't reach a bomb in time to",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           catch it.  In most cases, your Magic Detonator will",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           also extinguish existing smoke bombs!",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           To use a Magic Detonator, press the      button", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           at any point during the game.",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           You will not receive points for the bombs that explode", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           and you will not receive any Power Ups that are", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           currently falling.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           At the end of each level you receive additional bonus", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           points for each remaining Magic Detonator you have.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           You have a limited number of Magic Detonators, so use", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           them wisely.  You can obtain additional Magic", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           Detonators by catching the appropriate Power Up dud", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("           bomb.",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("Scoring", true, Color.White));
            // These point values are text only. The real values are set in StartGame and
            // StartNextLevel (50, 75 and 200, plus 75 per remaining life and detonator), so both
            // places must change together.
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   Black Bombs are worth 50 points each",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   Smoke Bombs are worth 75 points each",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   Dud Bombs are worth 200 points each",false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   At the end of each level, you are also awarded an additional", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   75 bonus points for each remaining life and magic detonator.", false, Color.DarkGray));
            howToPlayTextScroller.textMessage.Add(new TextLine("\n", true, Color.White));
            // Matches extraManScore in AddScore.
            howToPlayTextScroller.textMessage.Add(
                        new TextLine("   An extra man is awarded every 10,000 points.", false, Color.White));
        }
        #endregion

        #region setStorageDevice
        /// <summary>
        /// Callback for the storage selector opened in intro_Completed or StartGame. It loads saved
        /// settings or falls back to defaults (music 0.20, sound 1.0). It then applies them to the
        /// media player, the audio category, both volume bars and the score keeper, and starts the
        /// title track.
        /// </summary>
        public void SetStorageDevice(IAsyncResult result)
        {
            // get the user selected storage device
            gameData.SetStorageDevice(Guide.EndShowStorageDeviceSelector(result));

            if (gameData.storageDevice != null)
            {
                // try to load the game
                if (!gameData.Load())
                {
                    // failed...create defaults
                    gameData.settings.GamerTag = string.Empty;
                    // A failed load writes the defaults straight back, so the next run finds a
                    // valid file.
                    gameData.settings.HiScore = 0;
                    gameData.settings.MusicVolume = .20f;
                    gameData.settings.SoundVolume = 1.0f;
                    gameData.Save();
                }
            }
            else
            {
                // Without a device the same defaults are used for this session.
                gameData.settings.GamerTag = string.Empty;
                gameData.settings.HiScore = 0;
                gameData.settings.MusicVolume = .20f;
                gameData.settings.SoundVolume = 1.0f;
                
                gameData.Save();
            }

            MediaPlayer.Volume = gameData.settings.MusicVolume;
            // Bars work in percent, so a stored 0.20 shows as 20.
            musicVolumePB.Value = gameData.settings.MusicVolume * 100.0f;
            
            audioEngine.GetCategory("Default").SetVolume(
                gameData.settings.SoundVolume);
            soundVolumePB.Value = gameData.settings.SoundVolume * 100.0f;
            scoreKeeper.highScore = gameData.settings.HiScore;
            scoreKeeper.highScoreGamer = gameData.settings.GamerTag;
            // Our Highscore component.
            highscore.deviceAsync_ = result;
            // The high-score component gets the same selector result and device, so its scores are
            // kept on the same storage.
            highscore.storage_ = gameData.storageDevice;

            // Not in game, so play the intro music.
            MediaPlayer.Play(Music[0]);
        }
        #endregion
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Only the high score and its gamer tag are copied here. The volumes were already
            // copied into gameData.settings when the settings screen was confirmed. Any exception
            // from Save is caught and ignored, so shutdown continues.
            if (gameData.storageDevice != null)
            {
                // store data in the save device container
                gameData.settings.GamerTag = scoreKeeper.highScoreGamer;
                gameData.settings.HiScore = scoreKeeper.highScore;
            try
                   {
                    gameData.Save();
                }
                catch (Exception)
                {
                }
            }
        }

        

        #region Update/Drawing
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // While the intro or the leaderboards are up, only the components update. The stored
            // pad state is not refreshed in that case, so the first press afterwards is judged
            // against the state saved before.
            if (introScreen.alive || leaderBoards.alive)
            {
                base.Update(gameTime);
            }
            else
            {
              
                // Opening the Guide pauses the game, but not on the title, pause, difficulty or
                // settings screens.
                if (Guide.IsVisible && !showTitlePage && !gamePaused && !showDifficulty && !showSettings)
                        PauseGame();

                // Update our gamer object if it's switched.
                if (gamer == null || gamer != Gamer.SignedInGamers[controllingPlayer])
                {
                    // Re-read every frame so a sign-in change on the controlling pad is picked up;
                    // gamer may become null.
                    gamer = Gamer.SignedInGamers[controllingPlayer];
                }

                //Grabbing instanct info for the debug console
                debugInfo.denisRecHeight = denis.rect.Height;
                debugInfo.densiRecWidth = denis.rect.Width;
                debugInfo.denisPosition = denis.position;
                debugInfo.alienVelocity = alien.velocity;
                debugInfo.alienMaxVelocity = alien.maxVelocity;
                debugInfo.transitionAlive = levelTransitioner.Alive;
                debugInfo.transitionComplete = levelTransitioner.TransitionComplete;
                // Guards the debug read, since levelData may have no record for gameLevel; after a
                // win, gameLevel is 11 and no record 11 is added.
                if (gameLevel <= (levelSummary.levelData.Count - 1))
                {
                    debugInfo.SmokeBombCount = levelSummary.levelData[gameLevel].smokeBombsCount;
                    debugInfo.SmokeBombCaught = levelSummary.levelData[gameLevel].smokeBombsCaught;
                }
                //Get the current game state for player one.  This will drive
                //everything.  During a multiplayer game this state would be fed
                //by the client.
                GamePadState playerOneGamePadState = GamePad.GetState(controllingPlayer);

                // Cached once per frame. StartNextLevel and the game-over path also set
                // showSummary, so later tests in the same frame see the new state.
                showSummary = levelSummary.alive;
                // Pause the game with Start, resume with Start or B
                if ((playerOneGamePadState.Buttons.Start == ButtonState.Pressed && playerOnePreviousGamePadState[(int)controllingPlayer].Buttons.Start == ButtonState.Released)
                    || (gamePaused && playerOneGamePadState.Buttons.B == ButtonState.Pressed && playerOnePreviousGamePadState[(int)controllingPlayer].Buttons.B == ButtonState.Released))
                {
                    // Start toggles pause on its press edge, and B only resumes. Toggling is
                    // ignored outside a game and while the controls, summary, difficulty or
                    // settings screen is showing.
                    if ((gameInProgress) && 
                        (!showControls) && (!showSummary) && (!showDifficulty)
                        & (!showSettings))
                    {
                        gamePaused = !gamePaused;
                        if (gamePaused)
                        {
                            
                            PauseGame();
                        }
                        else
                        {
                            UnpauseGame();
                        }
                    }
                }

                // the Controls screen was selected.
                if (showControls)
                    UpdateControlsScreen(gameTime);
                else if (showSettings)
                { UpdateSettingsMenu(gameTime);
                // Settings can be opened from the title or from the pause menu; the weather only
                // moves in the first case.
                if (!gamePaused) {
                weather.Update(gameTime);
                }
            }
                // The game is currently paused.
                else if (gamePaused)
                {
                    // The pause menu only gets input when neither the controls nor the settings
                    // screen is open. The how-to-play and settings screens opened from pause
                    // therefore take input ahead of it, and drawing layers them over it.
                    UpdatePausedMenu(gameTime, playerOnePreviousGamePadState[(int)controllingPlayer],playerOneGamePadState);
                }
                else
                {
                    // Everything past this point runs only when no overlay screen is open.
                    background.Update(gameTime);
                    // If we're currently in the Title screen...
                    if (showTitlePage)
                    {
                        UpdateTitleScreenMenu(gameTime,playerOnePreviousGamePadState[(int)controllingPlayer], playerOneGamePadState);
                        UpdateAirplane();
                        // Presence reflects menu activity while on the title screen.
                        if (gamer != null && gamer.Presence.PresenceMode != GamerPresenceMode.FightingTheForces)
                        {
                            gamer.Presence.PresenceMode = GamerPresenceMode.FightingTheForces;
                        }
                        weather.Update(gameTime);
                        UpdateBackgroundLighting(gameTime);
                    }
                    // if the leader board screen is/was just shown.  Don't allow the update to
                    // be called just so the drawing engine can display it.
                    else if (leaderBoards.alive)
                    {
                        // Intentionally blank.
                    }
                    // The user just selected to play, so we need to wait until they
                    // press the A button.
                    else if (showDifficulty)
                    {
                        UpdateDifficultyMenu(gameTime, playerOnePreviousGamePadState[(int)controllingPlayer], playerOneGamePadState);
                        weather.Update(gameTime);
                    }
                    // Okay, Level Transition logic...do nothing until the two text message
                    // block and level info are done being displayed.
                    // Then move into the next level.
                    else if (!(levelTransitioner.TransitionComplete) &&
                              levelSummary.alive)
                    {
                        // Phase 1, while the level summary shows: the transitioner is stopped,
                        // reset and told to show its text. Because Alive is cleared here, this
                        // happens once per summary.
                        if (levelTransitioner.Alive)
                        {
                            levelTransitioner.Alive = false;
                            levelTransitioner.Reset();
                            levelTransitioner.ShowFadingText();
                            Console.WriteLine("Phase 1 Hit!");
                        }
                    }
                    else if (!(levelTransitioner.TransitionComplete) && !(levelSummary.alive))
                    {
                        // Phase 2, after the summary closes: Rewind, mark the transitioner alive
                        // and call SetUpLevel, which applies the level's speeds, weather and alien
                        // range. Phase 1 and GotoMainMenu leave Alive false, so this runs once per
                        // level start.
                        if (!levelTransitioner.Alive)
                        {
                            levelTransitioner.Rewind();
                           levelTransitioner.Alive = true;
                            SetUpLevel();
                            Console.WriteLine("Phase 2 Hit!!");
                        }
                        else
                            Console.WriteLine("\n\r  Phase 2  NEVER HIT   \n\r");
                        weather.Update(gameTime);
                        UpdateBackgroundLighting(gameTime);
                    }
                    // The transition screen is done, so move into the gameplay.  
                    else if (levelTransitioner.TransitionComplete && !showSummary)
                    {
                        // If it's night time, we need to see some lights.
                        if ((background.time == Background.TimesofDay.Night)
                            && (background.TimeForLighting()))
                        {
                            // At night the lights are switched on once and the frame ends there.
                            // While they fade (inTransition), gameplay waits and only the lights
                            // and weather update.
                            if (!streetLights.showLights)
                            {
                                streetLights.TurnOn();
                                return;
                            }
                        }
                        else
                        {
                            streetLights.showLights = false;
                        }
                        if (streetLights.inTransition)
                        {
                            UpdateBackgroundLighting(gameTime);
                            weather.Update(gameTime);
                            return;
                        }
                        else // gameplay logic
                        {

                            // Level 10 is done and the game is over!  Show the bombs dropping.
                            if (gameLevel == 0 || gameLevel == 11 )
                            {
                                // Level 0 here means game over and 11 a win. On the first frame
                                // with gameOver set, the summary opens with the ending text and
                                // gameOver is cleared. On later frames, once the summary has
                                // closed, the trial nag screen is shown once, or the game returns
                                // to the title.
                                if (gameOver)
                                {
                                    if (gameLevel == 0)
                                        levelSummary.gameOverText = "G A M E  O V E R";
                                    else
                                        levelSummary.gameOverText = "YOU WON !";
                                    showSummary = true;
                                    levelSummary.gameOver = true;
                                    levelSummary.ShowSummary(0);
                                    gameOver = false;
                                    if (Guide.IsTrialMode)
                                    {
                                        showNagScreen = true;
                                    }
                                }
                                else
                                {
                                    if (Guide.IsTrialMode && showNagScreen)
                                    {
                                        nagScreen.DialogResult = NagScreen.Buttons.Nothing;
                                        nagScreen.showPlayOption = false;
                                        nagScreen.alive = true;
                                        nagScreen.Visible = true;
                                        showNagScreen = false;
                                    }
                                    else
                                        GotoMainMenu();
                                }
                                return;
                            }
                            else
                            {
                                // Presence shows the level being played.
                                if (gamer != null && gamer.Presence.PresenceMode != GamerPresenceMode.Aggravated)
                                {
                                    gamer.Presence.PresenceMode = GamerPresenceMode.Aggravated; //activity level
                                }
                                if (gamer != null && gamer.Presence.PresenceValue != gameLevel) //what level they are on
                                {
                                    gamer.Presence.PresenceValue = gameLevel;
                                }
                                // Foreground stuff
                                weather.Update(gameTime);
                                UpdateBackgroundLighting(gameTime);
                                
                                // After a death, this waits until the explosion chain has ended
                                // (UpdateExplosions clears explodeBlackBombs). It then restarts
                                // the level, keeping the bombs already caught, or ends the game
                                // once livesRemaining is below 0. With the starting 3 lives, the
                                // fourth death takes it from 0 to -1 and ends the game.
                                if (explodeBlackBombs == false && denisDied == true)
                                {
                                    if (scoreKeeper.livesRemaining > -1)
                                    {
                                        StartNextLevel(gameLevel, false,false);
                                    }
                                    else
                                    {
                                        levelSummary.gameOverText = "G A M E  O V E R";
                                        // StartNextLevel(0, ...) takes its game-over path:
                                        // summary, high-score submission and gameOver set for the
                                        // branch above.
                                        StartNextLevel(0, true, true);
                                        return;
                                    }
                                }

                                // A disconnected pad pauses the game.
                                if (!playerOneGamePadState.IsConnected)
                                {
                                    PauseGame();
                                    return;
                                }
                                // Controlling Denis
                                if (playerOneGamePadState.Buttons.B == ButtonState.Pressed)
                                {
                                    // B is read as held, not as a press edge, so the boost lasts
                                    // as long as the button is down.
                                    denisSpeedBoosting = true;
                                }
                                else
                                {
                                    denisSpeedBoosting = false;
                                   
                                }
                                //Activate our super secret ninja move.
                                if (playerOneGamePadState.Buttons.A == ButtonState.Pressed && 
                                    playerOnePreviousGamePadState[(int)controllingPlayer].Buttons.A == ButtonState.Released
                                        && scoreKeeper.detonatorCount > 0 && !denisDied)
                                {
                                    ActivateDetonator();
                                }

                                // The detonator fires on the A press edge, or when the right
                                // trigger goes from under 0.02 to over 0.06 between frames, so
                                // holding either one fires once. Both need a detonator left and
                                // are ignored during a death.
                                if (playerOneGamePadState.Triggers.Right > .06f &&
                                    playerOnePreviousGamePadState[(int)controllingPlayer].Triggers.Right < .02f
                                        && scoreKeeper.detonatorCount > 0 && !denisDied)
                                {
                                    ActivateDetonator();
                                }
                                // The order matters. The alien moves first so UpdateBombs places
                                // the hanging bomb against its new position, and the player moves
                                // before the bombs are tested against him.
                                UpdateAliens(gameTime);
                                UpdateDenis(gameTime,playerOneGamePadState);
                                UpdateBombs(gameTime);
                                if (explodeBlackBombs)
                                {
                                    UpdateExplosions(gameTime); 
                                }
                                UpdateSmokeClouds(gameTime);

                                // The cheat keys need both triggers fully down and cheatMode on.
                                // The shoulder press edges then skip forward or back one level,
                                // clearing the bombs first.
                                if (playerOneGamePadState.Triggers.Left.Equals(1) &&
                                    playerOneGamePadState.Triggers.Right.Equals(1))
                                {
                                    if (cheatMode)
                                    {
                                        if (playerOneGamePadState.Buttons.RightShoulder == ButtonState.Pressed && 
                                            playerOnePreviousGamePadState[(int)controllingPlayer].Buttons.RightShoulder ==
                                            ButtonState.Released)
                                        { 
                                            //Move to next level and remove all bombs
                                            if (gameLevel < gameLevels)
                                            {
                                                ReclaimBombs();
                                                StartNextLevel(++gameLevel, true,false);
                                            }
                                        }
                                        if (playerOneGamePadState.Buttons.LeftShoulder == ButtonState.Pressed &&
                                            playerOnePreviousGamePadState[(int)controllingPlayer].Buttons.LeftShoulder == ButtonState.Released)
                                        {
                                            //remove all bombs and move to beginning of previous level
                                            if (gameLevel > 1)
                                            {
                                                ReclaimBombs();
                                                StartNextLevel(--gameLevel, true,false);
                                            }
                                        }
                                    }
                                }
                            }
                        }//end else - gameplay.
                    }//end else - game play.
                }//end else - not paused.

                // Re-Initialize last known pad state
                playerOnePreviousGamePadState[(int)controllingPlayer] = GamePad.GetState(controllingPlayer);
                // Advances the audio engine once per frame; cue playback and category volume
                // changes depend on it.
                audioEngine.Update();
                base.Update(gameTime);
            }
        }

        #region Magic Detonator
        //Super secret ninja move!
        private void ActivateDetonator()
        {
            // Triggers the same explosion chain as a death, without the death. denisDied is
            // cleared, the timer is primed so the first bomb blows up on the next ExplodeBombs
            // call, bombs are sorted lowest first and all smoke is stopped. In cheat mode the
            // detonator count is not reduced.
            if (!cheatMode)
                scoreKeeper.detonatorCount--;
            magicDetonatorsUsed++;
            explodeBlackBombs = true;
            denisDied = false;
            nextBomb.alive = false;
            magicDetonatorEffect.Alive = true;
            otherSoundBank.PlayCue("magicdetonator2");
            timeSinceLastExplosion = timeSinceLastExplosionDelay;
            SortBombExplosionOrder();
            StopAllSmokeBombs();
        }
        #endregion

        #region Updating 
        // Explosions...all of 'em.
        private void UpdateExplosions(GameTime gameTime)
        {
            // Runs each frame while explodeBlackBombs is set. ExplodeBombs may add one new
            // explosion, and then every live explosion kills the bomb it was made for and
            // animates. Once no explosion is alive, the flag is cleared, which ends the chain and
            // lets Update handle a pending death.
            bool aliveExplosion = false;
            ExplodeBombs(gameTime);

            foreach (Explosion explode in explosions)
            {
                // if it's alive, handle states
                if (explode.alive)
                {
                    aliveExplosion = true;

                    //This is specific to the detonator, because it doesn't actually
                    //explode, but so does the bomb that it killed.  Kill it!
                    if (bombs[explode.bombIndex].alive)
                        bombs[explode.bombIndex].alive = false;

                    explode.Update(gameTime);
                }
            }
            explodeBlackBombs = aliveExplosion;
        }
        private void UpdateBombs(GameTime gameTime)
        {
            // Level over
            if ((currentBlackBombCount == levelSummary.levelData[gameLevel].blackBombsCount) && !denisDied)
            {

                // All the live black bombs for the level have been dropped. The level ends once no
                // bomb is alive and no smoke cloud is still in progress. If only smoke and dud
                // bombs remain, the smoke is stopped so that end can be reached.
                if (AllBombsDead() && smokeCloudsDone())
                {
                    StartNextLevel(++gameLevel, true, true);
                    return;
                }
                if (AllMandatoryBombsDead())
                {
                    StopAllSmokeBombs();
                }
            }

            // During a death the explosion chain runs without new drops or bomb movement. A
            // detonator chain still lets the existing bombs fall, and DropBomb itself refuses to
            // release while exploding.
            if (explodeBlackBombs)
            {
                if (denisDied)
                    return;
            }

            UpdateNextBomb(gameTime);

            // Subtracting the delay rather than zeroing keeps the remainder, so time left over in
            // a long frame counts toward the next drop.
            timeSinceLastBombDrop += gameTime.ElapsedGameTime.Milliseconds;

            if (currentBlackBombCount < levelSummary.levelData[gameLevel].blackBombsCount)
            {
                if (timeSinceLastBombDrop > timeSinceLastBombDropDelay)
                {
                    timeSinceLastBombDrop -= timeSinceLastBombDropDelay;
                    // Random.Next excludes its upper bound, so on level 1 Easy the next gap is 400
                    // to 799 ms.
                    timeSinceLastBombDropDelay = rand.Next(timeSinceLastBombDropDelayMin, timeSinceLastBombDropDelayMax);
                    DropBomb();
                }
                
            }

            // Check for Dropped bombs that are within 
            // back inbounds and catch boundaries
            // Check for bombs going off screen and die if they are.
            // Also check for collision between the bombs and denis
            int index = -1;
            bool noClouds = true;
            foreach (Bomb bomb in bombs)
            {
                
                if (bomb.alive)
                {
                    if (!bomb.sound.IsInUse)
                    {
                        if (!bomb.isDud)
                            bomb.sound.PlayCue("bombfuse");
                    }
                        index = bombs.IndexOf(bomb);
                        noClouds = true;

                        // Catch test: the bomb's scaled bottom has reached the player's top, and
                        // its right edge lies between the player's left edge and left edge plus
                        // frame width. With the player at x 300 and 39-pixel frames, bombs whose
                        // right edge is from 300 to 339 are caught.
                        if (bomb.position.Y + (bomb.frameSize.Y * bomb.scale) >= denis.position.Y)
                        {
                            if (bomb.position.X + (bomb.frameSize.X * bomb.scale) >= denis.position.X &&
                                bomb.position.X + (bomb.frameSize.X * bomb.scale) <= (denis.position.X + denis.frameSize.X))
                            {
                                // BlackBomb
                                if (bomb.GetType().Name == "BlackBomb" || 
                                    (bomb.GetType().Name == "SmokeBomb" && GetCloud((SmokeBomb)bomb) == null))
                                {
                                    //Caught the bomb...no need to animate, right?
                                    bomb.alive = false;
                                    // Only black bombs, live or dud, and smoke bombs without a
                                    // cloud, i.e. not yet ignited on the ground, reach this point.
                                    // The caught bomb dies at once and is scored.
                                    otherSoundBank.PlayCue("bombcatch");
                                    AddScore(bomb);

                                    //Well, if we caught all the black bombs, we're done!
                                    if (levelSummary.levelData[gameLevel].blackBombsCaught 
                                        == levelSummary.levelData[gameLevel].blackBombsCount)
                                    {
                                        // Catching the last required black bomb ends the level at
                                        // once if nothing else is alive. Otherwise the level-end
                                        // test at the top of a later call finishes it.
                                        if (AllBombsDead())
                                        {
                                            StopAllSmokeBombs();
                                            gameLevel++;
                                            StartNextLevel(gameLevel, true, true);
                                        }
                                    }
                                }

                            }
                        }
                        // screen edges...bombs are touching the side of the screen.
                        if (bomb.position.X <= 0 || bomb.position.X + (bomb.frameSize.X * bomb.scale) >= screenSafeArea.X)
                        {
                            // Edge removal: a bomb dies once its left edge reaches 0, or on the
                            // right once its left edge passes screenSafeArea.X (753).
                            // RemoveBombFromPlayerStats then undoes its drop count, so a lost live
                            // black bomb is replaced by a later drop.
                            if (bomb.position.X <= bomb.frameSize.X * bomb.scale ||
                                bomb.position.X + (bomb.frameSize.X * bomb.scale) > (screenSafeArea.X + ((bomb.frameSize.X) * bomb.scale)))
                            {
                                bomb.alive = false;
                                RemoveBombFromPlayerStats(bomb);
                            }
                        }

                        // Black bombs hitting the bottom of the screen signify the player
                        // missed.
                        if (bomb.position.Y >= this.GraphicsDevice.Viewport.Height - (bomb.sprite.Height + 10))
                        {
                            // Hide the bomb and turn off it's velocity
                            if (bomb.alive)
                            {
                                // A bomb has landed: its top is within its full sprite height plus
                                // 10 pixels of the viewport bottom. It stops moving whatever its
                                // type.
                                bomb.velocity = new Vector2(0, 0);

                                if (bomb.GetType().Name == "BlackBomb")
                                {
                                    // A dud black bomb just fades out. A live one is a miss and
                                    // kills the player, and the return skips the remaining bombs
                                    // for this frame.
                                    if (bomb.isDud)
                                    {
                                        bomb.autoFade = true;
                                    }
                                    else
                                    {
                                        // Player died.
                                        PlayerDied();
                                        return;
                                    }
                                }
                                else
                                {
                                    // A live smoke bomb that lands ignites. The cloud list is
                                    // checked so a bomb already sitting on the ground does not get
                                    // a second cloud. Dud smoke bombs only stop.
                                    if (bomb.GetType().Name == "SmokeBomb" && bomb.isDud == false)
                                    {
                                        // Lightly used tag to tell if we don't already have a cloud for this yet.
                                        bool createNew = true;
                                        //This would be for the unexploded bombs hanging around
                                        foreach (SmokeBombCloud cloud in SmokeBombClouds)
                                        {
                                            if (bomb == cloud.bomb)
                                            {
                                                createNew = false;
                                            }
                                        }
                                        // A grounded bomb stays alive with a cloud linked to it;
                                        // UpdateSmokeClouds kills it once the cloud stops
                                        // emitting.
                                        if (createNew)
                                        {
                                            IgniteSmokeBomb((SmokeBomb)bomb);
                                            
                                        }       
                                    }
                                }
                            }
                        }
                        bomb.Update(gameTime);
                }
            }
        }

        //When we start the next level, let's clone the Bomb Parameters from the 
        //one we were just playing, but we need to update the Bomb information
        //like counters, etc.

        private void StartNextLevel(int Level, bool ResetCount, bool ShowPreviousSummary)
        {

            // Level is the level to start; 0 means game over and 11 means the last level was won.
            // With ShowPreviousSummary, the finished level (Level - 1) is summarized and the
            // bonuses for lives and detonators are added; the game-over and win cases stop there.
            // ResetCount starts the black-bomb quota from zero, while false (after a death) keeps
            // the bombs already caught.
            if (ShowPreviousSummary) 
            {
                // Create a level summary...need to figure out how to wait 2-3 seconds
                // before moving into the next level, still running the animations.
                showSummary = true;
                // Game over (Level 0) adds the level the player was on.
                levelSummary.AddToGameSummary(Level == 0 ? gameLevel : Level - 1);
                
                
               // Score for the Remaining Lives
                for (int i = 0; i < scoreKeeper.livesRemaining; i++)
                {
                    // Bonus points per remaining life come from the finished level's record. On a
                    // game over after a death, livesRemaining is -1, so this loop does not run and
                    // record Level - 1 is not read.
                    scoreKeeper.Add(levelSummary.levelData[Level - 1].remainingLivesPoints);
                    scoreKeeper.ForceStop();
                }
                
               // Trial games end after level 3: a request for level 4 becomes a game over.
               if (Guide.IsTrialMode == true && Level == 4)
                {
                    Level = 0;
                }

                // Score for Remaining Magic Detonators
                if (Level == 0 || Level == 11)
                {
                    // Game over or win. Level 0 resets gameLevel so Update's level-0 branch shows
                    // the game-over text; on a win gameLevel stays 11. The summary shows the last
                    // record.
                    if (Level == 0)
                        gameLevel = 0;
                    gameOver = true;
                    levelSummary.gameOver = true;
                    levelSummary.ShowSummary(levelSummary.levelData.Count - 1);
                    if (Level == 11)
                        levelSummary.gameOverText = "YOU WON !";

                    // Add high Score if valid
                    if (gamer != null && gamer.Privileges.AllowOnlineSessions && !Guide.IsTrialMode && cheatMode == false)
                    {
                        // The score is only submitted for a signed-in profile with online
                        // privileges, outside trial mode and without cheats.
                        highscore.SetNewScore(controllingPlayer,scoreKeeper.score, levelSummary.difficlutyString, powerUpsCollected,
                            magicDetonatorsUsed, "Level Message", levelSummary.levelData.Count - 1);
                    }
                    return; 
                }
                // Remaining lives and detonators are stored in the finished level's record before
                // the detonator bonus is added.
                levelSummary.levelData[Level - 1].remainingLives = scoreKeeper.livesRemaining;
                levelSummary.levelData[Level - 1].remainingDetonators = scoreKeeper.detonatorCount;
                
                for (int i = 0; i < scoreKeeper.detonatorCount; i++)
                {
                    scoreKeeper.Add(levelSummary.levelData[Level - 1].remainingDetonatorPoints);
                    scoreKeeper.ForceStop();
                }

                // Force the text to be displayed
                levelTransitioner.Rewind();
                levelSummary.ShowSummary(Level - 1);
                if (Level == 11)
                {
                    gameOver = true;
                    return;
                }

            }

            gameLevel = Level;

            // A record for a new level is created with the standard point values, the same ones
            // StartGame uses and the how-to-play text quotes.
            if (levelSummary.levelData.Count - 1 < gameLevel)
            {
                levelSummary.levelData.Add(new LevelData());
                levelSummary.levelData[gameLevel].blackBombsPoints = 50;
                levelSummary.levelData[gameLevel].smokeBombsPoints = 75;
                levelSummary.levelData[gameLevel].dudsBombsPoints = 200;
                levelSummary.levelData[gameLevel].remainingLivesPoints = 75;
                levelSummary.levelData[gameLevel].remainingDetonatorPoints = 75;
            }


            denisDied = false;
            // levelTextMessage has captions only for 1 to 10, so gameLevel must be a playable
            // level when this is reached.
            levelTransitioner.LevelText = levelTextMessage[gameLevel];
            levelTransitioner.ShowFadingText();
            showTitlePage = false;
            gameInProgress = true;
            alien.alive = true;
            denis.alive = true;
            nextBomb.alive= false;
            explodeBlackBombs = false;
            // Explosions, clouds and bombs are replaced rather than cleared, so nothing from the
            // previous level or life carries over.
            explosions = new List<Explosion>();
            SmokeBombClouds = new List<SmokeBombCloud>();

           // Reset Bombs
            bombs = new Bombs();
            // nextBomb goes back to the blackBomb template itself; the first DropBomb replaces it
            // with copies.
            nextBomb = blackBomb;
            nextBomb.Animate = false;
            nextBomb.alive = false;

            //Reset the Movement
            if (alien.velocity.X < 1)
            {
                // Any velocity below 1, including 0, restarts the alien moving left at speed 1;
                // anything else restarts it moving right.
                alien.velocity.X = -1;
            }
            else
            {
                alien.velocity.X = 1;
            }
            // Top speed rises with the level, e.g. 6 on level 4. UpdateDenis caps the player's
            // walking speed at three times this.
            alien.maxVelocity.X = gameLevel * 1.5f;

            scoreKeeper.alive = true;
            timeSinceLastBombDrop = 0;
            // A fresh quota of ten black bombs per level number, e.g. 30 on level 3, which the
            // score keeper shows as caught over max.
            if (ResetCount)
            {
                currentBlackBombCount = 0;
                levelSummary.levelData[gameLevel].blackBombsCount = gameLevel * 10;
                levelSummary.levelData[gameLevel].blackBombsCaught = 0;
                levelSummary.levelData[gameLevel].smokeBombsCaught = 0;
                levelSummary.levelData[gameLevel].dudsBombsCaught = 0;
                scoreKeeper.currentBlackBombCount = 0;
                scoreKeeper.maxBlackBombCount = levelSummary.levelData[gameLevel].blackBombsCount;

            }
            else
            {
                // After a death only the bombs not yet caught are dropped again: with 20 required
                // and 12 caught, 8 more live black bombs are released.
                currentBlackBombCount = levelSummary.levelData[gameLevel].blackBombsCaught;
            }

            // Change the music
            MediaPlayer.Stop();
            // Every level slot holds the same song, so stopping first makes it restart from the
            // beginning.
            MediaPlayer.Play(Music[gameLevel]);
        }

        private bool AllBombsDead()
        {
            // True when the collection is empty or no bomb in it is alive.
            bool done = true;
            foreach (Bomb bomb in bombs)
            {
                if (bomb.alive)
                {
                    done = false;
                    break;
                }
            }
            return done;
            
        }

        private bool AllMandatoryBombsDead()
        {
            // Only live, non-dud black bombs count here; smoke bombs and duds may still be alive.
            bool done = true;
            foreach (Bomb bomb in bombs)
            {
                if ((bomb.GetType().Name == "BlackBomb")
                    && (bomb.alive == true)
                    && (bomb.isDud == false))
                {
                    done = false;
                    break;
                }
            }
            return done;

        }

        private void AddScore(Bomb bomb)
        {
            // Adds the points for a caught bomb and counts it in the level record, then applies
            // any power-up. A dud black bomb carries its reward in the frame chosen by DropBomb: 1
            // a detonator, 2 an extra man, 3 a speed boost, 0 nothing.
            bool extraMan = false;
            bool MagicDetonatorReward = false;
            bool SpeedBoost = false;

            int points = 0;
            int extraManScore = 10000;

            // Note: We'll send this directly into the score keeper and have
            // it update in the background until the update score reaches this value
            if (bomb.isDud)
            {
                // Duds of either type score the dud value; only a live black bomb advances the
                // quota shown by the score keeper.
                points += levelSummary.levelData[gameLevel].dudsBombsPoints;
                levelSummary.levelData[gameLevel].dudsBombsCaught++;
                if (bomb.GetType().Name == "BlackBomb")
                {
                    if (bomb.currentFrame.X == 1)
                    {
                        MagicDetonatorReward = true;
                    }
                    if (bomb.currentFrame.X == 3)
                    {
                        SpeedBoost = true;
                    }
                    if (bomb.currentFrame.X == 2)
                        extraMan = true;
                }
                

            }
            else if (bomb.GetType().Name == "BlackBomb")
            {
                points += levelSummary.levelData[gameLevel].blackBombsPoints;
                levelSummary.levelData[gameLevel].blackBombsCaught++;
                scoreKeeper.currentBlackBombCount = levelSummary.levelData[gameLevel].blackBombsCaught;

            }
            else if (bomb.GetType().Name == "SmokeBomb")
            {
                points += levelSummary.levelData[gameLevel].smokeBombsPoints;
                levelSummary.levelData[gameLevel].smokeBombsCaught++;
            }

            scoreKeeper.Add(points);

            // With scoreTracker starting at -1 for a new game, 10,001 points of catches are needed
            // for the first 1-up. Later ones count from 0, and any excess over 10,000 is dropped
            // when it resets, e.g. 9,950 + 200 gives a 1-up and loses the 150.
            scoreTracker += points;

            // Add 10,000 score?
            if (scoreTracker >= extraManScore || extraMan == true)
            {
                // Both routes to an extra life count as a power-up collected.
                powerUpsCollected++;
                magicText.Text = "Player 1-UP!";
                magicText.alive = true;
                scoreKeeper.livesRemaining++;
                otherSoundBank.PlayCue("extraman");
                // An extra man from a power-up keeps the points counted towards the next one.
                if (scoreTracker >= extraManScore)
                    scoreTracker = 0;
                scoreKeeper.ForceStop();
            }

            if (MagicDetonatorReward == true)
            {
                powerUpsCollected++;
                magicText.Text = "Magic Detonator!";
                magicText.alive = true;
                otherSoundBank.PlayCue("magicdetonator");
                scoreKeeper.detonatorCount++;
            }
            if (SpeedBoost == true)
            {
                powerUpsCollected++;
                magicText.Text = "Extra Speed Boost!";
                magicText.alive = true;
                otherSoundBank.PlayCue("extraspeed");
                // The boost grows by 0.2 per pickup until PlayerDied resets it to 2.0.
                denisSpeedBoostValue += 0.2f;
            }
            
        }

        private SmokeBombCloud GetCloud(SmokeBomb bomb)
        {
            // Linear search for the cloud linked to a smoke bomb. Null means the bomb has not
            // ignited, or its cloud has finished and been unlinked in UpdateSmokeClouds.
            SmokeBombCloud result = null;
            foreach (SmokeBombCloud cloud in SmokeBombClouds)
            {
                if (cloud.bomb == bomb)
                {
                    result = cloud;
                    break;
                }
            }
            return result;
        }

        //The next bomb falls out of Iggy on Easy Mode.  
        private void UpdateNextBomb(GameTime gameTime)
        {
            // Animate the next bomb in the alien craft making it appear
            // as if it's falling at the same rate as the alien.
            if (nextBomb.GetType().Name == "BlackBomb")
            {
                // Keeps the waiting bomb under the alien: 25 pixels down, and 17 pixels to the
                // right when moving left or 4 pixels to the left when moving right; smoke bombs
                // use 34, 20 and 3. It is shown only while the level still needs black bombs.
                nextBomb.position.Y = alien.position.Y + 25;
                if (alien.velocity.X < 0)
                    nextBomb.position.X = alien.position.X + 17;
                else
                    nextBomb.position.X = alien.position.X - 4;
                if (currentBlackBombCount < levelSummary.levelData[gameLevel].blackBombsCount)
                    nextBomb.alive = true;
            }
            else if (nextBomb.GetType().Name == "SmokeBomb")
            {
                nextBomb.position.Y = alien.position.Y + 34;
                if (alien.velocity.X < 0)
                    nextBomb.position.X = alien.position.X + 20;
                else
                    nextBomb.position.X = alien.position.X - 3;
                if (currentBlackBombCount < levelSummary.levelData[gameLevel].blackBombsCount)
                    nextBomb.alive = true;
                
            }
        
        }

        // How's the cloud doing?
        private void UpdateSmokeClouds(GameTime gameTime)
        {
            // A cloud still emitting is updated. One that has stopped emitting kills its bomb but
            // keeps updating what is left. A finished cloud is unlinked from its bomb, so GetCloud
            // returns null for that bomb again.
            foreach (SmokeBombCloud cloud in SmokeBombClouds)
            {
                if (cloud.inProgress && cloud.generatingNewParticles)
                {
                    cloud.Update(gameTime);
                }
                else if (cloud.inProgress && !cloud.generatingNewParticles)
                {
                    // kill the bomb
                    cloud.bomb.alive = false;
                    cloud.Update(gameTime);
                }
                else if (!cloud.inProgress && !(cloud.bomb == null))
                {
                    //Paired cloud with no bomb.
                    cloud.bomb = null;
                }
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // During the intro only the components draw. Otherwise the scene, sprites and menus
            // share one SpriteBatch pass. Clouds, explosions, lamps and street lights follow in
            // their own passes when no title, controls, pause or difficulty overlay is up, and
            // base.Draw runs last so component output lands on top.
            if (introScreen.alive)
            {
                base.Draw(gameTime);
            }
            else
            {
                // Draw the game stuff
                spriteBatch.Begin();
                    DrawBackground();
                    weather.Draw(spriteBatch);
               
                    if (gameInProgress)
                    {

                        // Sprites are tinted with the background's dim colour so they darken with
                        // the time of day.
                        if (nextBomb.alive)
                        {
                            
                            nextBomb.drawColor = background.dimcolor;
                            nextBomb.Draw(spriteBatch);
                        }
                        if (alien.alive)
                        {
                            alien.drawColor = background.dimcolor;
                            alien.Draw(spriteBatch);
                        }
                        foreach (Bomb bomb in bombs)
                        {
                            if (bomb.alive)
                            {
                                // Only RGB is copied, so each bomb keeps its own alpha, which
                                // autoFade changes.
                                bomb.drawColor.R = background.dimcolor.R;
                                bomb.drawColor.G = background.dimcolor.G;
                                bomb.drawColor.B = background.dimcolor.B;
                                bomb.Draw(spriteBatch);
                            }
                        }
                        if (denis.alive)
                        {
                            denis.drawColor = background.dimcolor;
                            denis.Draw(spriteBatch);
                        }
                        
                    }
                    if (showTitlePage)
                    {
                        DrawTitleMenu(gameTime);
                    }
                    if (showDifficulty)
                    {
                        DrawDifficultyMenu(gameTime);
                    }
                    if (showControls)
                    {
                        DrawControlsScreen(gameTime);
                    }
                    if (showSettings)
                    {
                        DrawSettingsScreen(gameTime);
                    }
                    if (gamePaused)
                    {
                        DrawPauseMenu(gameTime); 
                    }


                    spriteBatch.End();

                    // Additive blending brightens what lies under explosions and street lights;
                    // the lamps drawn between them use alpha blending.
                    if (!showTitlePage && !showControls && !gamePaused && !showDifficulty)
                    {
                        foreach (SmokeBombCloud cloud in SmokeBombClouds)
                        {
                            cloud.Draw();
                        }
                        spriteBatch.Begin(SpriteBlendMode.Additive);
                            DrawExplosions(spriteBatch);
                        spriteBatch.End();
                        spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                            background.DrawLamps(spriteBatch);
                        spriteBatch.End();

                        spriteBatch.Begin(SpriteBlendMode.Additive);
                            streetLights.Draw(spriteBatch);
                        spriteBatch.End();
                    }

                base.Draw(gameTime);
            }
        }

        public void  DrawBackground()
        {
            background.Draw(spriteBatch,
                this.GraphicsDevice.Viewport.Width,
                this.GraphicsDevice.Viewport.Height);
        }

        public void DrawPauseMenu(GameTime gameTime)
        {
            // The paused picture is placed using the title texture's size: centred horizontally,
            // with its top at a third of the screen height minus a third of the picture's height.
            // The controls and settings screens draw over it when opened from pause.
            Rectangle screenRectangle = new Rectangle(screenWidth / 2 - titleTexture.Width / 2,
                screenHeight / 3 - titleTexture.Height / 3,
                titleTexture.Width,
                titleTexture.Height);
            spriteBatch.Draw(pausedTexture, screenRectangle, Color.White);
            pausedMenu.Draw(spriteBatch);
            if (showControls)
                DrawControlsScreen(gameTime);
            if (showSettings)
                DrawSettingsScreen(gameTime);
        }

        // Very simple, put a graphic on the screen.
        public void DrawTitleMenu(GameTime gameTime)
        {
            Rectangle screenRectangle = new Rectangle(screenWidth / 2 - titleTexture.Width / 2,
                screenHeight / 3 - titleTexture.Height / 3,
                titleTexture.Width,
                titleTexture.Height);
            // The plane is drawn before the title picture, so the picture covers it where they
            // overlap.
            titleAirPlane.Draw(spriteBatch);
            spriteBatch.Draw(titleTexture, screenRectangle, Color.White);

            TitleMenu.Draw(spriteBatch);
        }
        public void DrawDifficultyMenu(GameTime gameTime)
        {
            Rectangle screenRectangle = new Rectangle(screenWidth / 2 - titleTexture.Width / 2,
                screenHeight / 3 - titleTexture.Height / 3,
                titleTexture.Width,
                titleTexture.Height);
            spriteBatch.Draw(titleTexture, screenRectangle, Color.White);

            // Heading centred with an extra 20 pixels to the left, at y 290, just above the
            // options drawn from y 320.
            spriteBatch.DrawString(Titlefont,
                "Select Difficulty",
                new Vector2((screenWidth / 2) - (Titlefont.MeasureString("Select Difficulty").X / 2) - 20, 290),
                Color.White);

            DifficultyMenu.Draw(spriteBatch);
        }
        
        // Explosions, make a mess!
        public void DrawExplosions(SpriteBatch spriteBatch)
        {
            foreach (Explosion exp in explosions)
            {
                if (exp.alive)
                {
                    exp.Draw(spriteBatch);
                }
            }
        }
        #endregion
        #endregion

        #region Scene

        public void UpdateBackgroundLighting(GameTime gameTime)
        {
            streetLights.Update(gameTime);
        }
        public void UpdateAirplane()
        {
            // Cycles the vertical velocity 0 → 1 → -1 → 0 on successive calls, so the plane moves
            // down a pixel, back up, then holds, giving a three-frame bob while it drifts right.
            if (titleAirPlane.velocity.Y == 0)
            {
                titleAirPlane.velocity.Y = 1;
            }
            else if (titleAirPlane.velocity.Y == 1)
            {
                titleAirPlane.velocity.Y = -1;
            }
            else if (titleAirPlane.velocity.Y == -1)
            {
                titleAirPlane.velocity.Y = 0;
            }
            titleAirPlane.position += titleAirPlane.velocity;

            // Wraps the plane to just off the left edge once it passes the right edge.
            if (titleAirPlane.position.X > this.GraphicsDevice.Viewport.Width)
            {
                titleAirPlane.position.X = -titleAirPlane.sprite.Width;
            }
        }
        public void UpdateTitleScreenMenu(GameTime gameTime, GamePadState PlayerOnePreviousGamePadState, GamePadState playerOneGamePadState)
        {


            // A message box takes all input until it closes.
            if (messageBox.alive == true)
                return;

            // While the nag screen is up, nothing else is processed until it reports a button. A
            // or Start starts the game, B or X opens the marketplace, and Back just closes it.
            if (nagScreen.alive == true && nagScreen.Visible == true)
            {
                if (nagScreen.DialogResult != NagScreen.Buttons.Nothing)
                {
                    nagScreen.alive = false;
                    nagScreen.Visible = false;
                    switch (nagScreen.DialogResult)
                    {
                        case NagScreen.Buttons.A:
                            StartGame();
                            break;
                        case NagScreen.Buttons.Start:
                            StartGame();
                            break;
                        case NagScreen.Buttons.Back:
                            break;
                        case NagScreen.Buttons.B:
                            ShowPurchase();
                            break;
                        case NagScreen.Buttons.X:
                            ShowPurchase();
                            break;
                    }
                }
                else
                    return;
            }

            // Rebuilt every frame so the unlock option appears or disappears as soon as the trial
            // state changes.
            BuildTitleMenu();

            // Any of the four pads can drive the title menu, and the pad that confirms becomes the
            // controlling player. Stick and D-pad moves are read as held, with gameTime passed on
            // to the menu; the Guide opening stops the loop.
            for (PlayerIndex i = 0; i <= PlayerIndex.Three; i++)
            {
                if (Guide.IsVisible)
                    return;
                GamePadState prev = playerOnePreviousGamePadState[(int)i];
                if (GamePad.GetState(i).ThumbSticks.Left.Y >= 0.7 ||
                    GamePad.GetState(i).DPad.Up == ButtonState.Pressed)
                {
                    TitleMenu.MovePrevious(gameTime);
                }
                if (GamePad.GetState(i).ThumbSticks.Left.Y <= -0.7 ||
                    GamePad.GetState(i).DPad.Down == ButtonState.Pressed)
                {
                    TitleMenu.MoveNext(gameTime);
                }
                // Start skips the menu selection and starts the game for that pad.
                if (GamePad.GetState(i).Buttons.Start == ButtonState.Pressed && prev.Buttons.Start == ButtonState.Released)
                {
                    controllingPlayer = i;
                    StartGame();
                }
                if (GamePad.GetState(i).Buttons.A == ButtonState.Pressed && prev.Buttons.A == ButtonState.Released)
                {
                    switch (TitleMenu.selectedOption)
                    {
                        case 0://Game Engine
                            controllingPlayer = i;

                            // In trial mode, Play shows the nag screen with its play option, and
                            // StartGame then runs from the nag result handled above.
                            if (Guide.IsTrialMode)
                            {
                                nagScreen.showPlayOption = true;
                                nagScreen.controllingPlayer = i;
                                nagScreen.Show();
                            }
                            else
                                StartGame();
                            break;
                        case 1://Leaderboard
                            // The leaderboards need the full game; trial players get the nag
                            // screen without the play option.
                            if (Guide.IsTrialMode)
                            {
                                nagScreen.showPlayOption = false;
                                nagScreen.controllingPlayer = i;
                                nagScreen.Show();
                            }
                            else
                            {
                                controllingPlayer = i;
                                ShowLeaderBoards();
                            }
                            break;
                        case 2://How To Play
                            howToPlayTextScroller.Reset();
                            showControls = true;
                            break;
                        case 3://Settings
                            controllingPlayer = i;
                            ShowSettingsMenu();
                            break;
                        case 4://Unlock Game
                            // Index 4 is Return to Dashboard when the menu has five options (full
                            // game) and Unlock in trial; index 5 exists only in trial.
                            if (TitleMenu.Options.Count - 1 == 4)
                            {
                                this.Exit();
                                break;
                            }
                            controllingPlayer = i;
                            ShowPurchase();
                            TitleMenu.selectedOption = 0;
                            break;
                        case 5://Quit Game
                            this.Exit();
                            break;
                    }

                }
            }        
            TitleMenu.Update(gameTime);
        }

        // Get the list of the gamers friends.
        public List<string> GetFriends()
        {
            // Reads the controlling player's signed-in profile directly. ShowLeaderBoards only
            // calls this after checking that the profile exists and may go online.
            List<string> friends = new List<string>();

            foreach (FriendGamer friend in
                Gamer.SignedInGamers[controllingPlayer].GetFriends())
            {
                friends.Add(friend.Gamertag);
            }

            return friends;
        }
        public void ShowPurchase()
        {
            // Opening the marketplace without a suitable profile throws GamerPrivilegeException,
            // which is shown as a message box instead.
            try
            {
                Guide.ShowMarketplace(controllingPlayer);
            }
            catch (GamerPrivilegeException)
            {
                messageBox.MessageOptions = MessageBox.MessageBoxChoices.Ok;
                messageBox.controllingPlayer = controllingPlayer;
                messageBox.MessageTitleColor = Color.White;
                messageBox.MessageTitleFont = Titlefont;
                messageBox.MessageTitle = "Bombs Away";
                messageBox.MessageTextFont = Titlefont;
                messageBox.MessageTextColor = Color.White;
                messageBox.MessageText = "An XBox Live profile is required to\r\nunlock the full game.  Please try\r\nagain using a profile signed into\r\nXBOX Live.";
                messageBox.alive = true;
            }

        }
        public void ShowLeaderBoards()
        {
            // Fills three lists for the leaderboard component: the player's own scores, one entry
            // per gamer from all known scores, and the subset of those belonging to friends.
            // Rankings are the list position plus one, so they follow the order the high-score
            // component returns.
            List<string> friends;
            int i;
            int highScoreCount;

            friends = new List<string>();

            

            // update the gamer object if we are using the default gamer...and there is no gamer already defined.
            if (gamer == null || gamer != Gamer.SignedInGamers[controllingPlayer])
            {
                gamer = Gamer.SignedInGamers[controllingPlayer];
            }

            // Profiles that are missing or lack online privileges get a message instead of the
            // board.
            if (gamer == null || !gamer.Privileges.AllowOnlineSessions)
            {
                messageBox.MessageOptions = MessageBox.MessageBoxChoices.Ok;
                messageBox.controllingPlayer = controllingPlayer;
                messageBox.MessageTitleColor = Color.White;
                messageBox.MessageTitleFont = Titlefont;
                messageBox.MessageTitle = "Bombs Away";
                messageBox.MessageTextFont = Titlefont;
                messageBox.MessageTextColor = Color.White;
                messageBox.MessageText = "You must be a Gold Member of XBox\r\nLive to use this feature.  Please try\r\nagain using a gold profile signed into\r\nXBOX Live.";
                messageBox.alive = true;
            }
            else
            {
            // Obtain friends list
            friends = GetFriends();
            //Misc settings
            leaderBoards.ClearScores();
            leaderBoards.screenTexture = leaderBoardTexture;
                Highscore[] selfHighScoreArray, tempScoreArray;
                // At most 100 own and 1,000 total scores are read; GetHighscores returns how many
                // slots it filled, and null slots are skipped.
                selfHighScoreArray = new Highscore[100];
                leaderBoards.gammer = Gamer.SignedInGamers[controllingPlayer].Gamertag;
                //get all the scores owned by the player.
                highScoreCount = highscore.GetHighscores(selfHighScoreArray, controllingPlayer);
                // Fill our player list.
                for (i = 0; i < highScoreCount; i++)
                {
                    if (selfHighScoreArray[i] != null)
                    {
                        Highscore hs = new Highscore();
                        hs.Difficulty = selfHighScoreArray[i].Difficulty;
                        hs.Gamer = selfHighScoreArray[i].Gamer;
                        hs.IsLocal = selfHighScoreArray[i].IsLocal;
                        hs.Level = selfHighScoreArray[i].Level;
                        hs.MagicDetonatorsUsed = selfHighScoreArray[i].MagicDetonatorsUsed;
                        hs.Message = selfHighScoreArray[i].Message;
                        hs.PowerUpsCollected = selfHighScoreArray[i].PowerUpsCollected;
                        hs.Ranking = leaderBoards.selfHighScores.Count + 1;
                        hs.Score = selfHighScoreArray[i].Score;
                        hs.When = selfHighScoreArray[i].When;
                        leaderBoards.selfHighScores.Add(hs);
                    }
                }
                //Get all scores highscores we have available.
                tempScoreArray = new Highscore[1000];
                highScoreCount = highscore.GetHighscores(tempScoreArray);
                for (i = 0; i < highScoreCount; i++)
                {
                    if (tempScoreArray[i] != null)
                    {
                        //If this is a duplicate score, skip it.
                        if (leaderBoards.globalHighScores.Exists(existing => existing.Gamer == tempScoreArray[i].Gamer))
                            continue;

                        // Only the first entry seen for each gamer is kept, so each gamer appears
                        // once in the global list, and the friends list built from it has the same
                        // property.
                        Highscore hs = new Highscore();
                        hs.Difficulty = tempScoreArray[i].Difficulty;
                        hs.Gamer = tempScoreArray[i].Gamer;
                        hs.IsLocal = tempScoreArray[i].IsLocal;
                        hs.Level = tempScoreArray[i].Level;
                        hs.MagicDetonatorsUsed = tempScoreArray[i].MagicDetonatorsUsed;
                        hs.Message = tempScoreArray[i].Message;
                        hs.PowerUpsCollected = tempScoreArray[i].PowerUpsCollected;
                        hs.Ranking = leaderBoards.globalHighScores.Count + 1;
                        hs.Score = tempScoreArray[i].Score;
                        hs.When = tempScoreArray[i].When;
                        leaderBoards.globalHighScores.Add(hs);

                        //friends
                            if (friends.Contains(tempScoreArray[i].Gamer))
                            {
                                Highscore f = new Highscore();
                                f.Difficulty = tempScoreArray[i].Difficulty;
                                f.Gamer = tempScoreArray[i].Gamer;
                                f.IsLocal = tempScoreArray[i].IsLocal;
                                f.Level = tempScoreArray[i].Level;
                                f.MagicDetonatorsUsed = tempScoreArray[i].MagicDetonatorsUsed;
                                f.Message = tempScoreArray[i].Message;
                                f.PowerUpsCollected = tempScoreArray[i].PowerUpsCollected;
                                f.Ranking = leaderBoards.friendsHighScores.Count + 1;
                                f.Score = tempScoreArray[i].Score;
                                f.When = tempScoreArray[i].When;
                                leaderBoards.friendsHighScores.Add(f);
                            }
                    }
                }

                //Load leaderboard menu
                leaderBoards.leaderBoardMenu.soundBank = otherSoundBank;

                // Show The Leaderboard
                leaderBoards.alive = true;
                leaderBoards.BuildAllLists();
            }
        }

        public void UpdateSettingsMenu(GameTime gameTime)
        {
            // Called every frame while the settings screen is open. Left and right change the
            // selected volume by one percent per frame per pad, clamped to 0 to 100 and applied at
            // once so the change is heard. A or Start keeps the new values in gameData.settings; B
            // or Back restores the stored ones.
            musicVolumePB.alive = true;
            soundVolumePB.alive = true;
            // sound volumes
            for (PlayerIndex i = 0; i <= PlayerIndex.Three; i++)
            {
                GamePadState cs = GamePad.GetState(i);
                GamePadState prev = playerOnePreviousGamePadState[(int)i];
                if (cs.ThumbSticks.Left.X >= 0.7 ||
                        cs.DPad.Right == ButtonState.Pressed)
                {
                    if (SettingsMenu.selectedOption == 0)
                    {
                        // Clamped and rounded to two decimals: 20 + 1 gives 21, and 100 + 1 stays
                        // at 100.
                        musicVolumePB.Value = (float)Math.Round(MathHelper.Clamp(musicVolumePB.Value + 1.0f, 0.0f, 100.0f), 2);
                        MediaPlayer.Volume = musicVolumePB.Value * .01f;
                    }
                    else if (SettingsMenu.selectedOption == 1)
                    {
                        soundVolumePB.Value = (float)Math.Round(MathHelper.Clamp(soundVolumePB.Value + 1.0f, 0.0f, 100.0f), 2);
                        audioEngine.GetCategory("Default").SetVolume(soundVolumePB.Value * .01f);
                        // A sample cue plays at the new level as feedback.
                        otherSoundBank.PlayCue("bloom");
                    }
                }
                if (cs.ThumbSticks.Left.X <= -0.7 ||
                    cs.DPad.Left == ButtonState.Pressed)
                {
                    if (SettingsMenu.selectedOption == 0)
                    {
                        musicVolumePB.Value = (float)Math.Round(MathHelper.Clamp(musicVolumePB.Value - 1.0f, 0.0f, 100.0f), 2);
                        MediaPlayer.Volume = musicVolumePB.Value * .01f;
                    }
                    else if (SettingsMenu.selectedOption == 1)
                    {
                        soundVolumePB.Value = (float)Math.Round(MathHelper.Clamp(soundVolumePB.Value - 1.0f, 0.0f, 100.0f), 2);
                        audioEngine.GetCategory("Default").SetVolume(soundVolumePB.Value * .01f);
                        otherSoundBank.PlayCue("bloom");
                    }
                }
                if (cs.ThumbSticks.Left.Y <= -0.7 ||
                    cs.DPad.Down == ButtonState.Pressed)
                {
                    SettingsMenu.MoveNext(gameTime);
                }
                if (cs.ThumbSticks.Left.Y >= 0.7 ||
                    cs.DPad.Up == ButtonState.Pressed)
                {
                    SettingsMenu.MovePrevious(gameTime);
                }
                if ((cs.Buttons.A == ButtonState.Pressed && prev.Buttons.A == ButtonState.Released) ||
                    (cs.Buttons.Start == ButtonState.Pressed && prev.Buttons.Start == ButtonState.Released))
                {
                    controllingPlayer = i;
                    showSettings = false;
                    musicVolumePB.alive = false;
                    soundVolumePB.alive = false;
                    // Stored as fractions, e.g. 35 becomes 0.35. Only the in-memory settings
                    // change here; UnloadContent saves them later.
                    gameData.settings.MusicVolume = (float)Math.Round(musicVolumePB.Value * .01f, 2);
                    gameData.settings.SoundVolume = (float)Math.Round(soundVolumePB.Value * .01f, 2);
                }
                if ((cs.Buttons.B == ButtonState.Pressed && prev.Buttons.B == ButtonState.Released) ||
                    (cs.Buttons.Back == ButtonState.Pressed && prev.Buttons.Back == ButtonState.Released))
                {
                    showSettings = false;
                    musicVolumePB.alive = false;
                    soundVolumePB.alive = false;
                    // Cancelling undoes the live preview by reapplying the stored volumes.
                    audioEngine.GetCategory("Default").SetVolume(gameData.settings.SoundVolume);
                    MediaPlayer.Volume = gameData.settings.MusicVolume;
                }
            }
            SettingsMenu.Update(gameTime);
        }
        public void UpdateDifficultyMenu(GameTime gameTime, GamePadState PlayerOnePreviousGamePadState, GamePadState playerOneGamePadState)
        {


            // Only the controlling pad is read here, unlike the title and settings screens.
            if (GamePad.GetState(controllingPlayer).ThumbSticks.Left.Y >= 0.7 ||
                    GamePad.GetState(controllingPlayer).DPad.Up == ButtonState.Pressed)
            {
                DifficultyMenu.MovePrevious(gameTime);
            }
            if (GamePad.GetState(controllingPlayer).ThumbSticks.Left.Y <= -0.7 ||
                GamePad.GetState(controllingPlayer).DPad.Down == ButtonState.Pressed)
            {
                DifficultyMenu.MoveNext(gameTime);
            }

            // B or Back returns to the title without starting.
            if (GamePad.GetState(controllingPlayer).Buttons.B == ButtonState.Pressed &&
                playerOnePreviousGamePadState[(int)controllingPlayer].Buttons.B == ButtonState.Released ||
                GamePad.GetState(controllingPlayer).Buttons.Back == ButtonState.Pressed &&
                playerOnePreviousGamePadState[(int)controllingPlayer].Buttons.Back == ButtonState.Released)
            {
                showDifficulty = false;
                showTitlePage = true;
            }

            if ((GamePad.GetState(controllingPlayer).Buttons.A == ButtonState.Pressed &&
                playerOnePreviousGamePadState[(int)controllingPlayer].Buttons.A == ButtonState.Released) ||
                 GamePad.GetState(controllingPlayer).Buttons.Start == ButtonState.Pressed &&
                playerOnePreviousGamePadState[(int)controllingPlayer].Buttons.Start == ButtonState.Released)
            {
                switch (DifficultyMenu.selectedOption)
                {
                    case 0:
                        difficultySetting = DifficultyType.Easy;
                        levelSummary.difficlutyString = "Easy";
                        break;
                    case 1:
                        difficultySetting = DifficultyType.Medium;
                        levelSummary.difficlutyString = "Medium";
                        break;
                    case 2:
                        difficultySetting = DifficultyType.Hard;
                        levelSummary.difficlutyString = "Hard";
                        break;
                    default:
                        difficultySetting = DifficultyType.Easy;
                        levelSummary.difficlutyString = "Easy";
                        break;
                }

                // gameLevel is 1 from StartGame. StartNextLevel shows the level text, and Update's
                // phase-2 branch then calls SetUpLevel with the difficulty just chosen.
                showDifficulty = false;
                gameInProgress = true;
                StartNextLevel(gameLevel, true, false);

            }
            DifficultyMenu.Update(gameTime);
        }
        public void StartGame()
        {
            // Needs a connected storage device first. Otherwise the selector is shown and nothing
            // else happens, so the player has to choose Play again. With a device it clears the
            // game-over state, places the alien, makes sure record 1 exists and opens the
            // difficulty menu.
            int level = 1;

            if (gameData.storageDevice == null || !gameData.storageDevice.IsConnected)
            {
                Guide.BeginShowStorageDeviceSelector(
            SetStorageDevice, "setDevice");
            }
            else
            {
                gameOver = false;
                denis.alive = true;
                alien.position.X = 150;
                alien.position.Y = 118.04441f;
                levelSummary.gameOver = false;

                // Initialize map if necessary
                while (levelSummary.levelData.Count - 1 < level)
                {
                    // Adds records up to the starting level with the standard point values.
                    LevelData level_data = new LevelData();
                    level_data.blackBombsPoints = 50;
                    level_data.smokeBombsPoints = 75;
                    level_data.dudsBombsPoints = 200;
                    level_data.remainingLivesPoints = 75;
                    level_data.remainingDetonatorPoints = 75;
                    levelSummary.levelData.Add(level_data);
                }


                gameLevel = level;
                // On a pad without a signed-in profile, the Gamertag read fails. The sign-in UI is
                // shown, the title stays up and the counters below keep their old values.
                try
                {
                gamer = Gamer.SignedInGamers[controllingPlayer];
                scoreKeeper.gamerTag = gamer.Gamertag;
                showTitlePage = false;

                showDifficulty = true;
                }
                catch (Exception)
                {
                    Guide.ShowSignIn(1, false);
                    return;
                }
                powerUpsCollected = 0;
                magicDetonatorsUsed = 0;
                gameStarted = DateTime.Now;
            }
        }
        public void ShowSettingsMenu()
        {
            // Loads the stored fractions into the bars as percentages, e.g. 0.2 shows as 20.
            showSettings = true;
            musicVolumePB.Value = gameData.settings.MusicVolume * 100;
            soundVolumePB.Value = gameData.settings.SoundVolume * 100;
        }
        public void UpdatePausedMenu(GameTime gameTime, GamePadState PreviousGamePadState, GamePadState playerOneGamePadState)
        {
            // Uses the pad state Update passes in for the controlling player; A picks the
            // highlighted entry on its press edge.
            if (playerOneGamePadState.ThumbSticks.Left.Y >= 0.7 ||
                    playerOneGamePadState.DPad.Up == ButtonState.Pressed)
            {
                pausedMenu.MovePrevious(gameTime);
            }
            if (playerOneGamePadState.ThumbSticks.Left.Y <= -0.7 ||
                playerOneGamePadState.DPad.Down == ButtonState.Pressed)
            {
                pausedMenu.MoveNext(gameTime);
            }
            if (playerOneGamePadState.Buttons.A == ButtonState.Pressed && PreviousGamePadState.Buttons.A == ButtonState.Released)
            {
                switch (pausedMenu.selectedOption)
                {
                    case 0://Resume
                        UnpauseGame();
                        break;
                    case 1://How-To Screen
                        howToPlayTextScroller.Reset();
                        showControls = true;
                        break;
                    case 2://Settings Menu
                        ShowSettingsMenu();
                        break;
                    case 3://Exit
                        // Exit goes straight to the title, dropping the game in progress without a
                        // summary or a high-score entry.
                        GotoMainMenu();
                        break;
                    case 4://Cancel
                        break;
                }
            }
            pausedMenu.Update(gameTime);
        }
        public void UpdateControlsScreen(GameTime gameTime)
        {
            // Left and right switch tabs; B or Back closes the screen and hides both scrollers.
            // Which scroller runs is decided while drawing, in DrawControlsScreen.
            for (PlayerIndex i = 0; i <= PlayerIndex.Three; i++)
            {
                GamePadState cs = GamePad.GetState(i);
                GamePadState prev = playerOnePreviousGamePadState[(int)i];
                if (cs.ThumbSticks.Left.X >= 0.7 ||
                        cs.DPad.Right == ButtonState.Pressed)
                {
                    ControlsScreen.MoveNext(gameTime);
                }
                if (cs.ThumbSticks.Left.X <= -0.7 ||
                    cs.DPad.Left == ButtonState.Pressed)
                {
                    ControlsScreen.MovePrevious(gameTime);
                }
                if (cs.Buttons.B == ButtonState.Pressed && prev.Buttons.B == ButtonState.Released ||
                    cs.Buttons.Back == ButtonState.Pressed && prev.Buttons.Back == ButtonState.Released)
                {
                    showControls = false;
                    howToPlayTextScroller.alive = false;
                    creditsScroller.alive = false;

                }

            }
            ControlsScreen.Update(gameTime);
        }

        #region Charlactar Updates
        private void UpdateDenis(GameTime gameTime, GamePadState gpState)
        {

            //Controlling Denis
            if (denis.alive)
            {
                // Pressing toward the current facing accelerates by 0.75 per frame up to three
                // times the alien's top speed, e.g. 4.5 on level 1. Pressing the other way first
                // stops and turns the sprite, and acceleration starts on the next frame. No input
                // stops it dead.
                if (gpState.DPad.Left == ButtonState.Pressed || gpState.ThumbSticks.Left.X < 0)
                {
                    if (denisDirection != Direction.Right)
                    {
                        if (denis.velocity.X > -(alien.maxVelocity.X * 3))
                            denis.velocity.X -= (.75f);
                    }
                    else
                    {
                        denis.velocity.X = 0;
                        denisDirection = Direction.Left;
                    }


                }
                else if (gpState.DPad.Right == ButtonState.Pressed || gpState.ThumbSticks.Left.X > 0)
                {
                    if (denisDirection != Direction.Left)
                    {
                        if (denis.velocity.X < (alien.maxVelocity.X * 3))
                            denis.velocity.X += (.75f);
                    }
                    else
                    {
                        denis.velocity.X = 0;
                        denisDirection = Direction.Right;
                    }

                }
                else
                {
                    denis.velocity.X = 0;
                }

                // The boost is added on every frame it is held, and velocity is kept between
                // frames, so speed builds past the walking cap to the 13.5 limit below. From -4.5
                // it goes -6.5, -8.5, ... -14.5, clamped to -13.5, and that speed stays until the
                // stick is released.
                if (denisSpeedBoosting && denis.velocity.X != 0)
                {
                    if (denisDirection == Direction.Left)
                        denis.velocity.X -= denisSpeedBoostValue;
                    else
                        denis.velocity.X += denisSpeedBoostValue;
                }


                if (denis.velocity.X < 0)
                {
                    if (denis.velocity.X < -(13.5f))
                        denis.velocity.X = -(13.5f);

                    // Stops at x 28 on the left: Clamp raises the velocity to 28 - x when the step
                    // would pass it, so at x 35 a velocity of -10 becomes -7.
                    denis.velocity.X = MathHelper.Clamp(denis.velocity.X, (28 - denis.position.X), denis.velocity.X);
                }
                else
                {
                    if (denis.velocity.X > (13.5f))
                        denis.velocity.X = (13.5f);

                    // Stops the right edge at 766: at x 720 with 39-pixel frames, a velocity of
                    // 13.5 becomes 7.
                    if ((denis.position.X + denis.frameSize.X + denis.velocity.X) >= 766)
                        denis.velocity.X = 766 - (denis.position.X + denis.frameSize.X);
                }
                debugInfo.denisVelocity = denis.velocity;
                // Animation and facing follow the final velocity, so the sprite only flips when it
                // actually moves.
                if (denis.velocity.X == 0)
                {
                    denis.Animate = false;
                }
                else
                {
                    denis.Animate = true;
                    if (denis.velocity.X < 0)
                    {
                        denis.spriteEffect = SpriteEffects.FlipHorizontally;
                        denisDirection = Direction.Left;
                    }
                    else
                    {
                        denis.spriteEffect = SpriteEffects.None;
                        denisDirection = Direction.Right;
                    }
                }
                
                denis.Update(gameTime);
            }
        }

        public void UpdateAliens(GameTime gameTime)
        {
            if (alien.alive)
            {
                // When the alien passes its destination in its direction of travel, it asks the
                // range for a new one and reverses if the new one is still behind it. The fixed
                // limits 52 and 737 turn it back regardless of destination.
                if (alien.velocity.X > 0)
                {
                    if (alien.position.X > alien.range.destination)
                    {
                        alien.range.GetNext();
                        if (alien.position.X > alien.range.destination)
                        {
                            alien.ReverseDirection();
                        }
                    }
                }
                else
                {
                    if (alien.position.X < alien.range.destination)
                    {
                        alien.range.GetNext();
                        if (alien.position.X < alien.range.destination)
                        {
                            alien.ReverseDirection();
                        }
                    }
                }

                // Reset values so now matter what, the alien will get spawn
                // to his new destination
                if (alien.position.X >= 737f && alien.velocity.X > 0)
                {
                    alien.ReverseDirection();
                }
                if (alien.position.X <= 52f && alien.velocity.X < 0)
                {
                    alien.ReverseDirection();
                }
                alien.Update(gameTime);
            }
        }
        #endregion

        #region Bomb Handling
        //All level logic goes here...
        public void DropBomb()
        {
            // Releases a copy of nextBomb, rolls whether it is a dud and which power-up it
            // carries, updates the level counters, stores it in the first dead slot or appends it,
            // and prepares the next hanging bomb.
            Bomb tempBomb;
            
            int tempIndex = -1;
            int specialPowerUp = 0;
            // No bombs are released while an explosion chain is running.
            if (explodeBlackBombs)
            {
                return;
            }

            nextBomb.Animate = true;

            debugInfo.bombRecHeight = nextBomb.rect.Height;
            debugInfo.bombRecWidth = nextBomb.rect.Width;

            // Find any dead bombs, reinit them at the current alien position
            foreach (Bomb b in bombs)
            {
                if (!b.alive)
                {
                    tempIndex = bombs.IndexOf(b);
                    break;
                }
            }

            // A copy is released so nextBomb can be replaced without touching the falling bomb.
            tempBomb = nextBomb.GetCopy();
            tempBomb.RandomizeVelocity();
            // From level 2 on, the horizontal speed is the current wind, so bombs drift with the
            // weather.
            if (gameLevel > 1)
                tempBomb.velocity.X = weather.windSpeed.X;


            tempBomb.alive = true;
            tempBomb.ResetAnimation();
            tempBomb.autoFade = false;
            tempBomb.drawColor.A = 255;
            tempBomb.sound = bombSoundBank;

            // Dud Bombs...
            if (rand.Next(1, 100) < 15)
            {
                
                // Random.Next(1, 100) gives 1 to 99, so 14 of 99 values, about 14 percent, make a
                // dud.
                tempBomb.Animate = false;
                tempBomb.isDud = true;
                if (tempBomb.GetType().Name == "BlackBomb")
                {
                    // Power-up roll from 1 to 99: below 50 a plain dud (frame 0), 50 to 79 a
                    // detonator (frame 1), 80 to 94 a speed boost (frame 3), 95 to 99 an extra man
                    // (frame 2). AddScore reads the frame back.
                    specialPowerUp = rand.Next(1, 100);
                    tempBomb.sprite = dudBombTexture;
                    if (specialPowerUp < 50)
                        tempBomb.SetFrame(0);
                    else if (specialPowerUp < 80)
                        tempBomb.SetFrame(1);
                    else if (specialPowerUp < 95)
                        tempBomb.SetFrame(3);
                    else
                        tempBomb.SetFrame(2);
                }
                else
                {
                    // A dud smoke bomb keeps the smoke sprite without animation; isDud is what
                    // tells it apart.
                    tempBomb.sprite = smokeBomb.sprite;
                }
            }
            else
            {
                tempBomb.Animate = true;
                tempBomb.isDud = false;
            }

            // Only live black bombs count toward the level quota; live smoke bombs and duds are
            // counted separately for the summary.
            if (tempBomb.GetType().Name == "BlackBomb" && tempBomb.isDud == false)
            {
                currentBlackBombCount++;
                tempBomb.sprite = blackBomb.sprite;
            }
            else if (tempBomb.GetType().Name == "SmokeBomb" && tempBomb.isDud == false)
            {
                tempBomb.sprite = smokeBomb.sprite;
                levelSummary.levelData[gameLevel].smokeBombsCount++;
            }
            else if (tempBomb.isDud == true)
            {
                levelSummary.levelData[gameLevel].dudsBombsCount++;

            }
            //Clone our next bomb into this one.  Strange that the object
            // has enough information to do this.

            // Initialize if necessary.
            if (tempIndex != -1)
            {
                // Reusing a dead slot keeps the collection from growing; the slot receives another
                // copy of tempBomb.
                bombs[tempIndex] = tempBomb.GetCopy();
            }
            else
            {
                bombs.Add(tempBomb);
            }

            // Now we need to prepare the next bomb.  
            if (currentBlackBombCount < levelSummary.levelData[gameLevel].blackBombsCount)
            {

                // Next bomb type: Random.Next(0, 100) <= 70 holds for 71 of 100 values, so about
                // 71 percent black and 29 percent smoke. Once the quota is reached, no next bomb
                // is shown.
                if ((rand.Next(0, 100) <= 70))
                {
                    
                    nextBomb = blackBomb.GetCopy();
                }
                else
                {
                   
                    nextBomb = smokeBomb.GetCopy();
                    nextBomb.sprite = smokeBombTexture;
                }
                nextBomb.Animate = false;
                nextBomb.alive = false;
            }
            else
            {
                nextBomb.alive = false;
            }

            debugInfo.bombCount = bombs.Count;

        }

       public void SortBombExplosionOrder()
        {
            // Sorts by y descending, so the bombs closest to the ground blow up first. Explosions
            // record indexes into this sorted order.
            bombs.Sort((b1, b2) => b2.position.Y.CompareTo(b1.position.Y));
        }

        public void ExplodeBombs(GameTime gameTime)
        {
            // Every 150 ms this turns the first eligible live bomb in the list into an explosion,
            // so a chain of n bombs takes about n × 150 ms. Smoke bombs without a cloud get a red
            // puff that grows from scale 0.1 to 0.5, and black bombs, live or dud, get a random
            // explosion sheet. Smoke bombs that already have a cloud are skipped.
            Vector2 bombSize;
            Vector2 explosionSize;
            Explosion explosion;

            bombSize = new Vector2(34f, 66f);
            explosionSize = new Vector2(64f, 64f);
            int aliveBombCount = bombs.AliveCount;

            

            // set a delay for the next explosion
            timeSinceLastExplosion += gameTime.ElapsedGameTime.Milliseconds;

            // if the delay has been met, explode the bomb
            if (timeSinceLastExplosion >= timeSinceLastExplosionDelay)
            {
                timeSinceLastExplosion -= timeSinceLastExplosionDelay;

                // Explode those pesky black bombs!!!!
                // We're checking for Dud here and not in the Update Explosion to 
                // save the process overhead.
                foreach (Bomb bomb in bombs)
                {
                    if (bomb.alive)
                    {
                        if (bomb.GetType().Name == "SmokeBomb" && 
                            GetCloud((SmokeBomb)bomb) == null)
                        {
                            // An exploded bomb is taken off the counters as if it had left the
                            // screen, so after a death the quota is refilled by later drops.
                            RemoveBombFromPlayerStats(bomb);
                            explosion = new Explosion();
                            explosion.sprite = smokeCloudTexture;
                            explosion.millisecondsPerFrame = 30;
                            explosion.scale = 0.1f;
                            explosion.autoIncrementScale = true;
                            explosion.autoIncrementScaleAmount = 0.02f;
                            explosion.autoIncrementScaleMax = 0.5f;
                            explosion.position.Y = bomb.position.Y;
                            explosion.position.X = bomb.position.X;
                            // Random tilt from 0 to 4.4 in steps of 0.1.
                            explosion.rotation = rand.Next(0, 45) * .1f;
                            explosion.Animate = false;
                            explosion.loopAnimiation = false;
                            explosion.drawColor = Color.Red;
                            explosion.alive = true;
                            otherSoundBank.PlayCue("Mouth pop");
                            // Link the explosion to the bomb it is exploding
                            // We'll need this info later to put just one 
                            // rocket boost back to the player.
                            explosion.bombIndex = bombs.IndexOf(bomb);

                            explosions.Add(explosion);
                            padVibrator.Start();
                            break;
                        }
                        
                        else if (bomb.GetType().Name == "BlackBomb")
                        {
                            RemoveBombFromPlayerStats(bomb);
                            explosion = new Explosion();
                            explosion.sprite = explosionTexture[rand.Next(0, explosionTexture.Count)];
                            explosion.frameSize = new Point(64, 64);
                            explosion.sheetSize = new Point(4, 4);
                            explosion.millisecondsPerFrame = 35;
                            // Random.Next(1, 4) gives an integer scale of 1, 2 or 3.
                            explosion.scale = rand.Next(1, 4);
                            // Centres the scaled 64-pixel explosion on the 34 by 66 bomb: for
                            // scale 2 it sits at the bomb's y - 31 and x - 47.
                            explosion.position.Y = bomb.position.Y + bombSize.Y / 2 - (explosionSize.Y * explosion.scale) / 2;
                            explosion.position.X = bomb.position.X + bombSize.X / 2 - (explosionSize.X * explosion.scale) / 2;
                            explosion.Animate = true;
                            explosion.loopAnimiation = false;


                            explosion.alive = true;

                            // The louder cue plays when this is the only live bomb.
                            if (aliveBombCount == 1)
                            {
                                otherSoundBank.PlayCue("Bomb explosion #1-Loud");
                            }
                            else
                            {
                                otherSoundBank.PlayCue("Bomb explosion #1");
                            }

                            // Link the explosion to the bomb it is exploding
                            // We'll need this info later to put just one 
                            // rocket boost back to the player.
                            explosion.bombIndex = bombs.IndexOf(bomb);

                            explosions.Add(explosion);
                            padVibrator.Start();
                            break;
                        }

                    }
                }
            }
        }

        public void IgniteSmokeBomb(SmokeBomb bomb)
        {
            // Creates a cloud at the bomb's position plus (6, 20), linked to the bomb and carrying
            // the current wind. It overwrites the first finished cloud when there is one
            // (createNew is set in that case), otherwise it appends. The bomb loses its fuse
            // sprite and stops.
            SmokeBombCloud temp;
            bool createNew = false;
            int index = -1;
            
            // Locate an unused cloud if there is one available.
            foreach (SmokeBombCloud cloud in SmokeBombClouds)
            {
                if (!cloud.inProgress)
                {
                    createNew = true;
                    index = SmokeBombClouds.IndexOf(cloud);
                    break;
                }
            }

            temp = new SmokeBombCloud(this.GraphicsDevice,smokeCloudTexture,
                50,new Vector2(bomb.position.X+6,bomb.position.Y + 20));
            
            
            temp.Start();
            temp.windX = weather.windSpeed.X;
            temp.bomb = bomb;
            bomb.sprite = smokeBombNoFuse;
            bomb.velocity = new Vector2(0, 0);

            if (createNew)
            {
                SmokeBombClouds[index] = temp;
            }
            else
            {
                SmokeBombClouds.Add(temp);
            }
            debugInfo.smokeCloudCount = SmokeBombClouds.Count;
        }

        public void ReclaimBombs()
        {
            // Kills every bomb without touching the counters; the cheat path then restarts the
            // level with a fresh count.
            foreach (Bomb bomb in bombs)
            {
                bomb.alive = false;
            }
        }

        public void PlayerDied()
        {
            
            // Starts the death sequence. The explosion chain is primed to fire at once, lowest
            // bombs first, the alien and the hanging bomb vanish, smoke stops and a life is taken.
            // Update restarts or ends the game once the chain is over.
            explodeBlackBombs = true;
            denisDied = true;
            alien.alive = false;
            nextBomb.alive = false;
            // Kill 'em all.
            timeSinceLastExplosion = timeSinceLastExplosionDelay;
            SortBombExplosionOrder();
            StopAllSmokeBombs();
            // force the score to finish complleting.
            scoreKeeper.ForceStop();
            // Speed power-ups are lost on death.
            denisSpeedBoostValue = 2.0f;
            if (!cheatMode)
                scoreKeeper.livesRemaining--;
            levelTransitioner.Reset();
            
        }


        public void RemoveBombFromPlayerStats(Bomb bomb)
        {
            // Reverses the counting DropBomb did for one bomb; duds of both types fall into the
            // last branch.
            if (bomb.GetType().Name == "BlackBomb"
                    && (bomb.isDud == false))
            {
                currentBlackBombCount--;
            }
            else if (bomb.GetType().Name == "SmokeBomb"
                    && (bomb.isDud == false))
            {
                levelSummary.levelData[gameLevel].smokeBombsCount--;

            }
            else
            {
                // Prolly power ups or something.
                levelSummary.levelData[gameLevel].dudsBombsCount--;

            }            
        }

        public bool smokeCloudsDone()
        {
            // True when no cloud is in progress, including when there are none.
            bool result = true;

            foreach (SmokeBombCloud cloud in SmokeBombClouds)
            {
                if (cloud.inProgress)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        public void StopAllSmokeBombs()
        {
            // Stop bombs
            foreach (Bomb bomb in bombs)
            {
                // Only dud smoke bombs are killed here; live smoke bombs stay alive, while every
                // cloud is told to stop.
                if (bomb.GetType().Name == "SmokeBomb")
                {
                    if (bomb.isDud)
                    {
                        bomb.alive = false;
                    }
                }
            }
            foreach (SmokeBombCloud cloud in SmokeBombClouds)
            {
                cloud.Stop();
            }

        }
        #endregion
        #endregion

        #region Setup For New Game:/Level
       
        // Setup all the initial values and stuff that each new game requires.
        public void SetUpLevel()
        {

            // Used to Spice things up on harder setting
            float difficultyFactor = ((float)difficultySetting * .3f) + 1;

            // Applies the level table: weather, time of day, alien patrol range, bomb fall-speed
            // ranges and drop delays, which are then scaled by difficultyFactor. Level 0 is the
            // title state and resets the score, lives (3) and detonators (3).
            switch (gameLevel)
            {
                case 0:
                    showTitlePage = true;
                    gameInProgress = false;
                    alien.alive = false;
                    denis.alive = false;
                    denisSpeedBoostValue = 2.0f;
                    nextBomb.alive = false;
                    scoreKeeper.Reset();
                    scoreKeeper.alive = false;
                    scoreKeeper.livesRemaining = 3;
                    scoreKeeper.detonatorCount = 3;
                    // Starting at -1 means the first extra life needs 10,001 points.
                    scoreTracker = -1;
                    denis.position.X = this.GraphicsDevice.Viewport.Width / 2;
                    weather.WeatherType = WeatherMaker.WeatherTypes.Sunny;
                    background.time = Background.TimesofDay.Noon;
                    streetLights.showLights = false;

                    blackBomb.minVelocity.Y = 0;
                    blackBomb.maxVelocity.Y = 0;
                    smokeBomb.minVelocity.Y = 0;
                    smokeBomb.maxVelocity.Y = 0;

                    break;

                case 1:
                    weather.WeatherType = WeatherMaker.WeatherTypes.Sunny;
                    background.time = Background.TimesofDay.Noon;
                    // Only level 1 places the alien and picks its first destination; later levels
                    // keep its position and only change the range.
                    alien.position = new Vector2(420.0f, 148.0f);
                    alien.range.min = BuildingOne.X;
                    alien.range.max = BuildingOne.Y;
                    alien.range.GetNext();

                    blackBomb.minVelocity.Y = 1f;
                    blackBomb.maxVelocity.Y = 2f;
                    smokeBomb.minVelocity.Y = 1f;
                    smokeBomb.maxVelocity.Y = 1.5f;
                    
                    timeSinceLastBombDropDelayMin = 400;
                    timeSinceLastBombDropDelayMax = 800;

                    break;

                case 2:
                    weather.WeatherType = WeatherMaker.WeatherTypes.PartlyCloudy_LightWind;
                    background.time = Background.TimesofDay.Noon;
                    alien.range.min = BuildingOneAndTwo.X;
                    alien.range.max = BuildingOneAndTwo.Y;

                    blackBomb.minVelocity.Y = 1f;
                    blackBomb.maxVelocity.Y = 1.5f;
                    smokeBomb.minVelocity.Y = 1.5f;
                    smokeBomb.maxVelocity.Y = 2.0f;
                    timeSinceLastBombDropDelayMin = 400;
                    timeSinceLastBombDropDelayMax = 700;
                    break;

                case 3:
                    weather.WeatherType = WeatherMaker.WeatherTypes.LightRain;
                    background.time = Background.TimesofDay.Noon;
                    alien.range.min = BuildingTwoAndThree.X;
                    alien.range.max = BuildingTwoAndThree.Y;

                    blackBomb.minVelocity.Y = 1.5f;
                    blackBomb.maxVelocity.Y = 2f;
                    smokeBomb.minVelocity.Y = 2f;
                    smokeBomb.maxVelocity.Y = 3.5f;

                    timeSinceLastBombDropDelayMin = 400;
                    timeSinceLastBombDropDelayMax = 650;
                    break;

                case 4:
                    weather.WeatherType = WeatherMaker.WeatherTypes.ModerateRain;
                    background.time = Background.TimesofDay.Noon;
                    alien.range.min = BuildingOneTwoAndThree.X;
                    alien.range.max = BuildingOneTwoAndThree.Y;

                    blackBomb.minVelocity.Y = 2f;
                    blackBomb.maxVelocity.Y = 2.5f;
                    smokeBomb.minVelocity.Y = 2.5f;
                    smokeBomb.maxVelocity.Y = 3f;

                    timeSinceLastBombDropDelayMin = 400;
                    timeSinceLastBombDropDelayMax = 600;
                    break;

                case 5:
                    background.time = Background.TimesofDay.Night;
                    weather.WeatherType = WeatherMaker.WeatherTypes.PartlyCloudy;
                    // Night levels also pass the background's night colour to the weather.
                    weather.ForceColorChange(background.GetColor(background.time));
                    alien.range.min = BuildingOneTwoAndThree.X;
                    alien.range.max = BuildingOneTwoAndThree.Y;

                    blackBomb.minVelocity.Y = 2.5f;
                    blackBomb.maxVelocity.Y = 3f;
                    smokeBomb.minVelocity.Y = 3f;
                    smokeBomb.maxVelocity.Y = 3.5f;

                    timeSinceLastBombDropDelayMin = 400;
                    timeSinceLastBombDropDelayMax = 550;
                    break;

                case 6:
                    weather.WeatherType = WeatherMaker.WeatherTypes.PartlyCloudy_HighWind;
                    background.time = Background.TimesofDay.Noon;
                    alien.range.min = BuildingOneTwoAndThree.X;
                    alien.range.max = BuildingOneTwoAndThree.Y;

                    blackBomb.minVelocity.Y = 3.5f;
                    blackBomb.maxVelocity.Y = 4f;
                    smokeBomb.minVelocity.Y = 4f;
                    smokeBomb.maxVelocity.Y = 4.5f;

                    timeSinceLastBombDropDelayMin = 350;
                    timeSinceLastBombDropDelayMax = 400;
                    break;

                case 7:
                    background.time = Background.TimesofDay.Evening;
                    weather.WeatherType = WeatherMaker.WeatherTypes.Storm;
                    alien.range.min = BuildingOneTwoAndThree.X;
                    alien.range.max = BuildingOneTwoAndThree.Y;

                    blackBomb.minVelocity.Y = 4f;
                    blackBomb.maxVelocity.Y = 4.5f;
                    smokeBomb.minVelocity.Y = 4.5f;
                    smokeBomb.maxVelocity.Y = 5f;

                    timeSinceLastBombDropDelayMin = 300;
                    timeSinceLastBombDropDelayMax = 400;
                    break;

                case 8:
                    background.time = Background.TimesofDay.Night;
                    weather.WeatherType = WeatherMaker.WeatherTypes.PartlyCloudy_HighWind;
                    weather.ForceColorChange(background.GetColor(background.time));
                    alien.range.min = BuildingOneTwoAndThree.X;
                    alien.range.max = BuildingOneTwoAndThree.Y;

                    blackBomb.minVelocity.Y = 5f;
                    blackBomb.maxVelocity.Y = 5.5f;
                    smokeBomb.minVelocity.Y = 5.5f;
                    smokeBomb.maxVelocity.Y = 6f;

                    timeSinceLastBombDropDelayMin = 250;
                    timeSinceLastBombDropDelayMax = 300;
                    break;

                case 9:
                    background.time = Background.TimesofDay.Noon;
                    weather.WeatherType = WeatherMaker.WeatherTypes.Sunny;
                    alien.range.min = BuildingOneTwoAndThree.X;
                    alien.range.max = BuildingOneTwoAndThree.Y;

                    blackBomb.minVelocity.Y = 5.5f;
                    blackBomb.maxVelocity.Y = 6f;
                    smokeBomb.minVelocity.Y = 6.5f;
                    smokeBomb.maxVelocity.Y = 7f;

                    timeSinceLastBombDropDelayMin = 150;
                    timeSinceLastBombDropDelayMax = 200;
                    break;

                case 10:
                    background.time = Background.TimesofDay.Night;
                    weather.WeatherType = WeatherMaker.WeatherTypes.Huricane;
                    weather.ForceColorChange(background.GetColor(background.time));

                    alien.range.min = BuildingOneTwoAndThree.X;
                    alien.range.max = BuildingOneTwoAndThree.Y;

                    blackBomb.minVelocity.Y = 6.5f;
                    blackBomb.maxVelocity.Y = 7f;
                    smokeBomb.minVelocity.Y = 7.5f;
                    smokeBomb.maxVelocity.Y = 8f;

                    timeSinceLastBombDropDelayMin = 300;
                    timeSinceLastBombDropDelayMax = 400;
                    break;

                default:
                    Console.WriteLine("Default case");
                    break;
            }

            // Hard on level 1 turns a black-bomb speed of 1 to 2 into 1.6 to 3.2, and delays of
            // 400 to 800 into 250 to 500 ms. The integer cast truncates, so on Medium 800 / 1.3
            // gives 615.
            blackBomb.minVelocity.Y = blackBomb.minVelocity.Y * difficultyFactor;
            blackBomb.maxVelocity.Y = blackBomb.maxVelocity.Y * difficultyFactor;
            smokeBomb.minVelocity.Y = smokeBomb.minVelocity.Y * difficultyFactor;
            smokeBomb.maxVelocity.Y = smokeBomb.maxVelocity.Y * difficultyFactor;
            // Delays still at 0 are left as they are.
            if (timeSinceLastBombDropDelayMin > 0)
            {
                timeSinceLastBombDropDelayMin = (int)(timeSinceLastBombDropDelayMin / difficultyFactor);
            }
            if (timeSinceLastBombDropDelayMax > 0)
            {
                timeSinceLastBombDropDelayMax = (int)(timeSinceLastBombDropDelayMax / difficultyFactor);
            }
            if (gameLevel == 0)
            {
                showTitlePage = true;
                gameInProgress = false;
                
            }
            else
            {
                
                showTitlePage = false;
                gameInProgress = true;
                if (gameLevel == 1)
                {
                    alien.alive = true;
                }
                
            }

        }

        public void SetupWeather(int level)
        {

        }

        public void PauseGame()
        {
            // May not work because it's all in the Update.
            if (levelSummary.alive)
                return;
                
            // Stops the music and any weather cues that are playing, freezes the transitioner and
            // the score count-up, and selects Resume. A level summary in progress cannot be
            // paused.
            pausedMenu.selectedOption = 0;
            MediaPlayer.Pause();
            if (weather.rainCue != null && weather.rainCue.IsPlaying)
                weather.rainCue.Pause();
            if (weather.windCue != null && weather.windCue.IsPlaying)
                weather.windCue.Pause();
            if (weather.thunderCue != null && weather.thunderCue.IsPlaying)
                weather.thunderCue.Pause();

            levelTransitioner.Alive = false;
            scoreKeeper.ForceStop();
            gamePaused = true;

        }
        public void UnpauseGame()
        {
            // Resuming needs a signed-in profile. Without one the sign-in UI is shown and the game
            // stays paused. Only cues that were paused are resumed.
            if (gamer == null)
            {
                Guide.ShowSignIn(1, false);
            }
            else
            {
                gamePaused = false;
                levelTransitioner.Alive = true;
                MediaPlayer.Resume();
                if (weather.rainCue != null && weather.rainCue.IsPaused)
                    weather.rainCue.Resume();
                if (weather.windCue != null && weather.windCue.IsPaused)
                    weather.windCue.Resume();
                if (weather.thunderCue != null && weather.thunderCue.IsPaused)
                    weather.thunderCue.Resume();
            }
        }
        public void GotoMainMenu()
        {
            // The title music only starts when the volume is above 0, so at the muted start-up
            // SetStorageDevice starts it instead.
            if (MediaPlayer.Volume > 0)
                MediaPlayer.Play(Music[0]);

            gamePaused = false;
            gameInProgress = false;
            showTitlePage = true;
            
            // Reset level map removing any temp maps.
            gameLevel = 0;
            // Keeps record 0 and removes all level records, then clears record 0's counters so the
            // title state starts from zero.
            levelSummary.levelData.RemoveRange(1, levelSummary.levelData.Count - 1);
            levelSummary.levelData[0].blackBombsCount = 0;
            levelSummary.levelData[0].blackBombsCaught = 0;
            levelSummary.levelData[0].smokeBombsCount = 0;
            levelSummary.levelData[0].smokeBombsCaught = 0;
            levelSummary.levelData[0].dudsBombsCount = 0;
            levelSummary.levelData[0].dudsBombsCaught = 0;
            bombs = new Bombs();
            nextBomb.alive = false;



            // With gameLevel at 0, SetUpLevel resets the score, lives, detonators, weather and
            // time of day.
            SetUpLevel();
            levelTransitioner.Alive = false;
            if (gamer != null && gamer.Presence.PresenceMode != GamerPresenceMode.FightingTheForces)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.FightingTheForces;
            }
        }
        #endregion

        #region Menu Handling
        public void DrawSettingsScreen(GameTime gameTime)
        {
            Vector2 drawPoint;

            drawPoint = new Vector2();

            // Centred settings panel drawn at alpha 245, so the scene barely shows through.
            drawPoint.X = screenWidth / 2 - settingsTexture.Width / 2;
            drawPoint.Y = screenHeight / 2 - settingsTexture.Height / 2;
            spriteBatch.Draw(settingsTexture, drawPoint, new Color(255, 255, 255, 245));

            SettingsMenu.Draw(spriteBatch);
        }
        public void DrawControlsScreen(GameTime gameTime)
        {
            Color color = new Helper().GetRandomColor();
            spriteBatch.Draw(instructions, 
                new Vector2(this.GraphicsDevice.Viewport.Width * 0.5f - instructions.Width * 0.5f,
                this.GraphicsDevice.Viewport.Height * 0.5f - instructions.Height * 0.5f),
                Color.White);
            // Drawing decides which scroller runs: tab 0 the how-to-play text, 1 a static controls
            // picture, 2 the credits. The credits restart from the top whenever another tab is
            // shown.
            switch (ControlsScreen.selectedOption)
            {
                case 0:
                    howToPlayTextScroller.alive = true;
                    creditsScroller.alive = false;
                    creditsScroller.Reset();
                    break;
                case 1:
                    howToPlayTextScroller.alive = false;
                    creditsScroller.alive = false;
                    creditsScroller.Reset();
                    spriteBatch.Draw(player1Controls,
                    new Vector2(this.GraphicsDevice.Viewport.Width * 0.5f - player1Controls.Width * 0.5f,
                    this.GraphicsDevice.Viewport.Height * 0.5f - player1Controls.Height * 0.5f),
                    Color.White);
                    break;
                case 2:
                    if (howToPlayTextScroller.alive)
                    {
                        howToPlayTextScroller.alive = false;
                    }
                    if (!creditsScroller.alive)
                    {
                        creditsScroller.alive = true;
                    }
                    break;
            }
            // Title bar text.
            spriteBatch.DrawString(howToPlayFont,
                "Use LS or D-Pad to\r\nchange menu selection",
                new Vector2(200, 105),
                Color.Black);
            ControlsScreen.Draw(spriteBatch);
        }
        #endregion
    }
}
