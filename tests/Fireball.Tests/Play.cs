using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fireball.Tests
{
    /// <summary>
    /// Runs the real Game1 as Program starts it, one RunOneFrame at a time, under Xvfb. The first
    /// frame creates the window, the GraphicsDevice and the content. Keys are put into MonoGame's
    /// keyboard state, which RunOneFrame leaves alone because it pumps no SDL events. MaxElapsedTime
    /// is held at one step, so each frame is exactly one fixed 1/60 s update and one draw, however
    /// late the machine runs it.
    /// </summary>
    sealed class Play : IDisposable
    {
        public readonly Game1 Game = new Game1();
        public bool Exited;

        public Play()
        {
            Game.Exiting += (sender, args) => Exited = true;
            Game.MaxElapsedTime = Game.TargetElapsedTime;
            Game.RunOneFrame();
        }

        public void Hold(params Keys[] keys) =>
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new List<Keys>(keys) });

        /// <summary>A new game, moved on from the title to level 1 with Enter.</summary>
        public static Play Level()
        {
            var play = new Play();
            play.Hold(Keys.Enter);
            play.Frames(1);
            play.Hold();
            return play;
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        public T Get<T>(string field) => Private<T>(Game, field);
        public void Set(string field, object value) => Field(Game, field).SetValue(Game, value);
        public string Screen => Get<object>("mCurrentScreen").ToString();
        public int Stage => Get<int>("stage");
        public int Health => Get<int>("health");
        public Knight Knight => Get<Knight>("knightSprite");
        public Wizard Wizard => Get<Wizard>("dWSprite");
        public List<Gangster> Gangsters => Get<List<Gangster>>("mGangsters");

        /// <summary>Puts the knight dx pixels right of a sprite, at its height.</summary>
        public void KnightBeside(Sprite sprite, float dx) => Knight.Position = sprite.Position + new Vector2(dx, 0);

        public Color Pixel(float x, float y)
        {
            var data = new Color[1];
            Game.GraphicsDevice.GetBackBufferData(new Rectangle((int)x, (int)y, 1, 1), data, 0, 1);
            return data[0];
        }

        /// <summary>The flat colour of a placeholder texture.</summary>
        public static Color Colour(Texture2D texture)
        {
            var data = new Color[texture.Width * texture.Height];
            texture.GetData(data);
            return data[0];
        }

        public static Color Colour(Sprite sprite) =>
            Colour((Texture2D)typeof(Sprite).GetField("mSpriteTexture", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sprite));

        public static T Private<T>(object owner, string field) => (T)Field(owner, field).GetValue(owner);

        static FieldInfo Field(object owner, string name) => owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

        public void Dispose()
        {
            Hold();
            Game.Dispose();
            // Disposing a game shuts OpenAL down but leaves SoundEffect marked initialized, so
            // the next game would find no audio context.
            var state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
        }
    }
}
