/*
 * Draws a text string that flips between shown and hidden at a fixed interval, with a copy in the
 * base class's black color one pixel down and right as a drop shadow. The font is a static shared
 * by all instances and taken from Game1's PressStartFont, so Load1 must run before any instance
 * draws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Faller_4.Particles
{
    internal class CenteredBlinkingText : Particle
    {
        private static SpriteFont font;
        private float time;
        private float scale;
        
        private float nextChange;
        private bool show;

        private Color overColor;
        private string text;

        private Vector2 origin;
        private Vector2 blackPos;


        public static void Load1()
        {
            font = Game1.game.PressStartFont;
        }

        /// <summary>
        /// Starts hidden and first turns visible once Game1.Time passes TimeToAppear, so that
        /// argument is an absolute time, not a delay; after that it flips every millisecTime. For
        /// example, TimeToAppear 1000 and millisecTime 500 show the text from just after 1000 until
        /// just after 1500.
        /// </summary>
        public CenteredBlinkingText(string text, Vector2 center, Vector2 origin, Color overColor, float scale, float millisecTime, float TimeToAppear)
        {
            this.text = text;
            this.position = center;
            this.overColor = overColor;
            time = millisecTime;
            this.scale = scale;
            this.origin = origin;
            nextChange = TimeToAppear;
            show = false;

            // The shadow position is fixed here, so changing position later would not move it.
            blackPos = new Vector2(position.X + 1, position.Y + 1);
        }

        public override void Update()
        {
            if (Game1.Time > nextChange)
            {
                // The next flip is measured from the current time, not from the previous deadline.
                nextChange = time + Game1.Time;
                show = !show;
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            if (show)
            {
                // The shadow is drawn first so the colored text lands on top.
                batch.DrawString(font, text, blackPos, black, 0, origin, scale, SpriteEffects.None, 0f);
                batch.DrawString(font, text, position, overColor, 0, origin, scale, SpriteEffects.None, 0f);
            }
        }
    }
}
