/*
 * Runs the whole game as a screen state machine: Update moves between Title, Level1, GameOver and
 * Victory, and Draw renders whichever screen is current. Inside Level1 an integer stage counter
 * sequences the level. Scrolling background panels advance the stage when one slides off screen,
 * gangster waves spawn at fixed stages, the wizard fight runs from stage 5 on, a lever is pulled
 * at stage 14, and stage 16 ends in victory. Update and Draw share the same fields (health, stage,
 * leverSwitch), so Draw shows what the last Update decided. Initialize builds every sprite before
 * base.Initialize triggers LoadContent, which needs those objects to exist.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Fireball
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Update only acts on Title and Level1; GameOver and Victory are end screens with no
        /// Update case, so only the exit check leaves them.
        /// </summary>
        private enum ScreenState
        {
            Title,
            Level1,
            GameOver,
            Victory
        }

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        //sprites used in game
        Wizard dWSprite;
        /// <summary>
        /// Knight and gangsters use a 1.25 scale, set after construction in Initialize and at every
        /// spawn.
        /// </summary>
        Knight knightSprite;
        Gangster gangsterSprite;
        /// <summary>
        /// Backgrounds one and two are two panels placed side by side that leapfrog each other
        /// while scrolling, so the floor looks endless.
        /// </summary>
        Sprite mBackgroundOne;
        Sprite mBackgroundTwo;
        /// <summary>
        /// Drawn at the origin in place of background two once the lever is switched; it is never
        /// moved.
        /// </summary>
        Sprite mBackgroundThree;
        /// <summary>
        /// One sprite per health value, all at the same spot; Draw picks exactly one of them from
        /// the health field.
        /// </summary>
        Sprite hearts0;
        Sprite hearts1;
        Sprite hearts2;
        Sprite hearts3;
        Sprite hearts4;
        Sprite hearts5;
        Sprite hearts6;
        /// <summary>
        /// Blinking prompt drawn only at stages 2, 9 and 12, the stages where the player must walk
        /// right to scroll.
        /// </summary>
        Sprite arrow;
        /// <summary>
        /// Drawn from stage 13 on; the knight must reach it at stage 14 to move to the final stage.
        /// </summary>
        Sprite lever;
        /// <summary>
        /// Starts as None and flips horizontally when the lever is pulled, so the lever sprite
        /// shows its switched state.
        /// </summary>
        SpriteEffects mEffect;
        

        Texture2D mTitle;
        Texture2D mGameOver;
        Texture2D mVictory;
        /// <summary>
        /// Starts at Title; Level1 can move it to GameOver (health gone) or Victory (stage 16).
        /// </summary>
        ScreenState mCurrentScreen;

        //audio
        SoundEffect clashSound;
        /// <summary>
        /// Each sound gets one non-looping instance that is reused for every play, instead of
        /// creating a new instance per hit.
        /// </summary>
        SoundEffectInstance clashClip;
        SoundEffect punchSound;
        SoundEffectInstance punchClip;
        SoundEffect groanSound;
        SoundEffectInstance groanClip;

        /// <summary>
        /// Holds every gangster ever spawned; dead ones stay in the list, and Update and Draw skip
        /// them by checking health &gt; 0.
        /// </summary>
        List<Gangster> mGangsters = new List<Gangster>();
        /// <summary>
        /// Player hit points, starting at 6. Each fireball, wizard or gangster hit takes one, and 0
        /// or less switches to GameOver.
        /// </summary>
        int health;
        /// <summary>
        /// True only at the end of a frame in which a gangster was killed and no gangster is left
        /// alive; the end of Update uses it to advance the stage.
        /// </summary>
        bool cleared;
        /// <summary>
        /// Level progress counter starting at 1. It is raised by scroll wraps, spawns, clears, the
        /// wizard's death and the lever, and each value turns on different blocks in Update and
        /// Draw.
        /// </summary>
        int stage;
        /// <summary>
        /// While true, the knight is held at X 649 and pushing right scrolls the backgrounds; the
        /// next background wrap clears it.
        /// </summary>
        bool advanceScreen;
        /// <summary>
        /// Allows only one wizard hit until it is reset at stage 7, so a single touch can't drain
        /// both wizard hit points across several frames.
        /// </summary>
        bool hitCheck;
        /// <summary>
        /// Counts Draw calls to blink the arrow: it is visible for counts 1 to 19, hidden up to 40,
        /// then reset.
        /// </summary>
        int timeToDrawArrow;
        /// <summary>
        /// Number of gangsters spawned so far in the stage 13 stream; it also offsets each new
        /// one's Y by 2 pixels.
        /// </summary>
        int spawnCount;
        /// <summary>
        /// Set when the lever is pulled; Draw then swaps background two for background three.
        /// </summary>
        bool leverSwitch;
        /// <summary>
        /// Counts frames after every gangster is dead at stage 15, giving a pause of just over 100
        /// frames before victory.
        /// </summary>
        int timeToWin;
        /// <summary>
        /// Frames since the player last took damage. Damage only lands when it exceeds 100, which
        /// gives about 1.7 seconds of cover at 60 updates per second.
        /// </summary>
        int timeSinceHit;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // Content.Load calls below resolve asset names against this folder.
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Sprites are only constructed here with asset names and positions; their textures
            // come in LoadContent, which base.Initialize calls at the end of this method.
            dWSprite = new Wizard("Dark Wizard.gif", new Vector2(712, 250));
            knightSprite = new Knight("Knight Stance 1.png", new Vector2(20, 410));
            knightSprite.Scale = 1.25f;
            gangsterSprite = new Gangster("Gangster 3.png", new Vector2(800, 250), true);
            gangsterSprite.Scale = 1.25f;
            // The first enemy starts on the right and gets true, like the stage 7 spawns on the
            // right, while left-side spawns pass false. It is added to mGangsters so the shared
            // update, collision and draw loops handle it.
            mGangsters.Add(gangsterSprite);
            hearts0 = new Sprite("0.png", new Vector2(10, 0));
            hearts1 = new Sprite("1.png", new Vector2(10, 0));
            hearts2 = new Sprite("2.png", new Vector2(10, 0));
            hearts3 = new Sprite("3.png", new Vector2(10, 0));
            hearts4 = new Sprite("4.png", new Vector2(10, 0));
            hearts5 = new Sprite("5.png", new Vector2(10, 0));
            hearts6 = new Sprite("6.png", new Vector2(10, 0));
            hearts0.Scale = 1.2f;
            hearts1.Scale = 1.2f;
            hearts2.Scale = 1.2f;
            hearts3.Scale = 1.2f;
            hearts4.Scale = 1.2f;
            hearts5.Scale = 1.2f;
            hearts6.Scale = 1.2f;
            mEffect = SpriteEffects.None;
            lever = new Sprite("Lever.png", new Vector2(730, 290));
            leverSwitch = false;
            arrow = new Sprite("arrow.png", new Vector2(700, 250));
            arrow.Scale = .25f;
            health = 6;
            cleared = false;
            stage = 1;
            advanceScreen = false;
            hitCheck = false;
            timeToDrawArrow = 0;
            spawnCount = 0;
            timeToWin = 0;
            timeSinceHit = 0;

            // Background two starts at X 900, which puts it to the right of background one before
            // either scrolls.
            mBackgroundOne = new Sprite("Dojo.png",
                                       new Vector2(0, 0));
            mBackgroundOne.Scale = 2f;
            mBackgroundTwo = new Sprite("Gym.png",
                                       new Vector2(900, 0));
            mBackgroundTwo.Scale = 2f;
            mBackgroundThree = new Sprite("Gym2.png",
                                         new Vector2(0, 0));
            mBackgroundThree.Scale = 2f;

            // Full-screen images for the three non-level screens, drawn at the origin in Draw.
            mTitle = Content.Load<Texture2D>("TitleScreen");
            mGameOver = Content.Load<Texture2D>("GameOverScreen");
            mVictory = Content.Load<Texture2D>("VictoryScreen");
            mCurrentScreen = ScreenState.Title;

            // Must stay last: it runs LoadContent, which relies on every sprite built above.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Wizard.LoadContent keeps the content manager so that fireballs created later can
            // load their texture, and it sets the wizard's health to 2.
            dWSprite.LoadContent(this.Content);
            knightSprite.LoadContent(this.Content);
            // At this point the list holds only the first gangster; gangsters spawned later call
            // LoadContent themselves when they are created.
            foreach (Gangster g in mGangsters)
            {
                g.LoadContent(this.Content);
            }
            hearts0.LoadContent(this.Content);
            hearts1.LoadContent(this.Content);
            hearts2.LoadContent(this.Content);
            hearts3.LoadContent(this.Content);
            hearts4.LoadContent(this.Content);
            hearts5.LoadContent(this.Content);
            hearts6.LoadContent(this.Content);
            arrow.LoadContent(this.Content);
            lever.LoadContent(this.Content);
            mBackgroundOne.LoadContent(this.Content);
            mBackgroundTwo.LoadContent(this.Content);
            mBackgroundThree.LoadContent(this.Content);

            //audio
            clashSound = Content.Load<SoundEffect>("clash");
            // Instances are created once here and then reused by Play in Update.
            clashClip = clashSound.CreateInstance();
            clashClip.IsLooped = false;
            punchSound = Content.Load<SoundEffect>("punch");
            punchClip = punchSound.CreateInstance();
            punchClip.IsLooped = false;
            groanSound = Content.Load<SoundEffect>("groan");
            groanClip = groanSound.CreateInstance();
            groanClip.IsLooped = false;
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed ||
                Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                // Checked before the screen switch, so Escape or Back quits from any screen,
                // including the end screens.
                this.Exit();
            }
            
            switch (mCurrentScreen)
            {
                case ScreenState.Level1:
                    {
                        // The rest of the Level1 block still runs for this frame; the new screen
                        // takes effect from the next Update.
                        if (health <= 0)
                        {
                            mCurrentScreen = ScreenState.GameOver;
                        }

                        // Counted in Update calls, not seconds, so the 100-frame cover depends on
                        // the game's update rate.
                        timeSinceHit++;

                        // The wizard is neither updated (moving and firing) nor drawn before stage
                        // 5. After it dies at stage 8 it keeps updating off screen, but Wizard
                        // stops shooting once its health is 0.
                        if (stage >= 5)
                        {
                            dWSprite.Update(gameTime);
                        }
                        knightSprite.Update(gameTime);

                        // When a panel has fully left the screen on the left, it jumps to the
                        // right edge of the other panel. For example, with a width of 1000 and
                        // background two at X 50, background one moves to 1050. Each jump ends any
                        // scroll the player was pushing and raises the stage by one.
                        if (mBackgroundOne.Position.X < -mBackgroundOne.Size.Width)
                        {
                            mBackgroundOne.Position.X =
                                mBackgroundTwo.Position.X + mBackgroundTwo.Size.Width;
                            advanceScreen = false;
                            stage++;
                        }

                        if (mBackgroundTwo.Position.X < -mBackgroundTwo.Size.Width)
                        {
                            mBackgroundTwo.Position.X =
                                mBackgroundOne.Position.X + mBackgroundOne.Size.Width;
                            advanceScreen = false;
                            stage++;
                        }

                        Vector2 move = new Vector2(-1, 0);
                        Vector2 motion = new Vector2(250, 0);

                        // The knight can't pass X 650 while a scroll is pending. Moving the panels
                        // left instead, at 250 pixels per second (about 4.2 per frame at 60 Hz),
                        // makes it look as if he walks on.
                        if (knightSprite.Position.X >= 650 && advanceScreen)
                        {
                            knightSprite.Position.X = 649;
                            mBackgroundOne.Position += (move * motion * (float)gameTime.ElapsedGameTime.TotalSeconds);
                            mBackgroundTwo.Position += (move * motion * (float)gameTime.ElapsedGameTime.TotalSeconds);
                        }

                        // Stage 5 scrolls on its own at 350 pixels per second and pushes the
                        // knight left faster (450), so the wizard seems to approach until the next
                        // wrap moves the stage to 6.
                        if (stage == 5)
                        {
                            mBackgroundOne.Position += (move * 350f * (float)gameTime.ElapsedGameTime.TotalSeconds);
                            mBackgroundTwo.Position += (move * 350f * (float)gameTime.ElapsedGameTime.TotalSeconds);
                            knightSprite.Position.X -= (450 * (float)gameTime.ElapsedGameTime.TotalSeconds); //faster
                        }

                        // A fireball can only hurt once: its contact flag is cleared and it is
                        // hidden on a hit. Wizard.ShootFireball can reuse hidden fireballs,
                        // setting contact again whenever it refires one of them.
                        foreach (Fireball fb in dWSprite.mFireballs)
                        {
                            if (knightSprite.Intersects(fb, 10) && fb.contact && timeSinceHit > 100)
                            {
                                knightSprite.Position.X -= 100;
                                health--;
                                fb.contact = false;
                                fb.Visible = false;
                                timeSinceHit = 0;
                            }
                        }

                        // After the wizard's first hit (health 2 to 1) at stage 6, the scene
                        // scrolls again the same way as stage 5 until the next wrap raises the
                        // stage to 7.
                        if (dWSprite.health == 1 && stage == 6)
                        {
                            mBackgroundOne.Position += (move * 350f * (float)gameTime.ElapsedGameTime.TotalSeconds);
                            mBackgroundTwo.Position += (move * 350f * (float)gameTime.ElapsedGameTime.TotalSeconds);
                            knightSprite.Position.X -= (450 * (float)gameTime.ElapsedGameTime.TotalSeconds);
                        }

                        // Runs for one frame only, because stage is raised at the end. Resetting
                        // hitCheck lets the knight land the wizard's second hit. The two new
                        // gangsters enter from the right.
                        if (stage == 7)
                        {
                            hitCheck = false;
                            //spawn gangsters to fight
                            Gangster gs = new Gangster("Gangster 3.png", new Vector2(825, 250), true);
                            Gangster gs1 = new Gangster("Gangster 3.png", new Vector2(825, 350), true);
                            gs.LoadContent(this.Content);
                            gs1.LoadContent(this.Content);
                            gs.Scale = 1.25f;
                            gs1.Scale = 1.25f;
                            mGangsters.Add(gs);
                            mGangsters.Add(gs1);
                            stage++;
                        }

                        // The wizard's second hit ends the fight. It is moved off screen instead
                        // of being removed, and the player must then walk right to scroll to stage
                        // 10.
                        if (dWSprite.health == 0 && stage == 8)
                        {
                            dWSprite.Position.X = -500;
                            stage++;
                            advanceScreen = true;
                        }

                        // A single frame spawns four gangsters to the left of or at the screen
                        // edge. Stage 11 then waits until all are dead, and the clear check moves
                        // it on.
                        if (stage == 10)
                        {
                            //spawn gangsters to fight
                            Gangster gs = new Gangster("Gangster 3.png", new Vector2(0, 250), false);
                            Gangster gs1 = new Gangster("Gangster 3.png", new Vector2(-25, 350), false);
                            Gangster gs2 = new Gangster("Gangster 3.png", new Vector2(-15, 450), false);
                            Gangster gs3 = new Gangster("Gangster 3.png", new Vector2(-30, 375), false);
                            gs.LoadContent(this.Content);
                            gs1.LoadContent(this.Content);
                            gs2.LoadContent(this.Content);
                            gs3.LoadContent(this.Content);
                            gs.Scale = 1.25f;
                            gs1.Scale = 1.25f;
                            gs2.Scale = 1.25f;
                            gs3.Scale = 1.25f;
                            mGangsters.Add(gs);
                            mGangsters.Add(gs1);
                            mGangsters.Add(gs2);
                            mGangsters.Add(gs3);
                            stage++;
                        }
                        // Adds one gangster per Update call, with Y stepping from 250 to 450 by 2.
                        // After the 101st spawn, spawnCount exceeds 100, is reset, and stage
                        // becomes 14.
                        if (stage == 13)
                        {
                            Gangster gs = new Gangster("Gangster 3.png", new Vector2(0, (250 + 2 * spawnCount)), false);
                            gs.LoadContent(this.Content);
                            gs.Scale = 1.25f;
                            mGangsters.Add(gs);
                            spawnCount++;
                            if (spawnCount > 100)
                            {
                                spawnCount = 0;
                                stage++;
                            }
                        }
                        // Touching the lever while attacking pulls it. Touching it any other way
                        // nudges the knight down 5 pixels per frame, so he can't stand on the
                        // lever without pulling it.
                        if (stage == 14 && knightSprite.Intersects(lever, 10))
                        {
                            if (knightSprite.touchEnemy())
                            {
                                mEffect = SpriteEffects.FlipHorizontally;
                                leverSwitch = true;
                                stage++;
                            }
                            else
                            {
                                knightSprite.Position.Y += 5;
                            }
                        }
                        // Final stage: gangsters left of X 400 that are not flying sink 5 pixels
                        // per frame, and any gangster below Y 450 gets health 0. The knight is
                        // held at X 400 or more, so only the gangsters fall.
                        if (stage == 15)
                        {
                            Boolean victory = true;
                            foreach (Gangster g in mGangsters)
                            {
                                if (g.Position.X < 400 && g.notFlying())
                                {
                                    g.Position.Y += 5;
                                }
                                if (g.Position.Y > 450)
                                {
                                    g.health = 0;
                                }
                            }
                            if (knightSprite.Position.X < 400)
                            {
                                knightSprite.Position.X = 400;
                            }
                            foreach (Gangster g in mGangsters)
                            {
                                if (g.health > 0)
                                    victory = false;
                            }
                            //stop for a second before victory screen
                            if (victory)
                            {
                                timeToWin++;
                                // Counts frames only while every gangster is dead. It is never
                                // reset, so a count built up earlier still applies.
                                if (timeToWin > 100)
                                {
                                    stage++;
                                }

                            }

                            // Same lever nudge as stage 14, so the knight can't stand on the
                            // pulled lever.
                            if (knightSprite.Intersects(lever, 10))
                            {
                                knightSprite.Position.Y += 5;
                            }
                        }
                        // The screen change takes effect from the next frame; the Level1 logic
                        // below still runs once more.
                        if (stage == 16)
                        {
                            mCurrentScreen = ScreenState.Victory;
                        }

                        // The wizard can be hit only from stage 5 on and while hitCheck is false.
                        // The knight's own touch is checked first, so attacking wins over taking
                        // damage. Otherwise the player loses one health and is knocked 200 pixels
                        // left, but only outside the 100-frame cover.
                        if (knightSprite.Intersects(dWSprite, 10) && stage >= 5 && !hitCheck) //don't check hits during cutscene to spawn gs
                        {
                            if (knightSprite.touchEnemy())
                            {
                                dWSprite.health--;
                                hitCheck = true;
                            }
                            else if (timeSinceHit > 100)
                            {
                                health--;
                                knightSprite.Position.X -= 200;
                                timeSinceHit = 0;
                            }
                        }
                        // For each live gangster, this loop updates its chase of the knight and
                        // resolves contact with him. It also pushes apart overlapping gangsters
                        // and recomputes cleared, checking dead gangsters for contact as well.
                        foreach (Gangster g in mGangsters)
                        {
                            if (g.health > 0)
                                g.Update(gameTime, knightSprite);
                            if (knightSprite.Intersects(g, 0))
                            {
                                // facingleft becomes true when the gangster is at or left of the
                                // knight's X, and the same flag is passed to every takeHit call
                                // below.
                                bool facingleft = false;
                                Boolean touchEnemy = knightSprite.touchEnemy();
                                Boolean touchHero = g.touchHero();
                                if (g.Position.X > knightSprite.Position.X)
                                {
                                    facingleft = false;
                                }
                                else
                                {
                                    facingleft = true;
                                }
                                // When both are attacking, only the clash sound and knockbacks
                                // happen, with no health lost on either side; the player's attack
                                // alone wins, and the gangster's attack alone lands only outside
                                // the cover window.
                                if (touchEnemy && touchHero)
                                {
                                    clashClip.Play();
                                    knightSprite.takeHit(120, facingleft);
                                    g.takeHit(120, facingleft);
                                }
                                else if (touchEnemy)
                                {
                                    // A gangster takes one point per frame of contact while the
                                    // knight is attacking, and is knocked back and stunned each
                                    // time.
                                    groanClip.Play();
                                    g.health--;
                                    g.takeHit(120, facingleft);
                                    g.stun();
                                    // A dead gangster is moved to X -200, away from the fight.
                                    // cleared is set here, but the loop below turns it back off if
                                    // any gangster is still alive.
                                    if (g.health < 1)
                                    {
                                        g.Position.X = -200;
                                        cleared = true;
                                    }
                                }
                                else if (touchHero && timeSinceHit > 100)
                                {
                                    // Uses the same 100-frame cover as fireballs and the wizard,
                                    // so a crowd of gangsters takes at most one health per window.
                                    health--;
                                    knightSprite.takeHit(120, facingleft);
                                    punchClip.Play();
                                    timeSinceHit = 0;
                                }
                            }

                            //make sure gangsters are not overlapping with each other
                            foreach (Gangster gs in mGangsters)
                            {
                                // Runs for every pair, so after the whole loop cleared can only
                                // still be true when no gangster has health left.
                                if (gs.health > 0)
                                {
                                    cleared = false;
                                }
                                // Of two overlapping gangsters, the one further right moves 5
                                // right and down, and the other moves 5 left and up. Equal X
                                // counts as left, and since each pair is visited in both orders
                                // they are pushed apart.
                                if (g.Intersects(gs, 5) && g != gs)
                                {
                                    if (g.Position.X - gs.Position.X > 0)
                                    {
                                        g.Position.X += 5;
                                        g.Position.Y += 5;
                                    }
                                    else
                                    {
                                        g.Position.X -= 5;
                                        g.Position.Y -= 5;
                                    }
                                }
                            }
                        }
                        // Placed after the gangster loop, so these two spawns join the loops next
                        // frame. Clearing cleared stops a kill made earlier this frame from moving
                        // stage 4 on at once.
                        if (stage == 3)
                        {
                            Gangster g = new Gangster("Gangster 3.png", new Vector2(-25,250), false);
                            Gangster g1 = new Gangster("Gangster 3.png", new Vector2(0, 350), false);
                            g.LoadContent(this.Content);
                            g1.LoadContent(this.Content);
                            g.Scale = 1.25f;
                            g1.Scale = 1.25f;
                            mGangsters.Add(g);
                            mGangsters.Add(g1);
                            stage++;
                            cleared = false;
                        }
                        // Stages 1, 3, 4, 11, 14 and 15 end by killing everything. Advancing sets
                        // advanceScreen, so at stages 1 and 11 the player then walks right to
                        // scroll to the next stage (2 to 3, 12 to 13). Clearing stage 15 goes
                        // straight to 16.
                        if (cleared && stage != 2)
                        {
                            if ((stage < 5) || (stage == 11) || (stage == 14) || (stage == 15))
                            {
                                advanceScreen = true;
                                cleared = false;
                                stage++;
                            }
                        }
                        
                        break;
                    }
                case ScreenState.Title:
                    {
                        // Enter starts the level. Every level field is set only in Initialize, so
                        // the level runs once per launch.
                        if (Keyboard.GetState().IsKeyDown(Keys.Enter))
                        {
                            mCurrentScreen = ScreenState.Level1;
                        }
                        break;
                    }
            }
            // Lets the framework update any registered game components after the game's own logic.
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // BackToFront sorting uses each sprite's layer depth, drawing depth 1 (the background)
            // first and depth 0 last, so draw order here does not decide overlap.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            // Only the current screen is drawn; the end screens and the title are single
            // full-screen images.
            switch (mCurrentScreen)
            {
                case ScreenState.Victory:
                    {
                        spriteBatch.Draw(mVictory, Vector2.Zero, Color.White);
                        break;
                    }
                case ScreenState.GameOver:
                    {
                        spriteBatch.Draw(mGameOver, Vector2.Zero, Color.White);
                        break;
                    }
                case ScreenState.Title:
                    {
                        spriteBatch.Draw(mTitle, Vector2.Zero, Color.White);
                        break;
                    }
                case ScreenState.Level1:
                    {
                        //Render background.
                        mBackgroundOne.Draw(spriteBatch, 1f);

                        // After the lever is pulled, background three is drawn at the origin in
                        // place of background two.
                        if (leverSwitch == false)
                        {
                            mBackgroundTwo.Draw(spriteBatch, 1f);
                        }
                        else
                        {
                            mBackgroundThree.Draw(spriteBatch, 1f);
                        }

                        // Drawn at layer depth 0 with mEffect, so the lever flips once leverSwitch
                        // is set and stays in front of the backgrounds.
                        if (stage >= 13)
                        {
                            lever.Draw(spriteBatch, mEffect, 0);
                        }
                        // Blinks at 20 frames on and about 20 off. The counter is not reset
                        // between stages 2, 9 and 12, so each prompt starts wherever the last one
                        // left off.
                        if (stage == 2 || stage == 9 || stage == 12)
                        {
                            timeToDrawArrow++;
                            if (timeToDrawArrow < 20)
                            {
                                arrow.Draw(spriteBatch);
                            }
                            else if(timeToDrawArrow > 40)
                            {
                                timeToDrawArrow = 0;
                            }
                        }
                        // Wizard.Draw also draws its fireballs, so they appear only from stage 5
                        // on, matching when the wizard updates.
                        if (stage >= 5)
                        {
                            dWSprite.Draw(spriteBatch);
                        }
                        knightSprite.Draw(spriteBatch);
                        // Dead gangsters stay in the list but are not drawn.
                        foreach (Gangster g in mGangsters)
                        {
                            if (g.health > 0)
                                g.Draw(spriteBatch);
                        }
                        // Health 1 to 6 picks the matching hearts sprite; any other value,
                        // including 0 or less, falls to default and shows the empty one.
                        switch (health)
                        {
                            default:
                                {
                                    hearts0.Draw(spriteBatch);
                                    break;
                                }
                            case 1:
                                {
                                    hearts1.Draw(spriteBatch);
                                    break;
                                }
                            case 2:
                                {
                                    hearts2.Draw(spriteBatch);
                                    break;
                                }
                            case 3:
                                {
                                    hearts3.Draw(spriteBatch);
                                    break;
                                }
                            case 4:
                                {
                                    hearts4.Draw(spriteBatch);
                                    break;
                                }
                            case 5:
                                {
                                    hearts5.Draw(spriteBatch);
                                    break;
                                }
                            case 6:
                                {
                                    hearts6.Draw(spriteBatch);
                                    break;
                                }
                        }
                        break;
                    }
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
