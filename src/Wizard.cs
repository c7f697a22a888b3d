using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace Fireball
{
    /// <summary>
    /// Boss enemy that bobs up and down and fires fireballs left at a fixed rate while it has
    /// health.
    /// </summary>
    class Wizard : Sprite
    {
        private enum State
        {
            Walking,
        }

        const int WIZARD_SPEED = 160;
        const int MOVE_UP = -1;
        const int MOVE_DOWN = 1;
        const int MOVE_LEFT = -1;
        const int MOVE_RIGHT = 1;

        /// <summary>
        /// Frames between shots: with a fixed 60 Hz step this is a shot a little under
        /// once a second.
        /// </summary>
        const int FIRE_INTERVAL = 50;
        bool up;
        int timeSinceFire;
        /// <summary>
        /// Set to 2 in LoadContent; Game1 lowers it on hits, and at 0 the wizard stops firing.
        /// </summary>
        public int health;
        private State mCurrentState;

        private Vector2 mDirection = Vector2.Zero;
        private Vector2 mSpeed = Vector2.Zero;

        private KeyboardState mPreviousKeyboardState;

        // "Projectiles" collection might be a better name. This is where fireballs are stored.
        // Firing a fireball simply activates a fireball in this collection.
        public List<Fireball> mFireballs = new List<Fireball>();

        private ContentManager mContentManager;

        public Wizard(string theAssetName, Vector2 initPos) : base(theAssetName, initPos)
        {
        }

        /// <summary>
        /// Keeps the content manager so fireballs made later can load their texture. The fireball
        /// list is empty at the first call, so the loop only matters on reload.
        /// </summary>
        public void LoadContent(ContentManager theContentManager)
        {
            mContentManager = theContentManager;
            foreach (Fireball fb in mFireballs)
            {
                fb.LoadContent(theContentManager);
            }
            up = false;
            timeSinceFire = 0;
            health = 2;
            base.LoadContent(theContentManager);
        }

        public void Update(GameTime theGameTime)
        {
            KeyboardState aCurrentKeyboardState = Keyboard.GetState();

            UpdateMovement(aCurrentKeyboardState);
            UpdateFireball(theGameTime, aCurrentKeyboardState);

            mPreviousKeyboardState = aCurrentKeyboardState;

            Update(theGameTime, mSpeed, mDirection);
        }

        /// <summary>
        /// Moves down until Y passes 400, then up until below 250, so he bobs between those bounds
        /// and overshoots each by one frame's step.
        /// </summary>
        private void UpdateMovement(KeyboardState aCurrentKeyboardState)
        {
            if (mCurrentState == State.Walking)
            {
                mSpeed = Vector2.Zero;
                mDirection = Vector2.Zero;
                if (up == true)
                {
                    mSpeed.Y = WIZARD_SPEED;
                    mDirection.Y = MOVE_UP;
                    if (Position.Y < 250)
                    {
                        up = false;
                    }
                }
                else if (up == false)
                {
                    mSpeed.Y = WIZARD_SPEED;
                    mDirection.Y = MOVE_DOWN;
                    if (Position.Y > 400)
                    {
                        up = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fireballs keep updating even after the wizard is defeated, so shots already in flight
        /// finish their path.
        /// </summary>
        private void UpdateFireball(GameTime theGameTime, KeyboardState aCurrentKeyboardState)
        {
            foreach (Fireball fb in mFireballs)
            {
                fb.Update(theGameTime);
            }
            timeSinceFire++;
            if (timeSinceFire > FIRE_INTERVAL && health > 0)
            {
                ShootFireball();
                timeSinceFire = 0;
            }
        }

        /// <summary>
        /// Method to launch a fireball.
        /// </summary>
        private void ShootFireball()
        {
            // Can only shoot if the wizard is in the correct state.
            if (mCurrentState == State.Walking)
            {
                // Check whether all current fireballs are active, if they are, create a new one.
                bool create_fireball = true;
                // Reuses a hidden fireball before making a new one, so the list only grows while
                // all shots are still on screen.
                foreach (Fireball fb in mFireballs)
                {
                    if (fb.Visible == false)
                    {
                        create_fireball = false;
                        fb.Fire(                                        // Fire the first available fireball.
                            Position                                    // Wizard position used as initial position of the fireball.
                                + new Vector2(Size.Width / 2, Size.Height / 2) // Fireball will start from the middle of the wizard.
                                + new Vector2(-20, -20),                        // This little adjustment fixes it so that fireballs appear to come from "Hands"
                            new Vector2(200, 0),                        // Fireball velocity (speed)
                            new Vector2(MOVE_LEFT, 0)                   // Fireball direction
                        );
                        fb.contact = true;
                        break;                                          // Very important! Only 1 fireball should be activated here!
                    }
                }
                if (create_fireball == true)
                {
                    Fireball fb = new Fireball();                       // Create new fireball.
                    fb.LoadContent(mContentManager);                    // Load its content (Texture, etc).
                    fb.Fire(                                            // Fire it off with proper parameters.
                            Position                                    // Wizard position used as initial position of the fireball.
                                + new Vector2(Size.Width / 2, Size.Height / 2) // Fireball will start from the middle of the wizard.
                                + new Vector2(-20, -20),                        // This little adjustment fixes it so that fireballs appear to come from "Hands"
                            new Vector2(200, 200),                        // Fireball velocity (speed)
                            new Vector2(MOVE_LEFT, 0)                   // Fireball direction
                    );
                    mFireballs.Add(fb);                                 // Add fireball to the fireball queue.
                }
            }
        }

        public override void Draw(SpriteBatch theSpriteBatch)
        {
            foreach (Fireball fb in mFireballs)
            {
                fb.Draw(theSpriteBatch);
            }
            // Layer depth 0.9 puts the wizard in front of the background (1) and behind the
            // depth-0 sprites under BackToFront sorting.
            base.Draw(theSpriteBatch, 0.9f);
        }
    }
}
