/*
 * Pulls a sprite from a start point toward a target, moving a shrinking fraction of the remaining
 * offset each update. Once it is within 25 units it fades out and removes itself.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class QuickToFromParticle : Particle
    {
        protected Vector2 to;

        Vector2 origin, mult;

        protected float scale, rotation;

        bool disappearing;

        Texture2D texture;
        protected Color overColor;

        public QuickToFromParticle(Texture2D texture, Vector2 origin, Vector2 from, Vector2 to, float scale)
        {
            this.to = to;
            position = from;
            this.texture = texture;
            this.origin = origin;
            this.scale = scale;

            mult = new Vector2(Stuff.Random(0.075f) + 0.91f, Stuff.Random(0.075f) + 0.91f);
        }

        public override void Update()
        {
            mult.X -= 0.00125f;
            mult.Y -= 0.00125f;

            // Each update keeps mult times the offset from to, so an offset of 100 with mult 0.95
            // becomes 95. mult itself drops by 0.00125 per update, so the pull gets stronger over
            // time.
            Vector2 calcPos = position - to;
            position = to + calcPos * mult;

            if (disappearing)
            {
                // Alpha falls by 4 and may wrap below zero: 10, 6, 2, then 254. At that point
                // lastA is smaller than the new value and the particle is removed.
                byte lastA = overColor.A;
                overColor.A -= 4;
                if (lastA < overColor.A)
                    GetRekkt();
            }
            else if (Vector2.Distance(position, to) < 25)
                disappearing = true;
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, overColor, rotation, origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Changing the target mid-flight redirects the pull toward the new point.
        /// </summary>
        public void SetTo(Vector2 to)
        {
            this.to = to;
        }
    }
}
