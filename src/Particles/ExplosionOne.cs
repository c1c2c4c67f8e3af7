/*
 * Plays a 96-frame explosion once, along with a sound at construction. It picks each frame from
 * the time elapsed since start and calls GetRekkt once past the last frame. The constructor plays
 * the static sound and Draw reads the static frames, so Load1 must run before any instance is
 * built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Faller_4.Particles
{
    internal class ExplosionOne : Particle
    {
        private static Texture2D[] textures;
        private static Vector2 origin;
        private static SoundEffect sfx;

        private float rotation;
        private float scale;

        private float start;
        private int index;

        public static void Load1(ContentManager Content)
        {
            textures = new Texture2D[96];
            for (var i = 1; i < 97; i++)
            {
                textures[i - 1] = Content.Load<Texture2D>("Explosion/" + i);
            }

            // The origin is the horizontal center, 3 pixels above the bottom edge, so the blast
            // grows upward from center. Width / 2 is integer division, so a 101-wide frame gives
            // 50.
            origin = new Vector2(textures[0].Width / 2, textures[0].Height - 3);
            sfx = Content.Load<SoundEffect>("Sounds/SFX/explosion1");
        }

        public ExplosionOne(Vector2 center, float rotation, float scale)
        {
            position = center;
            this.rotation = rotation;
            this.scale = scale;

            index = 0;
            start = Game1.Time;
            // Plays at volume 0.4 with no pitch or pan change.
            sfx.Play(0.4f, 0, 0);
        }

        public override void Update()
        {
            // The rate is 0.017 frames per unit: frame 95 lasts until about 5647 units, after
            // which index 96 triggers GetRekkt.
            index = (int)((Game1.Time - start) * 0.017f);
            if (index > 95)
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
