using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace BombsAway
{
    /// <summary>
    /// Gives short rumble pulses that alternate between the left and right motors, each shutting
    /// off after its delay in milliseconds.
    /// </summary>
    public class PadVibrator : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public PlayerIndex controllingPlayer;
        bool leftActive = false;
        bool rightActive = false;

        public int timeSinceLastLeftChange = 0;
        public int timeSinceLastRightChange = 0;
        
        public int leftShutOffDelay = 200;
        public int rightShutOffDelay = 200;

        public PadVibrator(Game game)
            : base(game)
        {
         
        }

        /// <summary>
        /// Each call switches motors: the first call drives the left one, and the next drives the
        /// right. A third call while right is active does nothing, because then leftActive is
        /// false.
        /// </summary>
        public void Start()
        {
            if(!leftActive)
            {
                GamePad.SetVibration(controllingPlayer, 1f, 0f);
                leftActive = true;
                rightActive = false;
                timeSinceLastLeftChange = 0;
            }
            else if (!rightActive)
            {
                GamePad.SetVibration(controllingPlayer, 0f, 1f);
                leftActive = false;
                rightActive = true;
                timeSinceLastRightChange = 0;

            }
        }

        public void Stop()
        {
            // Stop keeps whichever single motor is still flagged active, and silences the pad only
            // when neither (or both) is flagged.
            if(leftActive && !rightActive)
            {
                GamePad.SetVibration(controllingPlayer, 1f, 0f);
            }
            else if(!leftActive && rightActive)
            {
                GamePad.SetVibration(controllingPlayer, 0f, 1f);
            }
            else
            {
                GamePad.SetVibration(controllingPlayer, 0f, 0f);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if(leftActive)
            {
                timeSinceLastLeftChange += gameTime.ElapsedGameTime.Milliseconds;
                // Each pulse times from zero, as Start resets its timer, and the motor flag is
                // cleared before Stop so that Stop picks the silent branch.
                if (timeSinceLastLeftChange > leftShutOffDelay)
                {
                    timeSinceLastLeftChange -= leftShutOffDelay;
                    leftActive = false;
                    Stop();
                }
            }
            else if(rightActive)
            {
                timeSinceLastRightChange += gameTime.ElapsedGameTime.Milliseconds;
                if (timeSinceLastRightChange > rightShutOffDelay)
                {
                    timeSinceLastRightChange -= rightShutOffDelay;
                    rightActive = false;
                    Stop();
                }
            }
            else
            {
                Stop();
            }
        }

    }
}
