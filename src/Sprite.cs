/*
 * The base for the game's figures. It holds an asset name, texture, position, scale and size, and
 * loads its texture in LoadContent. It moves by a per-axis speed and direction scaled by elapsed
 * time, and it tests overlap with another sprite. Its draw overloads differ only in texture,
 * mirroring and layer depth.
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
    class Sprite
    {
        public string AssetName;
        protected Texture2D mSpriteTexture;
        public Rectangle Size;
        public Vector2 Position;
        public float Scale = 1.0f;

        public Sprite(string theAssetName, Vector2 initPos)
        {
            AssetName = theAssetName;
            Position = initPos;
        }

        /// <summary>
        /// An axis-aligned box test that uses each loaded texture's size times Scale, with offset
        /// taken off only the right and bottom edges. Example: this sprite at X 0 and width 100, c
        /// at X 85, offset 20: 0 + 100 - 20 = 80 &lt; 85, so there is no overlap. Both sprites need
        /// LoadContent first.
        /// </summary>
        public bool Intersects(Sprite c, int offset)
        {
            if (Position.X + mSpriteTexture.Width * Scale - offset < c.Position.X)
            { return false; }

            if (c.Position.X + c.mSpriteTexture.Width * c.Scale - offset < Position.X)
            { return false; }

            if (Position.Y + mSpriteTexture.Height * Scale - offset < c.Position.Y)
            { return false; }

            if (c.Position.Y + c.mSpriteTexture.Height * c.Scale - offset < Position.Y)
            { return false; }

            return true;
        }

        public void LoadContent(ContentManager theContentManager)
        {
            mSpriteTexture = theContentManager.Load<Texture2D>(AssetName);
            // Uses Scale as it stands when this runs, so a Scale changed later leaves Size as it
            // was.
            Size = new Rectangle(0, 0, (int)(mSpriteTexture.Width * Scale), (int)(mSpriteTexture.Height * Scale));
        }

        public virtual void Draw(SpriteBatch theSpriteBatch)
        {
            // Every overload draws the whole texture from its top-left corner, in white and with
            // no rotation.
            theSpriteBatch.Draw(mSpriteTexture, Position, new Rectangle(0, 0, mSpriteTexture.Width, mSpriteTexture.Height), Color.White, 0, Vector2.Zero, Scale, SpriteEffects.None, 0);
        }
        public virtual void Draw(SpriteBatch theSpriteBatch, Texture2D theSpriteTexture, SpriteEffects theEffect)
        {
            theSpriteBatch.Draw(theSpriteTexture, Position, new Rectangle(0, 0, theSpriteTexture.Width, theSpriteTexture.Height), Color.White, 0, Vector2.Zero, Scale, theEffect, 0);
        }
        public virtual void Draw(SpriteBatch theSpriteBatch, SpriteEffects theEffect)
        {
            theSpriteBatch.Draw(mSpriteTexture, Position, new Rectangle(0, 0, mSpriteTexture.Width, mSpriteTexture.Height), Color.White, 0, Vector2.Zero, Scale, theEffect, 0);
        }
        public virtual void Draw(SpriteBatch theSpriteBatch, float depth)
        {
            theSpriteBatch.Draw(mSpriteTexture, Position, new Rectangle(0, 0, mSpriteTexture.Width, mSpriteTexture.Height), Color.White, 0, Vector2.Zero, Scale, SpriteEffects.None, depth);
        }
        public virtual void Draw(SpriteBatch theSpriteBatch, SpriteEffects theEffect, float depth)
        {
            theSpriteBatch.Draw(mSpriteTexture, Position, new Rectangle(0, 0, mSpriteTexture.Width, mSpriteTexture.Height), Color.White, 0, Vector2.Zero, Scale, theEffect, depth);
        }
        public void Update(GameTime theGameTime, Vector2 theSpeed, Vector2 theDirection)
        {
            // Multiplies component by component: direction (-1, 0) with speed (160, 0) over 1/60 s
            // moves X by about -2.67 and leaves Y as it was.
            Position += theDirection * theSpeed * (float)(theGameTime.ElapsedGameTime.TotalSeconds);
        }
    }
}
