/*
 * Shows a figure with a text bubble that waits, slides up from below the bottom of the view,
 * holds, then slides back down and calls GetRekkt. Update is a three-state machine. First it waits
 * 1500 units after construction. Then it rises 1.75 per update until levelPos.Y reaches
 * minusHeight, and holds for 4000 units. Finally it sinks 1.333 per update until levelPos.Y passes
 * textExtraPos.Y. levelPos is an offset from the view's bottom edge, and each moving update turns
 * it into a world position by adding the level camera's Y and the screen height.
 */
using Faller_4.Players;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Faller_4.Particles
{
    internal class DiosMioMexican : Particle
    {
        /// <summary>
        /// Bubble offset from the figure's top-left corner. Load1 multiplies it by the figure
        /// scale, and each call to Load1 multiplies it again.
        /// </summary>
        private static Vector2 textExtraPos = new Vector2(180f, 80f);

        private static Texture2D kid;
        private static Texture2D textBubble;
        private static Vector2 textOrigin;
        private static float scale;

        private static float height;
        private static float minusHeight;

        private Vector2 textPos;
        private Vector2 levelPos;

        private float textScale;
        private float textRot;

        private float endWait;
        private bool movingUp;
        private bool waiting;

        private Level level;

        public static void Load1(ContentManager Content)
        {
            kid = Content.Load<Texture2D>("Generic/mexican_kid");
            textBubble = Content.Load<Texture2D>("Generic/diosmiothatwasclose");

            // A bottom-left origin makes textPos mark the bubble's lower-left corner.
            textOrigin = new Vector2(0f, textBubble.Height);
            // This scale draws the figure 150 wide. For example, a 300-wide texture gives 0.5 and
            // turns the bubble offset into (90, 40).
            scale = 150f / kid.Width;

            textExtraPos *= scale;

            height = kid.Height * scale + textExtraPos.Y;
            // The resting offset puts the figure's top edge height plus 7.5 above the bottom of
            // the view.
            minusHeight = -height - 7.5f;
        }

        public DiosMioMexican(Level level)
        {
            this.level = level;
            // Starts textExtraPos.Y below the bottom edge, the same value the exit check in Update
            // compares against.
            levelPos = new Vector2(0f, textExtraPos.Y);
            position = levelPos;

            textPos = position + textExtraPos;
            textRot = 0f;
            textScale = scale;

            movingUp = false;
            waiting = true;
            endWait = Game1.Time + 1500f;
        }

        public override void Update()
        {
            if (movingUp)
            {
                levelPos.Y -= 1.75f;

                if (levelPos.Y < minusHeight)
                {
                    levelPos.Y = minusHeight;
                    movingUp = false;
                    waiting = false;
                    endWait = Game1.Time + 4000f;
                }

                // X is recomputed from the camera only while rising; the sinking phase updates
                // only Y.
                position.X = -level.GetCamX();
                position.Y = levelPos.Y + level.GetCamY() + Game1.ScreenHeight;

                textPos = position + textExtraPos;
            }
            else if (waiting)
            {
                // waiting stays true during the rise; the end of the rise clears both flags to
                // enter the hold-then-sink phase.
                movingUp = Game1.Time > endWait;
            }
            else
            {
                if (Game1.Time > endWait)
                {
                    levelPos.Y += 1.333f;

                    if (levelPos.Y > textExtraPos.Y)
                    {
                        GetRekkt();
                    }
                    else
                    {
                        position.Y = levelPos.Y + level.GetCamY() + Game1.ScreenHeight;
                        // Only Y is refreshed here, so textPos.X keeps the value it had at the end
                        // of the rise.
                        textPos.Y = position.Y + textExtraPos.Y;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(kid, position, null, white, 0f, zero, scale, SpriteEffects.None, 0f);
            batch.Draw(textBubble, textPos, null, white, textRot, textOrigin, textScale, SpriteEffects.None, 0f);
        }
    }
}
