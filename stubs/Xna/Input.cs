// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Input (the game pad device), see README.md.
// Pad One is connected and its state is set by standard input (Game.Run) or by a test
// (XnaStandIn.StandIn.SetPad); pads Two to Four are not connected.
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    public enum Buttons { A, B, X, Y, Back, Start, LeftShoulder, RightShoulder, DPadUp, DPadDown, DPadLeft, DPadRight }

    public struct GamePadButtons
    {
        readonly int pressed;

        internal GamePadButtons(int pressed) { this.pressed = pressed; }

        internal ButtonState Of(Buttons button)
        {
            return (pressed & (1 << (int)button)) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }

        public ButtonState A { get { return Of(Buttons.A); } }
        public ButtonState B { get { return Of(Buttons.B); } }
        public ButtonState X { get { return Of(Buttons.X); } }
        public ButtonState Back { get { return Of(Buttons.Back); } }
        public ButtonState Start { get { return Of(Buttons.Start); } }
        public ButtonState LeftShoulder { get { return Of(Buttons.LeftShoulder); } }
        public ButtonState RightShoulder { get { return Of(Buttons.RightShoulder); } }
    }

    public struct GamePadDPad
    {
        readonly GamePadButtons buttons;

        internal GamePadDPad(GamePadButtons buttons) { this.buttons = buttons; }

        public ButtonState Up { get { return buttons.Of(Buttons.DPadUp); } }
        public ButtonState Down { get { return buttons.Of(Buttons.DPadDown); } }
        public ButtonState Left { get { return buttons.Of(Buttons.DPadLeft); } }
        public ButtonState Right { get { return buttons.Of(Buttons.DPadRight); } }
    }

    public struct GamePadThumbSticks
    {
        readonly Vector2 left;

        internal GamePadThumbSticks(Vector2 left) { this.left = left; }

        public Vector2 Left { get { return left; } }
    }

    public struct GamePadTriggers
    {
        readonly float left, right;

        internal GamePadTriggers(float left, float right) { this.left = left; this.right = right; }

        public float Left { get { return left; } }
        public float Right { get { return right; } }
    }

    /// <summary>
    /// The default state is a pad that is not connected, with everything released.
    /// </summary>
    public struct GamePadState
    {
        readonly bool connected;
        readonly GamePadButtons buttons;
        readonly GamePadThumbSticks thumbSticks;
        readonly GamePadTriggers triggers;

        /// <summary>
        /// The right thumbstick is dropped here, while XNA's GamePadState keeps both sticks; only
        /// the left stick can be read back.
        /// </summary>
        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger,
                            params Buttons[] buttons)
        {
            int pressed = 0;
            foreach (Buttons button in buttons) pressed |= 1 << (int)button;
            connected = true;
            this.buttons = new GamePadButtons(pressed);
            thumbSticks = new GamePadThumbSticks(leftThumbStick);
            triggers = new GamePadTriggers(leftTrigger, rightTrigger);
        }

        public bool IsConnected { get { return connected; } }
        public GamePadButtons Buttons { get { return buttons; } }
        public GamePadDPad DPad { get { return new GamePadDPad(buttons); } }
        public GamePadThumbSticks ThumbSticks { get { return thumbSticks; } }
        public GamePadTriggers Triggers { get { return triggers; } }
    }

    public static class GamePad
    {
        internal static readonly GamePadState[] States = new GamePadState[4];
        internal static readonly float[,] Motors = new float[4, 2];

        /// <summary>
        /// XNA reads the controller; this stub returns the state kept in States, so a pad that
        /// nothing has set reads as not connected.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return States[(int)playerIndex];
        }

        /// <summary>
        /// Keeps the two motor speeds; false for a pad that is not connected.
        /// </summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            if (!States[(int)playerIndex].IsConnected) return false;
            Motors[(int)playerIndex, 0] = leftMotor;
            Motors[(int)playerIndex, 1] = rightMotor;
            return true;
        }
    }
}
