/*
 * Draws a fixed sprite that spins by rotChange each update. AddRotChange adds to that rate, and
 * the getters let callers read the current angle and rate.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class RotatingParticle : Particle
    {
        Texture2D texture;
        float rotation;
        float scale;
        float rotChange;

        Vector2 origin;

        public RotatingParticle(Texture2D texture, Vector2 center, Vector2 origin, 
            float rotation, float scale, float rotChange)
        {
            this.position = center;
            this.texture = texture;
            this.rotation = rotation;
            this.scale = scale;
            this.rotChange = rotChange;

            this.origin = origin;
        }

        public override void Update()
        {
            rotation += rotChange;
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, white, rotation, origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Changes the rate, not the angle: adding 0.01 twice to 0.02 makes each later update add
        /// 0.04.
        /// </summary>
        public void AddRotChange(float val)
        {
            rotChange += val;
        }

        public float GetRotation()
        {
            return rotation;
        }

        public float GetRotChange()
        {
            return rotChange;
        }
    }
}
