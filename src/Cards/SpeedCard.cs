/*
 * A help card that draws a phone with a hand symbol over it and four lines of text explaining
 * touch steering. The static Load1 measures the text with the card's inherited font and fills
 * textOrigin. The constructor indexes textOrigin, so Load1 has to run before any SpeedCard is
 * built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Cards
{
    internal class SpeedCard : Card
    {
        private static Vector2[] textOrigin;

        private Vector2 textPos;
        private Vector2 phonePos;

        private static string[]
            text = new string[]
            {
                "Hold any finger",
                "down to speed up",
                "right, release to",
                "speed up left."
            };

        public static void Load1(ContentManager Content)
        {
            textOrigin = new Vector2[text.Length];
            // This is one negative line step: one digit's height plus 5. Line i gets origin Y =
            // delt * i. DrawString subtracts the scaled origin from the position, so each later
            // line is drawn lower by 0.425 times that step.
            float delt = -(font.MeasureString("0").Y + 5);

            for (int i = 0; i < textOrigin.Length; i++)
            {
                Vector2 temp = font.MeasureString(text[i]);
                // Using half the measured width as the X origin centres every line on textPos.X.
                textOrigin[i] = new Vector2(temp.X * 0.5f, delt * i);
            }
        }

        public SpeedCard()
        {
            // With four lines, Length / 2 is 2. The text anchor is therefore downPos.Y plus two
            // (negative) line steps plus 10, which places it above downPos by about two unscaled
            // lines.
            textPos = new Vector2(HalfWidth, downPos.Y + textOrigin[textOrigin.Length / 2].Y + 10);
            phonePos = new Vector2(HalfWidth, linePos.Y + 50);
        }

        protected override void DrawStuff(SpriteBatch batch)
        {
            batch.Draw(phone, phonePos, null, darkSymbolColor, 0,
                phoneOrigin, 2.5f, SpriteEffects.None, 0);
            batch.Draw(hand, phonePos, null, symbolColor, 0,
                handOrigin, 2.5f, SpriteEffects.None, 0);
            for (int i = 0; i < text.Length; i++)
            {
                batch.DrawString(font, text[i], textPos,
                    black, 0, textOrigin[i], 0.425f, SpriteEffects.None, 0);
            }
        }
    }
}
