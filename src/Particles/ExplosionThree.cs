/*
 * Plays a 119-frame explosion once, with no sound. It picks each frame from the time elapsed since
 * start and calls GetRekkt once past the last one. Load1 fills the static frames and must run
 * before any instance is built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Faller_4.Particles
{
    internal class ExplosionThree : Particle
    {
        private static Texture2D[] textures;
        private static Vector2 origin;

        private float rotation;
        private float scale;

        private float start;
        private int index;

        public static void Load1(ContentManager Content)
        {
            textures = new Texture2D[119];
            var i = 0;

            while (i < textures.Length)
            {
                // The pre-increment maps asset names 1 to 119 onto slots 0 to 118.
                textures[i] = Content.Load<Texture2D>("Explosion3/" + (++i));
            }

            // Uses a fixed pivot for all frames rather than one measured from the first texture.
            origin = new Vector2(48.3333f, 52.3333f);
           
        }

        public ExplosionThree(Vector2 center, float rotation, float scale)
        {
            position = center;
            this.rotation = rotation;
            this.scale = scale;

            index = 0;
            start = Game1.Time;
        }

        public override void Update()
        {
            // The rate is 0.015 frames per unit, so 2000 units elapsed shows frame 30, and the 119
            // frames span about 7933 units.
            index = (int)((Game1.Time - start) * 0.015f);

            if (index > 118)
            {
                GetRekkt();
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(textures[index], position, null, white, rotation, origin, scale, SpriteEffects.None, 0f);
        }
    }
}
