/*
 * Sets up the dungeon-themed scenario. The static Load1 loads its textures and song, and the
 * constructor copies them into the base Scenario fields, so Load1 must run before any instance is
 * built. Each Update scrolls a field of star particles against the camera. A win scatters fire,
 * smoke and explosion particles and starts a looping fire sound, and OnQuit stops that sound.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.Players;
using Faller_4.Particles;
using Faller_4.BackgroundParticles;
using Faller_4.Spawner;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Faller_4.Scenarios
{
    class DungeonQuest : Scenario
    {
        private static Texture2D dqWall;
        private static Texture2D dqPlanet;
        private static Texture2D backgroundTexture;
        private static Texture2D dungeonDestroyed;

        private static Song bitsong;
        
        private static Vector2 zero = Vector2.Zero;
        private static Color backColor = new Color(15, 5, 35, 255);

        private float oldCamY;

        /// <summary>
        /// Fills the static textures and song that every instance shares; until this runs, the
        /// constructor would copy unloaded values into the wall, planet and destroyed-planet
        /// fields.
        /// </summary>
        public static void Load1(ContentManager Content)
        {
            dqWall = Content.Load<Texture2D>("Level/DungeonWall");
            dqPlanet = Content.Load<Texture2D>("Level/DungeonPlanet");
            backgroundTexture = Content.Load<Texture2D>("Level/dqBack");
            dungeonDestroyed = Content.Load<Texture2D>("Level/DQDestroyed");
            bitsong = Content.Load<Song>("Sounds/Music/8bitdungeon");
        }

        BackgroundArray background;
        private SoundEffectInstance fireSfx;

        /// <summary>
        /// The right wall uses the same texture as the left, and the player and spawner are the
        /// dungeon-specific types.
        /// </summary>
        public DungeonQuest()
        {
            tapHeight = 80;
            collisionPoint = 105;
            wall = dqWall;
            wallRigth = wall;
            planet = dqPlanet;
            aura = Scenario.DefaultAura;
            height = Scenario.GetDefaultDifficultyHeight();

            lightColor = new Color(255, 150, 0);
            darkColor = new Color(255, 76, 0);

            player = new DungeonFireball();
            spawner = new DungeonSpawner();
            background = new BackgroundArray();
            // Builds 18 stars whose red channel is a random amount above 170, with green and blue
            // fixed, so each star gets a slightly different purple.
            for (int i = 0; i < 18; i++) background.Add(new BackgroundParticles.Star(new Color(Stuff.RandomInt(35) + 170, 10, 200)));

            planetDestroyed = dungeonDestroyed;
        }

        /// <summary>
        /// Shifts the stars by the camera's movement since the last call, so they scroll against
        /// the level. oldCamY starts at 0, so the first call moves them by -camY.
        /// </summary>
        public override void Update()
        {
            float camY = level.GetCamY();
            background.TranslateY(oldCamY - camY);
            background.UpdateParticles();
            oldCamY = camY;
        }

        public override void OnCollideWin()
        {
            Vector2 planetPos = level.GetPlanetPos();
            // dif is the height of the planet texture below the collision line. The particles
            // below land between planetPos.Y + collisionPoint and the bottom of the planet; with
            // collisionPoint 105, a 300-pixel planet gives a 195-pixel band.
            float dif = planet.Height - collisionPoint;
            planetPos.Y += collisionPoint;

            // Each loop starts from a random count plus a base (20 for fire, 10 for smoke, 5 for
            // explosions) and counts down to zero, placing each particle at a random X across the
            // level width.
            for (int i = Stuff.RandomInt(10) + 20; i != 0; i--) level.AddParticle(new FireStill(new Vector2(Stuff.Random(Level.Width), planetPos.Y + Stuff.Random(dif)), Stuff.Random(0.075f) + 0.225f, Stuff.Random(0.25f) - 0.125f));
            for (int i = Stuff.RandomInt(7) + 10; i != 0; i--) level.AddParticle(new SmokeParticle(new Vector2(Stuff.Random(Level.Width), planetPos.Y + Stuff.Random(dif)), Stuff.Random(0.075f) + 0.225f, Stuff.Random(0.25f) - 0.125f));
            // Explosions are placed vertically between the camera top and the player's explosion
            // Y, not on the planet band used above.
            for (int i = Stuff.RandomInt(5) + 5; i != 0; i--) level.AddParticle(new ExplosionThree(new Vector2(Stuff.Random(Level.Width), level.GetCamY() + Stuff.Random(player.GetExplosionPos().Y)), Stuff.Random(0.7f) - 0.35f, Stuff.Random(0.5f) + 0.6f));

            // This is a looping fire sound. OnQuit stops and releases it, and it plays until then.
            fireSfx = fireSoundEffect.CreateInstance();
            fireSfx.IsLooped = true;
            fireSfx.Play();
        }

        /// <summary>
        /// The null check covers a quit that comes before any win, when no fire sound was ever
        /// created.
        /// </summary>
        public override void OnQuit()
        {
            if (fireSfx != null)
            {
                fireSfx.Stop();
                fireSfx.Dispose();
            }
        }

        public override void DrawBackground(SpriteBatch batch)
        {
            // Immediate sorting draws in call order, so the tinted backdrop is drawn first and the
            // stars land on top of it; PointClamp keeps the pixel art sharp.
            batch.Begin(sortMode: SpriteSortMode.Immediate, transformMatrix: scaleTransform, samplerState: SamplerState.PointClamp, blendState: BlendState.NonPremultiplied);
            batch.Draw(backgroundTexture, zero, backColor);
            background.DrawParticles(batch);
            batch.End();
        }

        public override Song Music { get { return bitsong; } }
    }
}
