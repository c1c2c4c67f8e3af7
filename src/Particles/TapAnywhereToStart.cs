/*
 * Shows a two-line start prompt centred on the level. The second line blinks on a fixed interval.
 * Each line is also drawn in black, offset by one unit, before its coloured copy.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class TapAnywhereToStart : Particle
    {
        private static Texture2D pressAnywhere, toStart;
        private static float pressX, tostartX, extraStartY, blinkDelay = 500f;

        private float nextSwitch;
        private bool showToStart;
        private Color color;
        private Vector2 startPos, xtraPos, xtraStartPos;

        public static void Load1(ContentManager Content)
        {
            pressAnywhere = Content.Load<Texture2D>("Level/PressAnywhere");
            toStart = Content.Load<Texture2D>("Level/ToStart");

            pressX = Level.HalfWidth - pressAnywhere.Width * 0.5f;
            tostartX = Level.HalfWidth - toStart.Width * 0.5f;
            extraStartY = pressAnywhere.Height + 5;
        }
        
        public TapAnywhereToStart(float y, Color color)
        {
            position = new Vector2(pressX, y);
            startPos = new Vector2(tostartX, y + extraStartY);
            // Starting nextSwitch at the current time means the first update after time advances
            // turns the second line on.
            nextSwitch = Game1.Time;
            
            this.color = color;

            Vector2 extraPos = new Vector2(1, 1);
            xtraPos = position + extraPos;
            xtraStartPos = startPos + extraPos;
        }

        public override void Update()
        {
            if (Game1.Time > nextSwitch)
            {
                // Adding the delay to the old deadline keeps toggles on a fixed 500-unit grid.
                // After a long stall, the prompt catches up one toggle per update rather than
                // skipping toggles.
                nextSwitch += blinkDelay;
                showToStart = !showToStart;
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(pressAnywhere, xtraPos, black);
            batch.Draw(pressAnywhere, position, color);
            if (showToStart)
            {   batch.Draw(toStart, xtraStartPos, black);
                batch.Draw(toStart, startPos, color);
            }
        }
    }
}
