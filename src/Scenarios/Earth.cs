/*
 * Sets up the Earth scenario: static assets loaded once by Load1, an Asteroid player, an
 * EarthSpawner, a field of 40 background stars and a looping marcianito sound. Level events drive
 * the sound: it plays on open if songs are allowed, stops on start, pauses and resumes with the
 * game, and is stopped on quit. Each frame, Update scrolls the stars by how far the camera moved.
 * A winning collision scatters fire, smoke and explosions over the planet, starts a looping fire
 * sound and sometimes adds a dancing figure.
 */
using Faller_4.BackgroundParticles;
using Faller_4.Particles;
using Faller_4.Players;
using Faller_4.Spawner;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Faller_4.Scenarios
{
    class Earth :Scenario
    {
        /// <summary>
        /// Static, so every Earth instance shares them; Load1 fills them and the constructor only
        /// reads them.
        /// </summary>
        private static Texture2D earthTexture,earthDestroyedTexture, wallTexture;
        public static SoundEffect marcianitoSong;
        BackgroundArray background;

        /// <summary>
        /// Camera Y from the previous Update, so the background moves by the change in camera
        /// position; OnOpen seeds it.
        /// </summary>
        float oldCamY;
        /// <summary>
        /// Must run before any Earth is built, because the constructor calls CreateInstance on
        /// marcianitoSong. The wall is taken from Game1.game.wall, so that field has to be loaded
        /// before this runs.
        /// </summary>
        public static void Load1(ContentManager Content)
        {
            wallTexture = Game1.game.wall;
            earthTexture = Content.Load<Texture2D>("Level/Earth1");
            earthDestroyedTexture = Content.Load<Texture2D>("Level/EarthDestroyed");
            marcianitoSong = Content.Load<SoundEffect>("Sounds/SFX/marcianito");
        }
        public Earth():base()
        {
            collisionPoint = 80;
            tapHeight = 100;
            wall = wallTexture;
            wallRigth = wall;
            planet = earthTexture;
            aura = DefaultAura;
            player = new Asteroid();
            spawner = new EarthSpawner() ;
            height = GetDefaultDifficultyHeight();
            
            background = new BackgroundArray();
            for (int i = 0; i < 40; i++)
            {
                background.Add(new Star());
            }

            lightColor = defaultLightColor;
            darkColor = defaultDarkColor;
            planetDestroyed = earthDestroyedTexture;
            // Each Earth gets its own instance, so stopping or pausing it does not touch the sound
            // of another Earth.
            marcianitoSfx = marcianitoSong.CreateInstance();
        }

        SoundEffectInstance marcianitoSfx;
        /// <summary>
        /// Needs level, so SetLevel must have run first. The sound only loops here, before the run
        /// starts, and only when Stuff.allowPlaySongs is set.
        /// </summary>
        public override void OnOpen()
        {
            oldCamY = level.GetCamY();
            if (Stuff.allowPlaySongs)
            {
                marcianitoSfx.IsLooped = true;
                marcianitoSfx.Play();
                marcianitoSfx.Volume = 0.6f;
            }
        }
        /// <summary>
        /// Stops the opening loop when play begins, so the tune belongs to the opening screen.
        /// </summary>
        public override void OnStart()
        {
            if(marcianitoSfx.State == SoundState.Playing)
            {
                marcianitoSfx.Stop();
            }
        }
        public override void OnQuit()
        {
            if (marcianitoSfx.State == SoundState.Playing)
            {
                marcianitoSfx.Stop();
            }
            if(fireSfx != null)
            {
                fireSfx.Stop();
                fireSfx.Dispose();
            }
        }
        public override void OnPause()
        {
            if (marcianitoSfx.State == SoundState.Playing)
            {
                marcianitoSfx.Pause();
            }
        }
        /// <summary>
        /// Resumes only a Paused sound, so one that OnStart stopped is not brought back by
        /// unpausing.
        /// </summary>
        public override void OnUnpause()
        {
            if (marcianitoSfx.State == SoundState.Paused)
            {
                marcianitoSfx.Resume();
            }
        }

        /// <summary>
        /// Example: if oldCamY is 500 and camY is 520, the stars are translated by -20, moving them
        /// against the camera.
        /// </summary>
        public override void Update()
        {
            float camY = level.GetCamY();
            background.TranslateY(oldCamY - camY);
            background.UpdateParticles();

            oldCamY = camY;
        }
        SoundEffectInstance fireSfx;
        public override void OnCollideWin()
        {
            
            Vector2 planetPos = level.GetPlanetPos();
            // Spawn band for fire and smoke: from planetPos.Y + collisionPoint (80 here) down
            // across the rest of the texture. If the texture were 300 tall, dif would be 220 and y
            // would be planetPos.Y + 80 + Stuff.Random(220).
            float dif = earthTexture.Height - collisionPoint;
            planetPos.Y += collisionPoint;

            // Counts down from 20 + Stuff.RandomInt(10) to zero, one fire particle per step, with
            // random scale and rotation offsets.
            for (int i = Stuff.RandomInt(10) + 20; i != 0; i--)
            {
                level.AddParticle(new FireStill(
                    new Vector2(Stuff.Random(Level.Width),
                    (planetPos.Y) + Stuff.Random(dif)),
                    0.225f + Stuff.Random(0.075f),
                    Stuff.Random(0.25f) - 0.125f)
                    );
            }
            for(int i= Stuff.RandomInt(7)+ 10;i!=0;i--)
            {
                level.AddParticle(new SmokeParticle(
                    new Vector2(Stuff.Random(Level.Width),
                    (planetPos.Y) + Stuff.Random(dif)),
                    0.225f + Stuff.Random(0.075f),
                    Stuff.Random(0.25f) - 0.125f)
                    );
            }
            // Explosions sit between the camera top and the camera top plus the player's explosion
            // Y, unlike the fire and smoke, which sit on the planet.
            for(int i = Stuff.RandomInt(5) + 5; i != 0; i--)
            {
                level.AddParticle(new ExplosionThree(
                    new Vector2(Stuff.Random(Level.Width),level.GetCamY() + Stuff.Random(player.GetExplosionPos().Y)),
                    Stuff.Random(0.7f) - 0.35f,
                    Stuff.Random(0.5f) + 0.6f));
            }

            // A new looping instance is made on each win. OnQuit stops and disposes it; it stays
            // null until a win.
            fireSfx = fireSoundEffect.CreateInstance();
            fireSfx.IsLooped = true;
            fireSfx.Play();

            // A one-in-three chance on impact replaces the music with the marcianito sound at full
            // volume, plus a dancing figure. With songs turned off only the figure shows.
            if (Stuff.RandomInt(3) == 0)
            {
                Stuff.StopSong();
                marcianitoSfx.Volume = 1;
                if (Stuff.allowPlaySongs) marcianitoSfx.Play();

                // X is Level.HalfWidth shifted by a random part of Game1.HalfWidth, minus half of
                // Game1.HalfWidth. Y starts 100 below the camera top.
                Vector2 personPos = new Vector2(Level.HalfWidth + Stuff.Random(Game1.HalfWidth) - Game1.HalfWidth * 0.5f,
                     level.GetCamY()+100+ Stuff.Random(Game1.HalfHeigth));
                // Atan2 of the vector from the figure to the point (Level.HalfWidth, camY + 2 ×
                // ScreenHeight), minus Stuff.MathPI2, turns the figure toward that point below the
                // screen centre.
                float personRotation = (float) Math.Atan2(level.GetCamY() + Game1.ScreenHeight + Game1.ScreenHeight - personPos.Y, Level.HalfWidth - personPos.X)- Stuff.MathPI2;


                level.AddFrontParticle(new Particles.DancingMarcianito(personPos, personRotation, Stuff.Random(0.15f) + 0.55f));
            }
        }
        public override void OnCollideLose()
        {
        }
        public override void DrawBackground(SpriteBatch batch)
        {
            // Opens and closes its own batch. scaleTransform comes from SetLevel, and BackToFront
            // sorts by each sprite's layer depth rather than by draw order.
            batch.Begin(SpriteSortMode.BackToFront ,BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, scaleTransform);

            background.DrawParticles(batch);

            batch.End();
        }
    }
}
