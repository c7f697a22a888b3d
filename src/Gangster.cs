/*
 * An enemy sprite run by a four-state machine that advances once per Update call, counting calls
 * rather than elapsed time. It enters in Flying and slides sideways for 80 calls, then stays
 * Stunned for 51 calls before it starts Walking. While walking it steers toward the knight sprite
 * it is given, and it usually switches to Swinging for 26 calls once its swing counter allows it
 * and the knight is near. Each Update fills mSpeed and mDirection for Sprite.Update, and Draw
 * picks a texture from the same state. LoadContent must run first, because it loads the textures
 * and sets the starting state.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace Fireball
{
    class Gangster : Sprite
    {
        private const int GANGSTER_SPEED = 150;
        private const int MOVE_UP = -1;
        private const int MOVE_DOWN = 1;
        private const int MOVE_LEFT = -1;
        private const int MOVE_RIGHT = 1;
        public int health;
        private enum State
        {
            Flying,
            Walking,
            Stunned,
            Swinging
        }

        private State mCurrentState;
        private Vector2 mDirection = Vector2.Zero;
        private Vector2 mSpeed = Vector2.Zero;
        private int timeSinceSwing;
        private int walkCount;
        private Texture2D mSwingTexture;
        private Texture2D mStepTexture;
        private Texture2D mFlyingTexture;
        private Texture2D mWalkTexture;
        private SpriteEffects mEffect;
        private ContentManager mContentManager;
        private int stunCounter;
        private int flyTime;
        /// <summary>
        /// Sets the entry direction: true flies leftward with the image mirrored, false flies
        /// rightward unflipped.
        /// </summary>
        private bool rightSide;

        public Gangster(string theAssetName, Vector2 initPos, bool side)
            : base(theAssetName, initPos)
        {
            rightSide = side;
        }
        /// <summary>
        /// Returns true only while the gangster is Swinging; every other state gives false.
        /// </summary>
        public bool touchHero()
        {
            switch (mCurrentState)
            {
                case State.Swinging: return true;
            }
            return false;
        }
        public void stun()
        {
            mCurrentState = State.Stunned;
        }
        public bool notFlying()
        {
            if (mCurrentState == State.Flying)
            { return false; }
            else { return true; }
        }
        /// <summary>
        /// Shifts X by pushback: true moves it left and false moves it right. Knight.takeHit reads
        /// the flag the other way, so one flag value moves the two sprites in opposite directions.
        /// </summary>
        public void takeHit(int pushback, bool direction)
        {
            if (direction)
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
            mSwingTexture = theContentManager.Load<Texture2D>("Gangster 4.png");
            mStepTexture = theContentManager.Load<Texture2D>("Gangster 2.png");
            mFlyingTexture = theContentManager.Load<Texture2D>("Gangster 1.png");
            // This must come after base.LoadContent, because mSpriteTexture is only set there. It
            // is the standing frame that the step animation returns to.
            mWalkTexture = mSpriteTexture;

            mCurrentState = State.Flying;
            mEffect = SpriteEffects.None;
            walkCount = 0;
            timeSinceSwing = 0;
            health = 3;
            stunCounter = 0;
            flyTime = 0;
        }
        public void Update(GameTime theGameTime, Sprite knight)
        {
            // Cleared on every call so that only Walking moves the gangster through Sprite.Update.
            // Flying changes Position directly, while Stunned and Swinging stand still.
            mSpeed = new Vector2(0, 0);

            switch (mCurrentState)
            {
                case State.Flying:
                    if (rightSide)
                    {
                        // Scaled by elapsed time: at 1/60 s per call this is 150 × 0.0167 ≈ 2.5
                        // pixels, so 80 calls carry the gangster about 200 pixels.
                        Position.X -= GANGSTER_SPEED * (float)(theGameTime.ElapsedGameTime.TotalSeconds);
                        mEffect = SpriteEffects.FlipHorizontally;
                    }
                    else
                    { Position.X += GANGSTER_SPEED * (float)(theGameTime.ElapsedGameTime.TotalSeconds); }
                    flyTime += 1;
                    if (flyTime >= 80)
                    {
                        mCurrentState = State.Stunned;
                    }
                    break;
                case State.Stunned:
                    stunCounter += 1;
                    // The check passes on the 51st call. The counter is zeroed on leaving, so the
                    // next stun starts from zero.
                    if (stunCounter > 50)
                    {
                        mCurrentState = State.Walking;
                        stunCounter = 0;
                    }
                    break;
                case State.Walking:
                    UpdateMovement(knight);
                    WalkingUpdate(theGameTime, knight);
                    break;

                case State.Swinging:
                    SwingUpdate(theGameTime);
                    break;
            }
            Update(theGameTime, mSpeed, mDirection);
        }

        private void UpdateMovement(Sprite knight)
        {
            mSpeed = Vector2.Zero;
            mDirection = Vector2.Zero;
            // Keeps X between about -9 and 764, correcting it only after it has reached -10 or
            // 765.
            if (Position.X <= -10)
            {
                Position.X = -9;
            }
            else if (Position.X >= 765)
            {
                Position.X = 764;
            }
            // The gangster moves only when the horizontal gap is more than 45 pixels with the
            // knight to its left, or more than 40 with the knight to its right. Inside that gap it
            // holds still on X.
            if (Position.X > knight.Position.X && Position.X - knight.Position.X > 45)
            {
                mSpeed.X = GANGSTER_SPEED;
                mDirection.X = MOVE_LEFT;
                mEffect = SpriteEffects.FlipHorizontally;
                // Step animation: after 9 counts the step texture shows, and on the 19th count the
                // standing frame returns and the count restarts. The horizontal and vertical
                // branches share walkCount, so moving diagonally advances it twice per call.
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
            else if (Position.X < knight.Position.X && knight.Position.X - Position.X > 40)
            {
                mSpeed.X = GANGSTER_SPEED;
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
            // Y is handled on its own, so both axes can move at once at 150 pixels per second
            // each. MOVE_UP is -1 because screen Y grows downward.
            if (Position.Y > knight.Position.Y && Position.Y - knight.Position.Y > 45)
            {
                mSpeed.Y = GANGSTER_SPEED;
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
            else if (Position.Y < knight.Position.Y && knight.Position.Y - Position.Y > 45)
            {
                mSpeed.Y = GANGSTER_SPEED;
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
        private void WalkingUpdate(GameTime theGameTime, Sprite knight)
        {
            timeSinceSwing += 1;
            int rndSwing = new Random().Next(0, 100);
            // A swing is allowed only after more than 80 calls since the last one began. Swinging
            // itself uses 26 of those, so the gangster can swing again on its 55th walking call
            // after a swing.
            if (timeSinceSwing > 80)
            {
                // Both offsets must lie strictly between -100 and 100, which makes a square window
                // around the knight's position.
                if(knight.Position.Y - Position.Y < 100 && knight.Position.Y - Position.Y > -100)
                {
                    if (knight.Position.X - Position.X < 100 && knight.Position.X - Position.X > -100)
                    {
                        // Rolls of 10 to 99 pass, so an allowed call swings 90 percent of the
                        // time. A failed roll is tried again on the next call, because
                        // timeSinceSwing keeps rising.
                        if (rndSwing >= 10)
                        {
                            //Gangster swings
                            mCurrentState = State.Swinging;
                            // Size is recomputed from the swing texture at the current Scale.
                            Size = new Rectangle(0, 0, (int)(mSwingTexture.Width * Scale), (int)(mSwingTexture.Height * Scale));
                            timeSinceSwing = 0;
                        }
                    }
                }
            }
        }
        private void SwingUpdate(GameTime theGameTime)
        {
            timeSinceSwing += 1;
            // timeSinceSwing was zeroed when the swing began, so Swinging lasts 26 calls.
            if (timeSinceSwing > 25)
            {
                mCurrentState = State.Walking;
            }
        }

        public override void Draw(SpriteBatch theSpriteBatch)
        {
            // Flying and Swinging draw their own textures directly, mirrored by mEffect. Walking
            // and Stunned both draw the current walk frame through the base overload.
            switch (mCurrentState)
            {
                case State.Flying:
                    theSpriteBatch.Draw(mFlyingTexture, Position, new Rectangle(0, 0, mFlyingTexture.Width, mFlyingTexture.Height), Color.White, 0, Vector2.Zero, Scale, mEffect, 0);
                    break;
                case State.Walking:
                    base.Draw(theSpriteBatch, mWalkTexture, mEffect);
                    break;

                case State.Stunned:
                    base.Draw(theSpriteBatch, mWalkTexture, mEffect);
                    break;

                case State.Swinging:
                    theSpriteBatch.Draw(mSwingTexture, Position, new Rectangle(0, 0, mSwingTexture.Width, mSwingTexture.Height), Color.White, 0, Vector2.Zero, Scale, mEffect, 0);
                    break;
            }
        }
    }
}
