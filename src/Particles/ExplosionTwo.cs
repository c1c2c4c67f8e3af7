/*
 * Plays a 78-frame explosion once, centered on its position, with no sound. Each frame comes from
 * the time elapsed since start, and GetRekkt is called after the last one. Load1 loads the static
 * frames and must run before any instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Faller_4.Particles
{
    internal class ExplosionTwo : Particle
    {
        private static Texture2D[] textures;
        private static Vector2 origin;

        private float rotation;
        private float scale;

        private float start;
        private int index;

        public static void Load1(ContentManager Content)
        {
            textures = new Texture2D[78];
            // Asset names run from 1 to 78 and are stored at index i - 1.
            for (var i = 1; i < 79; i++)
            {
                textures[i - 1] = Content.Load<Texture2D>("Explosion2/" + i);
            }

            // The center of the first frame serves as the pivot for every frame.
            origin = new Vector2(textures[0].Width * 0.5f, textures[0].Height * 0.5f);
        }

        public ExplosionTwo(Vector2 center, float rotation, float scale)
        {
            position = center;
            this.rotation = rotation;
            this.scale = scale;

            index = 0;
            start = Game1.Time;
        }

        public override void Update()
        {
            // The rate is 0.02 frames per unit, so frame 77 lasts until 3900 units, after which
            // GetRekkt runs.
            index = (int)((Game1.Time - start) * 0.02f);

            if (index > 77)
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
