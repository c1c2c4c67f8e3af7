/*
 * Plays a looping 154-frame animation at a fixed spot. It picks the frame from the time elapsed
 * since start and restarts the clock once past the last frame. The frames and their shared origin
 * are static and loaded once by Load1, which must run before any instance is built. getMarci and
 * GetCurrent expose the frames to other code.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Faller_4.Particles
{
    internal class DancingMarcianito : Particle
    {
        protected static Texture2D[] textures;
        protected static Vector2 origin;

        protected float rotation;
        protected float scale;

        private float start;
        private int index;

        public static Texture2D[] getMarci()
        {
            return textures;
        }

        public static void Load1(ContentManager Content)
        {
            textures = new Texture2D[154];
            var i = 0;

            while (i < textures.Length)
            {
                // The pre-increment makes the asset names run from 1 to 154 while filling slots 0
                // to 153.
                textures[i] = Content.Load<Texture2D>("Marcianito/" + (++i));
            }

            // The center of the first frame is used as the pivot for every frame.
            origin = new Vector2(textures[0].Width * 0.5f, textures[0].Height * 0.5f);
        }

        public DancingMarcianito(Vector2 center, float rotation, float scale)
        {
            position = center;
            this.rotation = rotation;
            this.scale = scale;

            index = 0;
            start = Game1.Time;

        }

        public override void Update()
        {
            // The rate is 0.020625 frames per time unit, so 1000 units elapsed gives frame 20, and
            // frame 154 arrives after about 7467 units.
            index = (int)((Game1.Time - start) * 0.020625f);

            // Resetting to frame 0 before Draw runs keeps the index inside the 154-slot array.
            if (index > 153)
            {
                index = 0;
                start = Game1.Time;
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(textures[index], position, null, white, rotation, origin, scale, SpriteEffects.None, 0f);
        }

        public float GetRotation()
        {
            return rotation;
        }

        public float GetScale()
        {
            return scale;
        }

        public Texture2D GetCurrent()
        {
            return textures[index];
        }
    }
}
