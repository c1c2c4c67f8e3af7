/*
 * Draws a speech bubble with fixed help text just above a given point. Once the level reports that
 * the game has started, it scrolls left until it leaves the screen and then removes itself.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class PlayerHelpSpeechBubble : Particle
    {
        static Texture2D texture;
        static SpriteFont font;

        static string text = "Different\nplayers have\ndifferent\nbehaviours.\nCheck how to\nuse each one\nin here!";
        static float textScale = 4f / 9;

        Level level;

        Vector2 textPosition;

        public static void Load1(ContentManager Content)
        {
            texture = Content.Load<Texture2D>("Generic/speech_bubble");
            font = Game1.game.PressStartFont;
        }

        public PlayerHelpSpeechBubble(Vector2 flapPos, Level level)
        {
            this.level = level;

            // Sets the bubble's bottom edge at flapPos. The text is inset by (6, 7) from the
            // bubble's top-left corner.
            position = new Vector2(flapPos.X, flapPos.Y - texture.Height);
            textPosition = new Vector2(position.X + 6, position.Y + 7);
        }

        public override void Update()
        {
            if (level.HasGameStarted())
            {
                // Both positions move by the same 2.75 per update so the text stays inside the
                // bubble. Once the bubble is past X = -145, it is removed.
                textPosition.X -= 2.75f;
                position.X -= 2.75f;

                if (position.X < -145)
                    GetRekkt();
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, white);
            batch.DrawString(font, text, textPosition, black, 0, zero, textScale, SpriteEffects.None, 0);
        }
    }
}
