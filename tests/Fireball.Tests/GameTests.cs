/*
 * Drives the whole game through the Play harness, one fixed update and one draw per Frames call,
 * and holds keys or rewrites private Game1 fields by name to reach each situation quickly. Each
 * test checks one behaviour by reading those fields or by sampling back-buffer pixels and
 * comparing them with the flat colour of the texture expected there. Most tests start from
 * Play.Level, which has already pressed and released Enter, so frame counts run from the first
 * level update. A held key stays down across frames until the next Hold call, and Hold() with no
 * keys releases every key.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Fireball.Tests
{
    /// <summary>One test for each job of the game, run through the real Game1.</summary>
    public class GameTests
    {
        /// <summary>
        /// Distance the knight walks in one 1/60 s update, 160/60 ≈ 2.667 px; the wizard test
        /// reuses it for his vertical drift.
        /// </summary>
        const float Step = 160 / 60f;

        [Fact]
        public void TitleWaitsForEnterThenLevelOneDrawsSpritesOverTheBackground()
        {
            using var play = new Play();
            // Five frames without Enter leave the title screen in place.
            play.Frames(5);
            Assert.Equal("Title", play.Screen);

            play.Hold(Keys.Enter);
            // A single frame with Enter held is enough to switch to level 1.
            play.Frames(1);
            Assert.Equal("Level1", play.Screen);
            var knight = play.Knight;
            // Sampling 5 px inside the knight's top-left corner finds his texture colour, so he is
            // drawn over the background; the hearts sit at (15, 5) and plain background shows at
            // (300, 100).
            Assert.Equal(Play.Colour(knight), play.Pixel(knight.Position.X + 5, knight.Position.Y + 5));
            Assert.Equal(Play.Colour(play.Get<Sprite>("hearts6")), play.Pixel(15, 5));
            Assert.Equal(Play.Colour(play.Get<Sprite>("mBackgroundOne")), play.Pixel(300, 100));
        }

        [Fact]
        public void EscapeQuitsEvenFromTheEndScreens()
        {
            using var play = Play.Level();
            // With no health left the level goes on to its end state, yet the game has not quit.
            play.Set("health", 0);
            play.Frames(1);
            Assert.False(play.Exited);

            play.Hold(Keys.Escape);
            play.Frames(1);
            Assert.True(play.Exited);
        }

        [Fact]
        public void KnightWalksWithinTheScreenAndSwingsAfterTheCooldown()
        {
            using var play = Play.Level();
            var knight = play.Knight;
            // The first swing waits 81 updates and lasts 26; the next comes 81 after it began.
            play.Hold(Keys.LeftControl);
            // Control is held from the first level update, but 80 frames pass with no swing; the
            // 81st frame starts it.
            play.Frames(80);
            Assert.False(knight.touchEnemy());
            play.Frames(1);
            Assert.True(knight.touchEnemy());
            // Frames 82 to 106 still swing, 26 in all; frame 107 ends it.
            play.Frames(25);
            Assert.True(knight.touchEnemy());
            play.Frames(1);
            Assert.False(knight.touchEnemy());
            // The next swing starts on frame 162, which is 81 after the first began (107 + 54 +
            // 1).
            play.Frames(54);
            Assert.False(knight.touchEnemy());
            play.Frames(1);
            Assert.True(knight.touchEnemy());

            play.Hold(Keys.Right);
            float x = knight.Position.X;
            play.Frames(10);
            // Ten frames of Right move exactly ten steps; one frame of Left then takes back one
            // step and flips the sprite.
            Assert.Equal(x + 10 * Step, knight.Position.X, 2);
            play.Hold(Keys.Left);
            play.Frames(1);
            Assert.Equal(x + 9 * Step, knight.Position.X, 2);
            Assert.Equal(SpriteEffects.FlipHorizontally, Play.Private<SpriteEffects>(knight, "mEffect"));

            // Left is still held here, and within three frames the knight is pushed back to about
            // x = -10, which the range allows to within one step.
            knight.Position.X = -40;
            play.Frames(3);
            Assert.InRange(knight.Position.X, -10 - Step, -9);
            play.Hold(Keys.Right);
            // The right-hand limit is about x = 764; walking right from 800 ends within a step of
            // it.
            knight.Position.X = 800;
            play.Frames(3);
            Assert.InRange(knight.Position.X, 764, 765 + Step);
        }

        [Fact]
        public void GangsterFliesInLiesStunnedThenWalksUpAndSwingsAtTheKnight()
        {
            using var play = Play.Level();
            var gangster = play.Gangsters[0];
            // The gangster flies in from x = 800 at 150/60 = 2.5 px per frame, so after 79 frames
            // it is at 800 - 197.5 = 602.5 and still airborne.
            play.Frames(79);
            Assert.False(gangster.notFlying());
            Assert.Equal(800 - 79 * 150 / 60f, gangster.Position.X, 2);
            play.Frames(1);
            Assert.True(gangster.notFlying());
            var stunnedAt = gangster.Position;
            // On landing it is stunned and holds still for 51 frames; on the 52nd it moves left
            // and down the screen.
            play.Frames(51);
            Assert.Equal(stunnedAt, gangster.Position);
            play.Frames(1);
            Assert.True(gangster.Position.X < stunnedAt.X && gangster.Position.Y > stunnedAt.Y);

            // Beside it, the knight is struck once its swing cooldown has run out.
            int frames = 0;
            // The knight is kept 30 px left of the gangster every frame until he loses a heart,
            // with a 200-frame cap so a failure cannot hang the test.
            while (play.Health == 6 && frames++ < 200)
            {
                play.KnightBeside(gangster, -30);
                play.Frames(1);
            }
            Assert.Equal(5, play.Health);
            // The blow knocks the knight back to 150 px left of the gangster.
            Assert.Equal(gangster.Position.X - 150, play.Knight.Position.X, 2);

            // For the next 100 frames its swings cannot hurt him.
            for (frames = 0; frames < 100; frames++)
            {
                play.KnightBeside(gangster, -30);
                play.Frames(1);
            }
            Assert.Equal(5, play.Health);
            // The counter carries on from 100, so this wait is capped at 300 frames in total.
            while (play.Health == 5 && frames++ < 300)
            {
                play.KnightBeside(gangster, -30);
                play.Frames(1);
            }
            Assert.Equal(4, play.Health);
        }

        [Fact]
        public void ClearingTheFirstGangsterLetsTheLevelScrollThroughItsWaves()
        {
            using var play = Play.Level();
            var knight = play.Knight;
            var gangster = play.Gangsters[0];
            var one = play.Get<Sprite>("mBackgroundOne");
            var two = play.Get<Sprite>("mBackgroundTwo");
            // After 81 frames the gangster has landed and the knight's swing cooldown has run out,
            // so the one frame with Control held strikes at once; health 1 and a stun make that
            // single hit defeat it.
            play.Frames(81);
            gangster.health = 1;
            gangster.stun();
            play.KnightBeside(gangster, -30);
            play.Hold(Keys.LeftControl);
            play.Frames(1);
            // A defeated gangster is parked at x = -200 and the stage moves on to 2.
            Assert.Equal(-200, gangster.Position.X);
            Assert.Equal(2, play.Stage);

            // The arrow blinks: 19 frames shown, then hidden until it restarts.
            var arrow = play.Get<Sprite>("arrow");
            Assert.Equal(Play.Colour(arrow), play.Pixel(720, 260));
            play.Hold();
            play.Frames(20);
            Assert.NotEqual(Play.Colour(arrow), play.Pixel(720, 260));
            // Twenty frames hide the arrow, and 21 more bring it back.
            play.Frames(21);
            Assert.Equal(Play.Colour(arrow), play.Pixel(720, 260));

            play.Hold(Keys.Right);
            knight.Position.X = 640;
            play.Frames(10);
            // Starting at x = 640 the knight gains only 9 px over ten frames of walking right,
            // while the first background moves left and the second stays 900 px to its right.
            Assert.Equal(649, knight.Position.X);
            Assert.True(one.Position.X < 0);
            Assert.Equal(one.Position.X + 900, two.Position.X, 2);

            // Once the first background reaches -900 it wraps to 900 px right of the second, the
            // stage reaches 4 and three gangsters exist.
            one.Position.X = -899;
            play.Frames(2);
            Assert.Equal(two.Position.X + 900, one.Position.X, 2);
            Assert.Equal(4, play.Stage);
            Assert.Equal(3, play.Gangsters.Count);

            play.Hold();
            // Setting a wave stage moves it on by one and adds gangsters: stage 7 gives 5 in all,
            // stage 10 gives 9, and stage 13 gives 110 within 101 frames.
            play.Set("stage", 7);
            play.Frames(1);
            Assert.Equal((8, 5), (play.Stage, play.Gangsters.Count));
            play.Set("stage", 10);
            play.Frames(1);
            Assert.Equal((11, 9), (play.Stage, play.Gangsters.Count));
            play.Set("stage", 13);
            play.Frames(101);
            Assert.Equal((14, 110), (play.Stage, play.Gangsters.Count));
        }

        [Fact]
        public void WizardBobsAndThrowsFireballsUntilTwoSwordHitsDefeatHim()
        {
            using var play = Play.Level();
            var knight = play.Knight;
            var wizard = play.Wizard;
            // Stage 6 brings in the wizard; after 51 frames he has moved down by 51 steps from y =
            // 250 and has thrown one visible fireball.
            play.Set("stage", 6);
            play.Frames(51);
            Assert.Equal(250 + 51 * Step, wizard.Position.Y, 2);
            var fireball = Assert.Single(wizard.mFireballs);
            Assert.True(fireball.Visible);

            // A fireball costs a heart once, even after he can be hurt again.
            play.Frames(40);
            // Setting timeSinceHit to 101 lets the knight be hurt again; standing at (-35, -20)
            // from the fireball makes them touch.
            play.Set("timeSinceHit", 101);
            knight.Position = fireball.Position + new Vector2(-35, -20);
            play.Frames(1);
            Assert.Equal(5, play.Health);
            Assert.False(fireball.Visible);
            // The fireball is now hidden, so the same touch costs nothing.
            play.Set("timeSinceHit", 101);
            knight.Position = fireball.Position + new Vector2(-35, -20);
            play.Frames(1);
            Assert.Equal(5, play.Health);

            // One sword hit leaves the wizard with one health, and the background starts scrolling
            // left on the next frame.
            play.KnightBeside(wizard, -30);
            play.Hold(Keys.LeftControl);
            play.Frames(1);
            Assert.Equal(1, wizard.health);
            var one = play.Get<Sprite>("mBackgroundOne");
            float x = one.Position.X;
            play.Hold();
            play.Frames(1);
            Assert.True(one.Position.X < x);

            play.Set("stage", 7);
            // After 81 more frames the knight can swing again; the second hit takes the wizard's
            // last health, and a frame later he is parked at x = -500 with the stage at 9 and
            // advanceScreen set.
            play.Frames(81);
            play.KnightBeside(wizard, -30);
            play.Hold(Keys.LeftControl);
            play.Frames(1);
            Assert.Equal(0, wizard.health);
            play.Frames(1);
            Assert.Equal(-500, wizard.Position.X);
            Assert.Equal(9, play.Stage);
            Assert.True(play.Get<bool>("advanceScreen"));
        }

        [Fact]
        public void ThrowingTheLeverDropsTheGangstersAndWinsTheLevel()
        {
            using var play = Play.Level();
            var lever = play.Get<Sprite>("lever");
            var gangster = play.Gangsters[0];
            play.Frames(81);
            play.Set("stage", 14);
            // At stage 14, standing beside the lever without swinging leaves the stage alone and
            // sets the knight's y to 5 below the lever's.
            play.KnightBeside(lever, -30);
            play.Frames(1);
            Assert.Equal((14, lever.Position.Y + 5), (play.Stage, play.Knight.Position.Y));

            play.KnightBeside(lever, -30);
            play.Hold(Keys.LeftControl);
            play.Frames(1);
            Assert.True(play.Get<bool>("leverSwitch"));
            Assert.Equal(15, play.Stage);

            play.Hold();
            // Moving the first background to x = 900 shows the third background, and the knight is
            // kept at x 400 or more.
            play.Get<Sprite>("mBackgroundOne").Position.X = 900;
            gangster.Position.X = 100;
            play.Frames(1);
            Assert.Equal(Play.Colour(play.Get<Sprite>("mBackgroundThree")), play.Pixel(300, 100));
            Assert.True(play.Knight.Position.X >= 400);
            // The gangster is at zero health within 60 frames while the level stays on screen; 90
            // frames later the victory screen is drawn.
            play.Frames(60);
            Assert.Equal(0, gangster.health);
            Assert.Equal("Level1", play.Screen);
            play.Frames(90);
            Assert.Equal("Victory", play.Screen);
            Assert.Equal(Play.Colour(play.Get<Texture2D>("mVictory")), play.Pixel(300, 100));
        }

        [Fact]
        public void HeartsShowTheKnightsHealth()
        {
            using var play = Play.Level();
            for (int health = 6; health >= 1; health--)
            {
                // Each health value from 6 down to 1 draws the hearts texture with that number.
                play.Set("health", health);
                play.Frames(1);
                Assert.Equal(Play.Colour(play.Get<Sprite>("hearts" + health)), play.Pixel(15, 5));
            }
        }

        [Fact]
        public void LosingTheLastHeartShowsTheGameOverScreenForGood()
        {
            using var play = Play.Level();
            play.Set("health", 1);
            play.Set("stage", 6);
            // After 91 frames at stage 6 the first fireball is in flight; one touch takes the last
            // heart and the empty hearts texture is drawn.
            play.Frames(91);
            play.Set("timeSinceHit", 101);
            play.Knight.Position = play.Wizard.mFireballs[0].Position + new Vector2(-35, -20);
            play.Frames(1);
            Assert.Equal(0, play.Health);
            Assert.Equal(Play.Colour(play.Get<Sprite>("hearts0")), play.Pixel(15, 5));

            // Holding Enter on game over does not restart; the game-over screen is drawn from then
            // on.
            play.Hold(Keys.Enter);
            play.Frames(5);
            Assert.Equal("GameOver", play.Screen);
            Assert.Equal(Play.Colour(play.Get<Texture2D>("mGameOver")), play.Pixel(300, 100));
        }
    }
}
