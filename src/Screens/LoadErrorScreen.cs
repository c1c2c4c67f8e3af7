/*
 * Shows an exception's message and stack trace as black text on a blue background. The constructor
 * wraps the text once, treating every character as wide as a measured "0" at the draw scale. Draw
 * only prints the result, and Update does nothing.
 */
namespace Faller_4.Screens
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    internal class LoadErrorScreen : Screen
    {
        private static float scale = 0.275f;
        private Matrix transform;
        private SpriteFont font;
        private string text;
        private Vector2 position;
        private Vector2 zero;

        private Color black;

        private Vector2 charSize;

        public LoadErrorScreen(Exception e)
        {
            zero = Vector2.Zero;
            font = Game1.game.PressStartFont;
            Game1.game.BackColor = new Color(0, 96, 176);
            // Uses the same scale as Draw, so the wrap width matches the drawn text.
            charSize = font.MeasureString("0") * scale;
            transform = Game1.game.transform;
            position = new Vector2(10);
            black = Color.Black;
            // The trailing newline makes the loop flush the last line, since nothing after the
            // loop adds the text left in t.
            string s = "ERROR LOADING (report a screenshot?): " + e.Message + "\nStackTrace=" + e.StackTrace + "\n"; 
            text = "";
            string t = "";
            // The screen width minus the 10 margin on each side.
            float linesize = Game1.ScreenWidth - position.X - position.X; 
            for (int i = 0; i < s.Length; i++)
            {
                // A line break is forced on a newline or once the next character would make the
                // pending text wider than the line; the newline itself is not kept.
                if (s[i] == '\n' || (t.Length + 1) * charSize.X > linesize)
                {
                    text += t + "\n";
                    t = "";
                }
                if (s[i] != '\n') t += s[i].ToString();
            }
        }

        public override void Update()
        {
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, transform);
            batch.DrawString(font, text, position, black, 0, zero, scale, SpriteEffects.None, 0);
            batch.End();
        }
    }
}
