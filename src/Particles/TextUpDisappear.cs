/*
 * Floats a text upward at a decreasing speed, holds it for 2500 time units once it stops, then
 * fades it out and removes it. Its brightness pulses the whole time. dirY has two roles: it is
 * first the upward speed and then the deadline time once the rise ends.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class TextUpDisappear : Particle
    {
        static SpriteFont font;

        float dirY, colorMult;
        Vector2 origin;
        float scale, rotation;
        Color overColor;
        string text;
        bool timing, colorMultUp;

        public static void Load1()
        {
            font = Game1.game.PressStartFont;
        }

        public TextUpDisappear(string text, Vector2 center, Vector2 origin,
            float scale, float rotation, Color overColor, float dirY)
        {
            colorMult = 1;
            this.text = text;
            position = center;
            this.dirY = dirY;
            this.origin = origin;
            this.scale = scale;
            this.rotation = rotation;
            this.overColor = overColor;
        }

        public override void Update()
        {
            // colorMult bounces between 0.85 and 1 in steps of 0.02, taking about 8 updates each
            // way, and starts at 1 heading down.
            if (colorMultUp)
            {
                colorMult += 0.02f;
                if (colorMult > 1)
                {
                    colorMult = 1;
                    colorMultUp = false;
                }
            }
            else
            {
                colorMult -= 0.02f;
                if (colorMult < 0.85f)
                {
                    colorMult = 0.85f;
                    colorMultUp = true;
                }
            }

            if (timing)
            {
                if (Game1.Time > dirY)
                {
                    // Removing the text once alpha is below 3 keeps the byte from wrapping. From
                    // 255 the text takes 85 fading updates to reach 0 and is removed on the next
                    // update.
                    if (overColor.A < 3)
                        GetRekkt();
                    else
                        overColor.A -= 3;
                }
            }
            else
            {
                // Starting at dirY = 3, the text rises 3, then 2.9, then 2.8 units and so on. That
                // takes roughly 30 updates and about 46 units in total before it stops.
                position.Y -= dirY;
                dirY -= 0.1f;
                if (dirY < 0)
                {
                    // From here on, dirY holds a time that the timing branch compares against
                    // Game1.Time.
                    dirY = Game1.Time + 2500;
                    timing = true;
                }
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            // Color.Multiply scales all four channels, so the pulse dims alpha as well as colour.
            batch.DrawString(font, text, position, Color.Multiply(overColor, colorMult), rotation, origin, scale, SpriteEffects.None, 0);
        }
    }
}
