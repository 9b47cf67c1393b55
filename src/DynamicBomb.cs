/*
 * Bomb types add a dud flag and a sound bank to the shared GameObject sprite state, and each type
 * can build a new instance that repeats the original's animation, position and motion fields one
 * by one. BlackBomb and SmokeBomb set their own frame size and sprite-sheet layout in their
 * constructors, so a fresh copy starts from that layout before the copied values replace it. Bombs
 * is a list of GameObject that reports how many of its items are alive by scanning them on each
 * read.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;


namespace BombsAway
{
    public class Bomb : GameObject
    {
        /// <summary>
        /// Assigned by reference in every GetCopy, so copies share one bank with the bomb they came
        /// from.
        /// </summary>
        public SoundBank sound;
        /// <summary>
        /// Runs when the static type is Bomb; it picks the subclass from the runtime type's simple
        /// name, so a SmokeBomb held in a Bomb variable still copies as a SmokeBomb, while any
        /// other derived type comes back as a plain Bomb.
        /// </summary>
        public Bomb GetCopy()
        {
            Bomb instance = new Bomb();
            if (GetType().Name == "BlackBomb")
            {
                instance = new BlackBomb();
            }
            else if (GetType().Name == "SmokeBomb")
            {
                instance = new SmokeBomb();
            }
            instance.isDud = isDud;
            instance.sound = sound;
            instance.alive = alive;
            instance.Animate = Animate;
            instance.center = center;
            instance.currentFrame = currentFrame;
            instance.frameSize = frameSize;
            instance.loopAnimiation = loopAnimiation;
            instance.millisecondsPerFrame = millisecondsPerFrame;
            instance.origPosition = origPosition;
            instance.position = position;
            instance.rotation = rotation;
            instance.scale = scale;
            instance.sheetSize = sheetSize;
            instance.sprite = sprite;
            instance.spriteEffect = spriteEffect;
            instance.timeSinceLastFrame = timeSinceLastFrame;
            instance.velocity = velocity;
            instance.minVelocity = minVelocity;
            instance.maxVelocity = maxVelocity;

            return instance;
        }
        public Boolean isDud = false;
    }
    public class BlackBomb : Bomb
    {
        /// <summary>
        /// Six 34×66 frames in one row, advanced every 50 ms and drawn at half scale; the bomb
        /// starts not alive.
        /// </summary>
        public BlackBomb()
        {
            frameSize = new Point(34, 66);
            sheetSize = new Point(6, 1);
            millisecondsPerFrame = 50;
            alive = false;
            scale = 0.5f; 
        }
        /// <summary>
        /// Hides Bomb.GetCopy, so it runs only when the variable's static type is BlackBomb; it
        /// copies the same fields as the base version.
        /// </summary>
        public BlackBomb GetCopy()
        {
            BlackBomb instance = new BlackBomb();
            instance.sound = sound;
            instance.isDud = isDud;
            instance.alive = alive;
            instance.Animate = Animate;
            instance.center = center;
            instance.currentFrame = currentFrame;
            instance.frameSize = frameSize;
            instance.loopAnimiation = loopAnimiation;
            instance.millisecondsPerFrame = millisecondsPerFrame;
            instance.origPosition = origPosition;
            instance.position = position;
            instance.rotation = rotation;
            instance.scale = scale;
            instance.sheetSize = sheetSize;
            instance.sprite = sprite;
            instance.spriteEffect = spriteEffect;
            instance.timeSinceLastFrame = timeSinceLastFrame;
            instance.velocity = velocity;
            instance.minVelocity = minVelocity;
            instance.maxVelocity = maxVelocity;
            return instance;
        }
    }

    public class SmokeBomb : Bomb
    {
        public SmokeBomb()
        {
            // Same layout as BlackBomb, but with 28×52 frames.
            frameSize = new Point(28, 52);
            sheetSize = new Point(6, 1);
            millisecondsPerFrame = 50;
            alive = false;
            scale = 0.5f; 
        }
        public SmokeBomb GetCopy()
        {
            SmokeBomb instance = new SmokeBomb();
            instance.isDud = isDud;
            instance.sound = sound;
            instance.alive = alive;
            instance.Animate = Animate;
            instance.center = center;
            instance.currentFrame = currentFrame;
            instance.frameSize = frameSize;
            instance.loopAnimiation = loopAnimiation;
            instance.millisecondsPerFrame = millisecondsPerFrame;
            instance.origPosition = origPosition;
            instance.position = position;
            instance.rotation = rotation;
            instance.scale = scale;
            instance.sheetSize = sheetSize;
            instance.sprite = sprite;
            instance.spriteEffect = spriteEffect;
            instance.timeSinceLastFrame = timeSinceLastFrame;
            instance.velocity = velocity;
            instance.minVelocity = minVelocity;
            instance.maxVelocity = maxVelocity;
            return instance;
        }
    }

    public class Bombs : List<GameObject>
    {
        public int AliveCount
        {
            // Recounted on every read by walking the whole list; an empty list gives 0.
            get { return GetAliveCount(); }

        }
        private int GetAliveCount()
        {
            int numberAlive = 0;
            foreach (GameObject bomb in this)
            {
                if (bomb.alive)
                    numberAlive++;
            }
            return numberAlive;
        }
    }
}
