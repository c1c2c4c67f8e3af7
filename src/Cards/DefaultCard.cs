/*
 * Tutorial card that draws a phone icon with a hand over it and four centred lines of instruction
 * text, using the font, images and colours of the Card base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.BackgroundParticles;

namespace Faller_4.Cards
{
    internal class DefaultCard : Card
    {
        private static Vector2[] textOrigin;

        private Vector2 textPos;
        private Vector2 phonePos;

        private static string[]
            text = new string[]
            {
                "Hold any finger",
                "down to go rigth,",
                "otherwise you",
                "will move left."
            };

        public static void Load1(ContentManager Content)
        {
            textOrigin = new Vector2[text.Length];
            // Line step: the height of "0" plus 5, negated so that line i gets an origin Y of -i
            // steps and is drawn i steps lower, scaled by 0.425 at draw time.
            float delt = -(font.MeasureString("0").Y + 5);

            for(int i=0; i<textOrigin.Length; i++)
            {
                Vector2 temp = font.MeasureString(text[i]);
                textOrigin[i] = new Vector2(temp.X * 0.5f, delt * i);
            }
        }

        public DefaultCard()
        {
            // Needs Load1 to have run. textOrigin[2].Y is -2 steps, which places textPos two
            // unscaled steps, less 10, above downPos.
            textPos = new Vector2(HalfWidth, downPos.Y + textOrigin[textOrigin.Length/2].Y + 10);
            phonePos = new Vector2(HalfWidth, linePos.Y + 50);
        }

        protected override void DrawStuff(SpriteBatch batch)
        {
            batch.Draw(phone, phonePos, null, darkSymbolColor, 0,
                phoneOrigin, 2.5f, SpriteEffects.None, 0);
            // Drawn after the phone so the hand sits on top.
            batch.Draw(hand, phonePos, null, symbolColor, 0,
                handOrigin, 2.5f, SpriteEffects.None, 0);
            for(int i=0; i<text.Length; i++)
            {
                batch.DrawString(font, text[i], textPos,
                    black, 0, textOrigin[i], 0.425f, SpriteEffects.None, 0);
            }
        }
    }
}
