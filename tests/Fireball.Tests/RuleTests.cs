/*
 * Checks the rules behind the game's behaviour directly on Sprite, Gangster and Wizard objects,
 * calling their Update methods by hand with one fixed step each time instead of running the game
 * loop. A Play is still created first, because its content manager is what loads the textures. The
 * last test plays the real level to check how a sword hit and a clash settle health and positions.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Fireball.Tests
{
    /// <summary>The rules the jobs rest on, on the game's own classes.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Total time zero and elapsed 1/60 s, so each Update call here advances exactly one fixed
        /// frame.
        /// </summary>
        static readonly GameTime Update = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        [Fact]
        public void SpritesTouchOnlyWhenTheyOverlapByMoreThanTheOffset()
        {
            using var play = new Play();
            var a = new Sprite("Fireball.png", Vector2.Zero);
            var b = new Sprite("Fireball.png", new Vector2(25, 0));
            a.LoadContent(play.Game.Content);
            b.LoadContent(play.Game.Content);
            // Two copies of the same texture 25 px apart touch when the offset is 0, and touching
            // works the same from either side.
            Assert.True(a.Intersects(b, 0) && b.Intersects(a, 0));
            // With an offset of 10 the 25 px gap no longer counts, on either side, while 15 px
            // apart on both axes still does.
            Assert.False(a.Intersects(b, 10));
            b.Position = new Vector2(-25, 0);
            Assert.False(a.Intersects(b, 10));
            b.Position = new Vector2(15, 15);
            Assert.True(a.Intersects(b, 10));
            b.Position = new Vector2(15, 25);
            Assert.False(a.Intersects(b, 10));
            // Doubling a's scale enlarges its area, so b at (45, 45) touches it again.
            a.Scale = 2;
            b.Position = new Vector2(45, 45);
            Assert.True(a.Intersects(b, 10));
        }

        [Fact]
        public void GangsterSwingsOnlyNearTheKnightForTwentySixUpdatesAndEveryStunLastsFiftyOne()
        {
            using var play = new Play();
            // The knight is a plain Sprite 1000 px away, and in 300 updates the gangster never
            // swings.
            var knight = new Sprite("Knight Stance 1.png", new Vector2(1000, 250));
            var gangster = new Gangster("Gangster 3.png", new Vector2(0, 250), false);
            gangster.LoadContent(play.Game.Content);
            for (int i = 0; i < 300; i++)
            {
                gangster.Update(Update, knight);
                Assert.False(gangster.touchHero());
            }

            // Placed 60 px left of it, the knight draws a swing within 50 updates; the swing lasts
            // that update plus 25 more and ends on the next.
            knight.Position.X = gangster.Position.X - 60;
            int updates = 0;
            while (!gangster.touchHero() && updates++ < 50)
                gangster.Update(Update, knight);
            for (int i = 0; i < 25; i++)
                gangster.Update(Update, knight);
            Assert.True(gangster.touchHero());
            gangster.Update(Update, knight);
            Assert.False(gangster.touchHero());

            // A stun holds the gangster in place for 51 updates; it moves again on the 52nd.
            gangster.stun();
            var stunnedAt = gangster.Position;
            for (int i = 0; i < 51; i++)
                gangster.Update(Update, knight);
            Assert.Equal(stunnedAt, gangster.Position);
            gangster.Update(Update, knight);
            Assert.NotEqual(stunnedAt, gangster.Position);
        }

        [Fact]
        public void WizardFiresEveryFiftyOneUpdatesReusingSpentFireballsUntilDefeated()
        {
            using var play = new Play();
            var wizard = new Wizard("Dark Wizard.gif", new Vector2(712, 250));
            wizard.LoadContent(play.Game.Content);
            void Updates(int count)
            {
                for (int i = 0; i < count; i++)
                    wizard.Update(Update);
            }
            // The first fireball appears on update 51 and the second 51 updates later.
            Updates(50);
            Assert.Empty(wizard.mFireballs);
            Updates(1);
            var first = Assert.Single(wizard.mFireballs);
            var start = first.Position;
            Updates(50);
            Assert.Single(wizard.mFireballs);
            Updates(1);
            Assert.Equal(2, wizard.mFireballs.Count);

            // 200 px/s for 800 px: about 240 updates in flight, then hidden where it stopped.
            Updates(185);
            Assert.True(first.Visible);
            // 236 updates after it was thrown the first fireball has moved about 236 × 200/60 ≈
            // 786.7 px left and is still visible.
            Assert.Equal(start.X - 236 * 200 / 60f, first.Position.X, 1);
            Updates(10);
            Assert.False(first.Visible);
            var stoppedAt = first.Position;
            Updates(3);
            Assert.Equal(stoppedAt, first.Position);
            Assert.Equal(5, wizard.mFireballs.Count);

            // Clearing contact on the spent fireball lets the wizard throw it again: eight updates
            // later it is visible with contact set, and the count stays at five.
            first.contact = false;
            Updates(8);
            Assert.Equal(5, wizard.mFireballs.Count);
            Assert.True(first.Visible && first.contact);

            // With no health the wizard throws no new fireballs.
            wizard.health = 0;
            Updates(102);
            Assert.Equal(5, wizard.mFireballs.Count);
        }

        [Fact]
        public void SwordHitCostsAGangsterALifeAndAClashCostsNoOne()
        {
            using var play = Play.Level();
            var gangster = play.Gangsters[0];
            play.Frames(81);
            gangster.stun();
            play.KnightBeside(gangster, -30);
            float x = gangster.Position.X;
            play.Hold(Keys.LeftControl);
            play.Frames(1);
            // A sword hit on a stunned gangster costs it one health and pushes it 120 px right.
            Assert.Equal(2, gangster.health);
            Assert.Equal(x + 120, gangster.Position.X, 2);

            play.Hold();
            int frames = 0;
            // The knight waits 60 px away until the gangster starts a swing, with a 300-frame cap;
            // the knight then swings inside it.
            while (!gangster.touchHero() && frames++ < 300)
            {
                play.KnightBeside(gangster, -60);
                play.Frames(1);
            }
            play.KnightBeside(gangster, -30);
            x = gangster.Position.X;
            play.Hold(Keys.LeftControl);
            play.Frames(1);
            // During the clash neither loses health: the gangster is pushed 120 px right and the
            // knight ends up 150 px left of where the gangster stood.
            Assert.Equal((2, 6), (gangster.health, play.Health));
            Assert.Equal(x + 120, gangster.Position.X, 2);
            Assert.Equal(x - 150, play.Knight.Position.X, 2);
        }
    }
}
