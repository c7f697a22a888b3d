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
    /// keyboard state, which RunOneFrame leaves alone because it pumps no SDL events.
    /// </summary>
    sealed class Play : IDisposable
    {
        public readonly Game1 Game = new Game1();
        public bool Exited;

        public Play()
        {
            Game.Exiting += (sender, args) => Exited = true;
            Game.RunOneFrame();
        }

        public void Keys(params Keys[] keys) =>
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new List<Keys>(keys) });

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        public T Get<T>(string field) => (T)Field(field).GetValue(Game);
        public void Set(string field, object value) => Field(field).SetValue(Game, value);
        public string Screen => Get<object>("mCurrentScreen").ToString();

        public Color Pixel(float x, float y)
        {
            var data = new Color[1];
            Game.GraphicsDevice.GetBackBufferData(new Rectangle((int)x, (int)y, 1, 1), data, 0, 1);
            return data[0];
        }

        /// <summary>The flat colour of a sprite's placeholder texture.</summary>
        public static Color Colour(Sprite sprite)
        {
            var texture = (Texture2D)typeof(Sprite).GetField("mSpriteTexture", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sprite);
            var data = new Color[texture.Width * texture.Height];
            texture.GetData(data);
            return data[0];
        }

        static FieldInfo Field(string name) => typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

        public void Dispose()
        {
            Keys();
            Game.Dispose();
            // Disposing a game shuts OpenAL down but leaves SoundEffect marked initialized, so
            // the next game would find no audio context.
            var state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
        }
    }
}
