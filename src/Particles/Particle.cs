/*
 * Defines the particle base type and the list that owns particles. Load fills six shared star
 * textures with centred origins and then runs each listed subclass's static loader, so it must run
 * before those particles are built. ParticleArray.Add links each particle back to its list so that
 * GetRekkt can queue its own removal. UpdateParticles applies queued removals only after all
 * updates, so the list does not change while it is being enumerated.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Faller_4.Particles
{
    public abstract class Particle
    {
        static protected Texture2D[] defaultTextures;
        static protected Vector2[] defaultOrigins;

        protected static Color white = Color.White, black = Color.Black;
        protected static Vector2 zero = Vector2.Zero;
        protected Vector2 position;

        ParticleArray array;

        public abstract void Update();
        public abstract void Draw(SpriteBatch batch);

        public static void Load(ContentManager Content)
        {
            const int length = 6;
            defaultTextures = new Texture2D[length];
            defaultOrigins = new Vector2[length];

            for (int i = 0; i < length; i++)
            {
                defaultTextures[i] = Content.Load<Texture2D>("Particles/Star" + i);
                defaultOrigins[i] = new Vector2(defaultTextures[i].Width * 0.5f, defaultTextures[i].Height * 0.5f);
            }

            ExplosionOne.Load1(Content);
            FireStill.Load1(Content);
            SupaRandomParticle.Load1();
            HumansKilledCounterParticle.Load1();
            CenteredBlinkingText.Load1();
            Obama.Load1(Content);
            TapAnywhereToStart.Load1(Content);
            ExplosionTwo.Load1(Content);
            ExplosionThree.Load1(Content);
            DiosMioMexican.Load1(Content);
            DancingMarcianito.Load1(Content);
            Illuminati.Load1(Content);
            UIEnergyParticle.Load1(Content);
            SmokeParticle.Load1(Content);
            UnlockExplosionParticle.Load1(Content);
            TextUpDisappear.Load1();
            PlayerHelpSpeechBubble.Load1(Content);
        }

        public static Texture2D[] GetStarTextures()
        {
            return defaultTextures;
        }

        public static Vector2[] GetStarOrigins()
        {
            return defaultOrigins;
        }

        public void SetArray(ParticleArray arr)
        {
            array = arr;
        }

        /// <summary>
        /// Requires the particle to have been added through ParticleArray.Add, which sets array.
        /// The particle still finishes this update and leaves when the list flushes its queue.
        /// </summary>
        public void GetRekkt()
        {
            array.Remove(this);
        }
    }

    public class ParticleArray
    {
        List<Particle> array, remove;

        public ParticleArray()
        {
            array = new List<Particle>();
            remove = new List<Particle>();
        }

        public void UpdateParticles()
        {
            foreach (Particle p in array)
                p.Update();

            // Removing inside the first loop would change the list during foreach and throw. A
            // particle queued twice is removed once, because the second List.Remove simply returns
            // false.
            foreach (Particle r in remove)
                array.Remove(r);

            remove.Clear();
        }

        public void DrawParticles(SpriteBatch batch)
        {
            foreach (Particle p in array)
                p.Draw(batch);
        }

        public void Remove(Particle p)
        {
            remove.Add(p);
        }

        public void Add(Particle p)
        {
            p.SetArray(this);
            array.Add(p);
        }

        /// <summary>
        /// Empties only the live list; anything already queued in remove is left for the next
        /// UpdateParticles.
        /// </summary>
        public void Clear()
        {
            array.Clear();
        }
    }
}
