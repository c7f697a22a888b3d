using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Fireball.Tests
{
    public class GameTests
    {
        [Fact]
        public void TitleWaitsForEnterThenLevelOneDrawsSpritesOverTheBackground()
        {
            using var play = new Play();
            play.Frames(5);
            Assert.Equal("Title", play.Screen);

            play.Keys(Keys.Enter);
            play.Frames(1);
            Assert.Equal("Level1", play.Screen);
            var knight = play.Get<Knight>("knightSprite");
            var background = play.Get<Sprite>("mBackgroundOne");
            Assert.Equal(Play.Colour(knight), play.Pixel(knight.Position.X + 5, knight.Position.Y + 5));
            Assert.Equal(Play.Colour(play.Get<Sprite>("hearts6")), play.Pixel(15, 5));
            Assert.Equal(Play.Colour(background), play.Pixel(300, 100));
        }
    }
}
