/*
 * Sets up the Mars scenario: separate left and right walls, a MarsShip player, a MarsSpawner,
 * green light and dark colours, and its own song and aura colour. The background is split into two
 * arrays. backgroundStars holds stars and dancing figures and is drawn with the screen scale only.
 * backgroundThings holds tinted moving particles and is also shifted by the camera's X. Update
 * nudges the walls each frame and scrolls both arrays by the camera's vertical change. A winning
 * collision adds the shared fire, smoke and explosion burst plus several small dancing figures
 * near the player's explosion point.
 */
using Faller_4.BackgroundParticles;
using Faller_4.Particles;
using Faller_4.Players;
using Faller_4.Spawner;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System;

namespace Faller_4.Scenarios
{
    class Mars :Scenario
    {
        /// <summary>
        /// Static assets filled by Load1; every Mars instance reads the same textures and song.
        /// </summary>
        private static Texture2D marsTexture, marsDestroyedTexture, wallLeft, wallRight;
        private static Song catalystSong;
        BackgroundArray backgroundStars, backgroundThings;

        /// <summary>
        /// Scenario.Load calls this, and it must run before any Mars is constructed, since the
        /// constructor copies these statics.
        /// </summary>
        public static void Load1(ContentManager Content)
        {
            wallLeft = Content.Load<Texture2D>("Level/mars_wall");
            wallRight= Content.Load<Texture2D>("Level/mars_wall_right");
            catalystSong = Content.Load<Song>("Sounds/Music/the_catalyst");
            marsTexture = Content.Load<Texture2D>("Level/Mars");
            marsDestroyedTexture = Content.Load<Texture2D>("Level/Mars_destroyed");
        }
        public Mars()
        {
            collisionPoint = 30;
            tapHeight = 100;
            wall = wallLeft;
            wallRigth = wallRight;
            planet = marsTexture;

            aura = DefaultAura;
            player = new MarsShip();
            spawner = new MarsSpawner();
            height = GetDefaultDifficultyHeight();

            backgroundStars = new BackgroundArray();
            backgroundThings = new BackgroundArray();
            // 20 stars, then 10 BackgroundParticles.DancingMarcianito are added to the same array,
            // so both scroll and draw together.
            for (int i = 0; i < 20; i++)
            {
                backgroundStars.Add(new Star());
            }

            for(int i=0;i< 10; i++)
            {
                backgroundStars.Add(new BackgroundParticles.DancingMarcianito());
            }
            // Reuses the UI energy textures, each of the 15 particles picking one by random index.
            Texture2D[] ship = Particles.UIEnergyParticle.GetTextures();
            for (int i=0;i<15;i++)
            {
                // Each tint has green fixed at 72. Red is 128 plus RandomInt(20) and blue is 36
                // plus RandomInt(12), giving brownish shades.
                backgroundThings.Add(new BackgroundParticles.RandomMovingParticle(ship[Stuff.RandomInt(ship.Length)], 0.8f + Stuff.Random(0.4f), new Color(128+Stuff.RandomInt(20),72,36+ Stuff.RandomInt(12))));
            }

            lightColor = new Color(32, 255, 64);
            darkColor = new Color(16, 128, 32);
            planetDestroyed = marsDestroyedTexture;
        }
        float oldCamY;
        public override void OnOpen()
        {
            // Changes the game-wide back colour; nothing in this class sets it back on quit.
            Game1.game.BackColor = new Color(32, 8, 40);
            oldCamY = level.GetCamY();
        }

        public override void OnStart()
        {
        }
        public override void OnQuit()
        {
            if (fireSfx != null)
            {
                fireSfx.Stop();
                fireSfx.Dispose();
            }
        }
        public override void OnPause()
        {
        }
        public override void OnUnpause()
        {
        }
        /// <summary>
        /// Calls MoveWallAdjust(-0.5f) on every frame, before the scroll. Both arrays get the same
        /// delta, so they stay aligned vertically.
        /// </summary>
        public override void Update()
        {
            level.MoveWallAdjust(-0.5f);
            float camY = level.GetCamY();
            float dif = oldCamY - camY;
            backgroundStars.TranslateY(dif);
            backgroundThings.TranslateY(dif);
            backgroundStars.UpdateParticles();
            backgroundThings.UpdateParticles();

            oldCamY = camY;
        }
        SoundEffectInstance fireSfx;
        public override void OnCollideWin()
        {
            Vector2 planetPos = level.GetPlanetPos();
            float dif = marsTexture.Height - collisionPoint;
            planetPos.Y += collisionPoint;

            for (int i = Stuff.RandomInt(10) + 20; i != 0; i--)
            {
                level.AddParticle(new FireStill(
                    new Vector2(Stuff.Random(Level.Width),
                    (planetPos.Y) + Stuff.Random(dif)),
                    0.225f + Stuff.Random(0.075f),
                    Stuff.Random(0.25f) - 0.125f)
                    );
            }
            for (int i = Stuff.RandomInt(7) + 10; i != 0; i--)
            {
                level.AddParticle(new SmokeParticle(
                    new Vector2(Stuff.Random(Level.Width),
                    (planetPos.Y) + Stuff.Random(dif)),
                    0.225f + Stuff.Random(0.075f),
                    Stuff.Random(0.25f) - 0.125f)
                    );
            }
            for (int i = Stuff.RandomInt(5) + 5; i != 0; i--)
            {
                level.AddParticle(new ExplosionThree(
                    new Vector2(Stuff.Random(Level.Width), level.GetCamY() + Stuff.Random(player.GetExplosionPos().Y)),
                    Stuff.Random(0.7f) - 0.35f,
                    Stuff.Random(0.5f) + 0.6f));
            }

            fireSfx = fireSoundEffect.CreateInstance();
            fireSfx.IsLooped = true;
            fireSfx.Play();
           
            // Between 3 and 3 + RandomInt(3) small figures are added. Their Y is taken from the
            // player's explosion point, not the camera, so they gather where the player hit.
            for (int i = Stuff.RandomInt(3) + 3; i != 0; i--)
            {
                Vector2 personPos = new Vector2(Level.HalfWidth +
                     Stuff.Random(Game1.HalfWidth) - Game1.HalfWidth * 0.5f,
                     player.GetExplosionPos().Y + Stuff.Random(100));
                // Same rotation as in Earth: the figure is turned toward (Level.HalfWidth, camY +
                // 2 × ScreenHeight), minus Stuff.MathPI2.
                float personRotation = (float)Math.Atan2(level.GetCamY() + Game1.ScreenHeight+ Game1.ScreenHeight - personPos.Y, Level.HalfWidth - personPos.X) - Stuff.MathPI2;


                level.AddFrontParticle(new Particles.DancingMarcianito(personPos, personRotation, Stuff.Random(0.1f) + 0.3f));
            }
        }
        /// <summary>
        /// Uses two batches because the two arrays need different transforms. The stars use only
        /// scaleTransform.
        /// </summary>
        public override void DrawBackground(SpriteBatch batch)
        {
            batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, scaleTransform);

            backgroundStars.DrawParticles(batch);

            batch.End();

            

            // Translating by GetCamX before scaling moves backgroundThings with the camera's
            // horizontal offset, while the stars stay fixed.
            batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, Matrix.CreateTranslation(level.GetCamX(), 0, 0) * scaleTransform);

            backgroundThings.DrawParticles(batch);

            batch.End();

        }
        /// <summary>
        /// Overrides the base DefaultSong with the track loaded in Load1.
        /// </summary>
        public override Song Music
        {
            get
            {
                return catalystSong;
            }
        }
        public override Color AuraColor
        {
            get
            {
                return new Color(255,180,96);
            }
        }
    }
}
