/*
 * Plays a 198-frame smoke animation starting from the time the particle is created, then removes
 * itself after the last frame.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class SmokeParticle : Particle
    {
        private static Texture2D[] textures;
        private static int maxLength;
        private static Vector2 origin = new Vector2(37.5f, 3.375f);

        private float time, rotation, scale;

        private int index;

        public static void Load1(ContentManager Content)
        {
            const int length = 198;
            textures = new Texture2D[length];
            for (int i = 0; i < length; )
                textures[i] = Content.Load<Texture2D>("Smoke/" + ++i);

            maxLength = textures.Length - 1;
        }

        public SmokeParticle(Vector2 position, float scale, float rotation)
        {
            this.position = position;
            time = Game1.Time;
            // Stores the scale negated and multiplied by 4/3, so 0.75 becomes -1.
            this.scale = scale * (-4f / 3);

            index = 0;

            this.rotation = rotation;
        }

        public override void Update()
        {
            // The frame follows elapsed time at 0.015 frames per time unit. Frame 197 is reached
            // at about 13134 units, and the particle is queued for removal once 13200 have passed.
            index = (int)((Game1.Time - time) * 0.015f);
            if (index > maxLength)
                GetRekkt();
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(textures[index], position, null, white, rotation, origin, scale, SpriteEffects.None, 0);
        }
    }
}
