/*
 * Sets up the USA scenario: a Trump player, a USASpawner, red and blue light and dark colours, and
 * a background of stars and eagles scrolled with the camera. Both collision outcomes add a
 * DiosMioMexican front particle. A winning collision also adds the shared fire, smoke and
 * explosion burst and a looping fire sound.
 */
using Faller_4.BackgroundParticles;
using Faller_4.Cards;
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
    class USA : Scenario
    {
        /// <summary>
        /// Static textures filled by Load1; the constructor reads them, so Load1 must run first.
        /// </summary>
        private static Texture2D earthTexture,destroyedTexture , wallTexture;

        BackgroundArray background;

        public static void Load1(ContentManager Content)
        {
            earthTexture = Content.Load<Texture2D>("Level/USAEarth");
            destroyedTexture= Content.Load<Texture2D>("Level/USADestroyed");
            wallTexture = Content.Load<Texture2D>("Level/USAWall");
            
        }

        float oldCamY;
        SoundEffectInstance fireSfx;

        /// <summary>
        /// tapHeight 140 is above both the base default and Earth's 100. The one wall texture is
        /// used for both sides.
        /// </summary>
        public USA():base()
        {
            collisionPoint = 80;
            tapHeight = 140;
            wall = wallTexture;
            wallRigth = wall;
            planet = earthTexture;
            aura = DefaultAura;
            player = new Trump();
            spawner = new USASpawner();
            height = GetDefaultDifficultyHeight();

            lightColor = new Color(208,0,0);
            darkColor = new Color(0,0,176);

            background = new BackgroundArray();
            for (int i = 0; i < 25; i++)
            {
                background.Add(new Star());
            }
            // 15 eagles join the 25 stars in one array, so they scroll and draw together.
            for (int i = 0; i < 15; i++)
            {
                background.Add(new Eagle());
            }
            planetDestroyed = destroyedTexture;
        }
        /// <summary>
        /// Seeds oldCamY so the first Update moves the background by the real camera change instead
        /// of from zero.
        /// </summary>
        public override void OnOpen()
        {
            oldCamY = level.GetCamY();
        }

        public override void Update()
        {
            float camY = level.GetCamY();
            background.TranslateY(oldCamY - camY);
            background.UpdateParticles();
            oldCamY = camY;
        }
        public override void DrawBackground(SpriteBatch batch)
        {
            batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null,scaleTransform);

            background.DrawParticles(batch);

            batch.End();
        }

        /// <summary>
        /// Runs on a losing collision, and OnCollideWin calls it as well.
        /// </summary>
        public override void OnCollideLose()
        {
            level.AddFrontParticle(new DiosMioMexican(level));
        }

        public override void OnCollideWin()
        {
            // Calling the lose handler first means a win adds the same front particle before the
            // burst.
            OnCollideLose();
            Vector2 planetPos = level.GetPlanetPos();
            // planet is the USAEarth texture. With collisionPoint 80, fire and smoke go from
            // planetPos.Y + 80 across the rest of its height.
            float dif = planet.Height - collisionPoint;
            planetPos.Y += collisionPoint;

            for(int i = Stuff.RandomInt(10) + 20; i != 0; i--)
            {
                level.AddParticle(new FireStill(
                    new Vector2(Stuff.Random(Level.Width),
                    (planetPos.Y) +Stuff.Random(dif)),
                    0.225f + Stuff.Random(0.075f),
                    Stuff.Random(0.25f) - 0.125f)
                    ) ;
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
            // A new looping instance on each win; OnQuit stops and disposes it.
            fireSfx = fireSoundEffect.CreateInstance();
            fireSfx.IsLooped = true;
            fireSfx.Play();
        }
        /// <summary>
        /// Only the fire sound needs stopping and releasing here; it is null unless a win has
        /// happened.
        /// </summary>
        public override void OnQuit()
        {
            if (fireSfx != null)
            {
                fireSfx.Stop();
                fireSfx.Dispose();
            }
        }
    }
}
