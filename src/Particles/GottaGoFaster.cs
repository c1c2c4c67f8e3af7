/*
 * Slides a texture horizontally from its starting X to finishX with smooth-step easing, drifting
 * down by addY each update, and calls GetRekkt once progress passes 1. Nothing moves until
 * Activate is called, so an owner can add it to a level early and trigger it later.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    internal class GottaGoFaster : Particle
    {
        private Texture2D texture;
        private float startX;
        private float finishX;
        private float time;

        private float timeMult;
        private float addY;
        private bool active;
        private Vector2 origin;
        private Color overColor;

        /// <summary>
        /// timeMult is progress per unit of Game1.deltaTime, so 0.00025 finishes after 4000
        /// accumulated units.
        /// </summary>
        public GottaGoFaster(Texture2D texture, Vector2 pos, float finishX, float timeMult, float addY)
        {
            this.texture = texture;
            this.position = pos;
            this.startX = pos.X;
            this.finishX = finishX;
            origin = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);
            overColor = Color.White;
            this.timeMult = timeMult;
            this.addY = addY;
        }

        public override void Update()
        {
            if (active)
            {
                time += timeMult * Game1.deltaTime;
                // SmoothStep clamps progress to 0..1, so X eases in and out and stops exactly at
                // finishX.
                position.X = MathHelper.SmoothStep(startX, finishX, time);
                if (time > 1f)
                {
                    GetRekkt();
                }

                // Y still moves in the update that calls GetRekkt.
                position.Y += addY;
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            // Drawn whether active or not, so before Activate it sits at its starting position.
            batch.Draw(texture, position, null, overColor, 0f, origin, 1f, SpriteEffects.None, 0f);
        }

        public void Activate()
        {
            // Resetting time restarts the X ease from startX, but the Y drift already applied is
            // kept.
            active = true;
            time = 0;
        }
    }
}
