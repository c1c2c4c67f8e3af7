/*
 * Moves a sprite by a fresh random step each update and, when asked, removes it after a fixed
 * number of updates.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class RandomMovingParticle : Particle
    {
        Texture2D texture;
        float scale, rotation;
        Vector2 minspeed, maxspeed, origin;
        int timer;

        public RandomMovingParticle(Vector2 position, Texture2D texture, float scale, Vector2 minspeed, Vector2 maxspeed, bool disappear=false)
        {
            this.texture = texture;
            this.scale = scale;
            this.position = position;
            this.minspeed = minspeed;
            this.maxspeed = maxspeed;
            
            rotation = Stuff.RandomRot();

            origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            // A timer of 420 expires after 420 updates. A timer of 0 means the particle never
            // times out.
            if (disappear)
                timer = 420;
        }

        /// <summary>
        /// Builds a step range that runs from -maxspeed to maxspeed.
        /// </summary>
        public RandomMovingParticle(Vector2 position, Texture2D texture, float scale, Vector2 maxspeed, bool disappear=false) : 
           this(position, texture, scale, -maxspeed, maxspeed, disappear)
        {
        }

        public override void Update()
        {
            // The countdown runs only when the timer started above zero. Reaching zero queues
            // removal, but movement still runs for that final update.
            if (timer != 0)
                if (--timer == 0)
                    GetRekkt();

            // Each axis takes an independent step drawn between that axis's min and max speed, and
            // rotation wobbles by a random amount between -0.1 and 0.1.
            position.X += Stuff.Random(minspeed.X, maxspeed.X);
            position.Y += Stuff.Random(minspeed.Y, maxspeed.Y);
            rotation += Stuff.Random(-0.1f, 0.1f);
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, Color.White, rotation, origin, scale, SpriteEffects.None, 0);
        }
    }
}
