/*
 * Moves a sprite, or a rectangle of a sprite sheet, at a constant velocity while spinning it. It
 * removes itself once it passes 50 units beyond either side of the level; its vertical position is
 * never checked.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class StraigthMovingParticle : Particle
    {
        Rectangle source;
        Texture2D texture;
        float rotation, scale, rotChange;
        Vector2 dir, origin;

        /// <summary>
        /// MinX must stay declared before MaxX. Static fields initialise in textual order, so MaxX
        /// reads -50 and becomes Level.Width + 50.
        /// </summary>
        static int MinX = -50;
        static int MaxX = Level.Width - MinX;

        public StraigthMovingParticle(Texture2D texture, Vector2 center, Vector2 dir, 
            Vector2 origin, float rotation, float scale, float rotChange, Rectangle source)
        {
            this.position = center;
            this.source = source;
            this.scale = scale;
            this.texture = texture;
            this.dir = dir;
            this.rotation = rotation;
            this.origin = origin;
            this.rotChange = rotChange;
        }
        public StraigthMovingParticle(Texture2D texture, Vector2 center, Vector2 dir, 
            float rotation, float scale, float rotChange, Rectangle source)
        {
            this.source = source;
            this.position = center;
            this.scale = scale;
            this.texture = texture;
            this.dir = dir;
            this.rotation = rotation;
            this.rotChange = rotChange;
            // Without an explicit origin, the centre of the source rectangle is used, so a 32 by
            // 16 source rotates around (16, 8).
            this.origin = new Vector2(source.Width * 0.5f, source.Height * 0.5f);
        }

        public override void Update()
        {
            rotation += rotChange;

            position.X += dir.X;
            position.Y += dir.Y;

            // Leaving through either side queues removal. A particle with zero dir.X that starts
            // inside the bounds is never removed here.
            if (position.X < MinX)
                GetRekkt();
            else if (position.X > MaxX)
                GetRekkt();
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, source, white, rotation, origin, scale,
                SpriteEffects.None, 0);
        }
    }
}
