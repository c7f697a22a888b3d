/*
 * A projectile sprite. Fire places it at a start point, stores its speed and direction, plays its
 * sound and makes it visible. Each Update then moves it until it lies more than MAX_DISTANCE from
 * where it was fired, and then it hides itself. Draw shows it only while it is visible.
 * LoadContent must run first, because Fire plays the clip that LoadContent creates.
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
    class Fireball : Sprite
    {
        /// <summary>
        /// This is a straight-line distance in pixels from the firing point, so a diagonal shot
        /// hides at the same range as a straight one.
        /// </summary>
        private const int MAX_DISTANCE = 800;

        public bool Visible;
        private Vector2 mStartPosition;
        private Vector2 mSpeed;
        private Vector2 mDirection;
        private SoundEffect fireballSound;
        private SoundEffectInstance fireballClip;
        public bool contact = true;

        public Fireball()
            : base("Fireball.png", new Vector2(0, 0))
        {

        }

        public void LoadContent(ContentManager theContentManager)
        {
            base.LoadContent(theContentManager);
            Scale = .7f;
            fireballSound = theContentManager.Load<SoundEffect>("firee");
            fireballClip = fireballSound.CreateInstance();
            fireballClip.IsLooped = false;
        }

        public void Update(GameTime theGameTime)
        {
            // The range check runs before the move, so the call after the one that crosses 800
            // pixels is the one that hides it.
            if (Vector2.Distance(mStartPosition, Position) > MAX_DISTANCE)
            { Visible = false; }

            if (Visible)
            { Update(theGameTime, mSpeed, mDirection); }
        }

        public override void Draw(SpriteBatch theSpriteBatch)
        {
            if (Visible)
            { base.Draw(theSpriteBatch, SpriteEffects.None); }
        }

        public void Fire(Vector2 theStartPosition, Vector2 theSpeed, Vector2 theDirection)
        {
            fireballClip.Play();
            Position = theStartPosition;
            mStartPosition = theStartPosition;
            mSpeed = theSpeed;
            mDirection = theDirection;
            Visible = true;
        }
    }
}
