/*
 * Loops a 52-frame flame animation at a fixed spot. Each instance starts at a random frame, so
 * neighboring fires are out of step. Frames are picked in Draw rather than in the empty Update, so
 * the animation advances only while the fire is drawn. Load1 must fill the static frames before
 * any instance is built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    internal class FireStill : Particle
    {
        private static Vector2 origin = new Vector2(40f, 191f);
        private static Texture2D[] textures;

        protected float rotation;
        protected float scale;

        private float start;
        private int index;

        public static void Load1(ContentManager Content)
        {
            textures = new Texture2D[52];
            var i = 0;

            while (i < textures.Length)
            {
                // The pre-increment maps names 1 to 52 onto slots 0 to 51.
                textures[i] = Content.Load<Texture2D>("Fire/" + (++i));
            }
        }

        public FireStill(Vector2 position, float scale, float rotation)
        {
            this.position = position;
            this.scale = scale;
            this.rotation = rotation;

            index = Stuff.RandomInt(textures.Length);
            // Backdates start so the elapsed time already matches the chosen frame. For example,
            // index 10 gives start = now - 500, and 500 * 0.02 = 10.
            start = Game1.Time - index / 0.020f;
        }

        public override void Update()
        {
           
        }

        public override void Draw(SpriteBatch batch)
        {
            index = (int)((Game1.Time - start) * 0.020f);
            // Comparing against the array length ties the wrap point to the number of loaded
            // frames.
            if (index >= textures.Length)
            {
                start = Game1.Time;
                index = 0;
            }

            batch.Draw(textures[index], position, null, white, rotation, origin, scale, SpriteEffects.None, 0f);
        }
    }
}
