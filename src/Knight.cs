/*
 * The player sprite, steered by the arrow keys, which swings its sword with Left Control. Each
 * Update reads the keyboard once and sets speed, direction, facing and walk frame from it. It then
 * runs the two-state machine and passes speed and direction to Sprite.Update to move. Movement
 * runs before the state switch in both states, so the knight can keep walking while a swing plays.
 * State changes count Update calls, not time, and LoadContent must run first to load the textures
 * and the swing sound.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace Fireball
{
    class Knight : Sprite
    {
        #region Constants
        private const int KNIGHT_SPEED = 160;
        private const int MOVE_UP = -1;
        private const int MOVE_DOWN = 1;
        private const int MOVE_LEFT = -1;
        private const int MOVE_RIGHT = 1;
        #endregion

        private enum State
        {
            Walking,
            Swinging
        }

        #region Variables
        private State mCurrentState;

        private Vector2 mDirection = Vector2.Zero;
        private Vector2 mSpeed = Vector2.Zero;
        private int timeSinceSwing;
        private int walkCount;
        private KeyboardState mPreviousKeyboardState;
        private SoundEffect swingSound;
        private SoundEffectInstance swingClip;
        private Texture2D mSwingTexture;
        private Texture2D mStepTexture;
        private Texture2D mWalkTexture;
        private SpriteEffects mEffect;
        private ContentManager mContentManager;
        #endregion

        public Knight(string theAssetName, Vector2 initPos)
            : base(theAssetName, initPos)
        {
        }
        public bool touchEnemy()
        {
            switch (mCurrentState)
            {
                case State.Swinging: return true;
            }
            return false;
        }
        /// <summary>
        /// Shifts X by pushback: false moves it left and true moves it right, the reverse of
        /// Gangster.takeHit.
        /// </summary>
        public void takeHit(int pushback, bool direction)
        {
            if (!direction)
            {
                Position.X -= pushback;
            }
            else
            {
                Position.X += pushback;
            }
        }
        public void LoadContent(ContentManager theContentManager)
        {
            mContentManager = theContentManager;
            base.LoadContent(theContentManager);
            mSwingTexture = theContentManager.Load<Texture2D>("Knight Stance 2.png");
            mStepTexture = theContentManager.Load<Texture2D>("Knight Stance 3.png");
            // This must follow base.LoadContent, which sets mSpriteTexture. It is the standing
            // frame that the walk animation returns to.
            mWalkTexture = mSpriteTexture;
            mCurrentState = State.Walking;
            mEffect = SpriteEffects.None;
            walkCount = 0;
            timeSinceSwing = 0;
            swingSound = theContentManager.Load<SoundEffect>("strike");
            swingClip = swingSound.CreateInstance();
            swingClip.IsLooped = false;
        }
        public void Update(GameTime theGameTime)
        {
            // The keyboard is read once per call and passed down, so movement and sword checks see
            // the same snapshot.
            KeyboardState CurrentKeyboardState = Keyboard.GetState();

            UpdateMovement(CurrentKeyboardState);
            switch (mCurrentState)
            {
                case State.Walking:
                    UpdateSword(theGameTime, CurrentKeyboardState);
                    break;

                case State.Swinging:
                    SwingSword(theGameTime, CurrentKeyboardState);
                    break;
            }
            mPreviousKeyboardState = CurrentKeyboardState;
            Update(theGameTime, mSpeed, mDirection);
        }

        private void UpdateMovement(KeyboardState aCurrentKeyboardState)
        {
            // Cleared on each call, so letting go of every arrow key stops the knight, and an axis
            // with no key held stays at zero.
            mSpeed = Vector2.Zero;
            mDirection = Vector2.Zero;
            if (Position.X <= -10)
            {
                Position.X = -9;
            }
            else if (Position.X >= 765)
            {
                Position.X = 764;
            }
            // Left is tested first, so holding Left and Right together moves left. Up likewise
            // wins over Down.
            if (aCurrentKeyboardState.IsKeyDown(Keys.Left))
            {
                mSpeed.X = KNIGHT_SPEED;
                mDirection.X = MOVE_LEFT;
                mEffect = SpriteEffects.FlipHorizontally;
                walkCount += 1;
                // Walk cycle: counts 10 to 18 show the step texture, and the 19th count brings
                // back the standing frame and restarts the count. Both axes add to walkCount, so
                // diagonal walking animates twice as fast.
                if (walkCount > 9)
                {
                    mWalkTexture = mStepTexture;
                }
                if (walkCount > 18)
                {
                    mWalkTexture = mSpriteTexture;
                    walkCount = 0;
                }
            }
            else if (aCurrentKeyboardState.IsKeyDown(Keys.Right))
            {
                mSpeed.X = KNIGHT_SPEED;
                mDirection.X = MOVE_RIGHT;
                mEffect = SpriteEffects.None;
                walkCount += 1;
                if (walkCount > 9)
                {
                    mWalkTexture = mStepTexture;
                }
                if (walkCount > 18)
                {
                    mWalkTexture = mSpriteTexture;
                    walkCount = 0;
                }
            }
            // Vertical moves are refused once Y is at or below 250 going up, or at or above 425
            // going down. One call can still overshoot by one step, about 2.7 pixels at 60 updates
            // per second.
            if (aCurrentKeyboardState.IsKeyDown(Keys.Up) && Position.Y > 250)
            {
                mSpeed.Y = KNIGHT_SPEED;
                mDirection.Y = MOVE_UP;
                walkCount += 1;
                if (walkCount > 9)
                {
                    mWalkTexture = mStepTexture;
                }
                if (walkCount > 18)
                {
                    mWalkTexture = mSpriteTexture;
                    walkCount = 0;
                }
            }
            else if (aCurrentKeyboardState.IsKeyDown(Keys.Down) && Position.Y < 425)
            {
                mSpeed.Y = KNIGHT_SPEED;
                mDirection.Y = MOVE_DOWN;
                walkCount += 1;
                if (walkCount > 9)
                {
                    mWalkTexture = mStepTexture;
                }
                if (walkCount > 18)
                {
                    mWalkTexture = mSpriteTexture;
                    walkCount = 0;
                }
            }
        }
        private void UpdateSword(GameTime theGameTime, KeyboardState aCurrentKeyboardState)
        {
            // This counts every walking call, whether or not Control is held, so the cooldown runs
            // down on its own.
            timeSinceSwing += 1;
            if (aCurrentKeyboardState.IsKeyDown(Keys.LeftControl))
            {
                //knight swings sword
                if (timeSinceSwing > 80)
                {
                    mCurrentState = State.Swinging;
                    Size = new Rectangle(0, 0, (int)(mSwingTexture.Width * Scale), (int)(mSwingTexture.Height * Scale));
                    timeSinceSwing = 0;
                    swingClip.Play();
                }
            }
        }
        private void SwingSword(GameTime theGameTime, KeyboardState aCurrentKeyboardState)
        {
            timeSinceSwing += 1;
            // Ends the swing on its 26th call.
            if (timeSinceSwing > 25)
            {
                //knight done swinging sword
                mCurrentState = State.Walking;
            }
        }

        public override void Draw(SpriteBatch theSpriteBatch)
        {
            switch (mCurrentState)
            {
                case State.Walking:
                    base.Draw(theSpriteBatch, mWalkTexture, mEffect);
                    break;

                case State.Swinging:
                    // The swing texture is drawn directly, mirrored by mEffect so it faces the
                    // last horizontal direction pressed.
                    theSpriteBatch.Draw(mSwingTexture, Position, new Rectangle(0, 0, mSwingTexture.Width, mSwingTexture.Height), Color.White, 0, Vector2.Zero, Scale, mEffect, 0);
                    break;
            }
        }
    }
}
