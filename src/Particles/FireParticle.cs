/*
 * A single flame speck that drifts sideways and speeds upward, tinted in red to orange shades,
 * until it rises above the level's lower camera bound. Its texture and origin come from the base
 * class's shared defaultTextures and defaultOrigins at the same random index, so the two always
 * match.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Faller_4.Particles
{
    internal class FireParticle : Particle
    {
        private Vector2 origin;
        private Vector2 dir;
        private Texture2D texture;
        private Color overColor;

        private float scale;
        private float rotation;

        private Level level;

        public FireParticle(Level belongTo, Vector2 center)
        {
            var rand = Stuff.RandomInt(Particle.defaultTextures.Length);
            texture = defaultTextures[rand];
            origin = defaultOrigins[rand];

            position = center;
            // Subtracting a constant centers the sideways drift near zero. The starting vertical
            // speed is small, so the -0.02 pull per update soon makes the speck rise.
            dir = new Vector2(Stuff.Random(1f) - 0.5f, Stuff.Random(0.2f) - 0.075f);

            scale = Stuff.Random(0.5f) + 1f;
            rotation = 0f;
            // Full red, no blue and green of 30 plus a random amount give red to orange shades.
            overColor = new Color(255, Stuff.RandomInt(98) + 30, 0);

            level = belongTo;
        }

        public override void Update()
        {
            // The removal check runs before the move and does not return, so the speck still moves
            // once in this update.
            if (position.Y < level.GetLowerCamY())
            {
                GetRekkt();
            }

            dir.Y -= 0.02f;
            position.X += dir.X;
            position.Y += dir.Y;
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, overColor, rotation, origin, scale, SpriteEffects.None, 0f);
        }
    }
}
