/*
 * Shows a number that climbs from zero to a target, with a caption beneath it, while both rise,
 * grow and fade in; once the target is reached the pair blinks. Update runs two independent
 * phases. movingValue drives the entrance, and count followed by nextTimeChange drives the
 * counting and then the blinking. Load1 must run before any instance is built, since its static
 * font measurements feed both origins.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Faller_4.Particles
{
    internal class HumansKilledCounterParticle : Particle
    {
        private static SpriteFont font;
        private static Vector2 charSize;
        private static Vector2 otherTextOrigin;
        private static float halfCharX;

        private static string otherText = "humans killed!";
        private static float showTimeInverval = 400f;

        private int maxCount;
        private float count;
        private float countUp;
        private float scale;
        private float rotation;

        private float nextTimeChange;
        private float movingValue;
        private float startY;

        private bool show = true;
        private bool counting;
        private bool moving = true;

        private Vector2 numberOrigin;
        private string numberString;
        private Color overColor = Color.Black;

        public static void Load1()
        {
            font = Game1.game.PressStartFont;
            charSize = font.MeasureString("0");
            halfCharX = charSize.X * 0.5f;
            // A negative Y origin places the caption one character height below the position,
            // under the number, and the X origin centers it.
            otherTextOrigin = new Vector2(font.MeasureString(otherText).X * 0.5f, -charSize.Y);
        }

        public HumansKilledCounterParticle(Vector2 center, int maxCount)
        {
            position = center;
            startY = center.Y;

            counting = true;
            this.maxCount = maxCount;
            count = 0;
            // Sets the rate per deltaTime unit so the count reaches maxCount after 1250 plus a
            // random extra. If that sum is 1600, maxCount 500 gives 0.3125 per unit. With maxCount
            // 0 the count never exceeds the target, so counting never ends and blinking never
            // starts.
            countUp = maxCount / (Stuff.Random(750f) + 1250f);

            scale = 0f;
            rotation = -0.25f;

            numberOrigin = new Vector2(0, 0);
            numberString = "";
            movingValue = 0;
        }

        public override void Update()
        {
            if (moving)
            {
                // The entrance takes 1000 units of deltaTime. Halfway through, the text is 75
                // above startY at scale 0.325 with alpha 127.
                movingValue += Game1.deltaTime * 0.001f;

                if (movingValue > 1f)
                {
                    movingValue = 1f;
                    moving = false;
                }

                position.Y = startY + movingValue * -150f;
                scale = movingValue * 0.65f;
                overColor.A = (byte)(255f * movingValue);
            }

            if (counting)
            {
                count += countUp * Game1.deltaTime;

                // Clamping makes the last string shown equal maxCount, and the blink timer starts
                // from this moment.
                if (count > maxCount)
                {
                    count = maxCount;
                    counting = false;
                    nextTimeChange = Game1.Time + showTimeInverval;
                }

                numberString = ((int)count).ToString();
                // Centers the number by digit count times half the width of "0", so "123" gets an
                // X origin of 1.5 character widths.
                numberOrigin.X = numberString.Length * halfCharX;
            }
            else
            {
                if (Game1.Time > nextTimeChange)
                {
                    nextTimeChange = Game1.Time + showTimeInverval;
                    show = !show;
                }
            }
            
        }

        public override void Draw(SpriteBatch batch)
        {
            // Both strings share position, rotation and scale, so they tilt and grow together.
            if (show) { 
                batch.DrawString(font, otherText,
                position, overColor, rotation, otherTextOrigin, scale, SpriteEffects.None, 0f);

                batch.DrawString(font, numberString,
                    position, overColor, rotation, numberOrigin, scale, SpriteEffects.None, 0f);
            }
        }
    }
}
