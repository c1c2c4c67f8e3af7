/*
 * Static yes/no dialog drawn as one sign texture with centred lines of text and two hit
 * rectangles. Load must run first, since it sets the font that SetText measures and the sign's
 * size; Resize then places the buttons and the text vertically. Each Update reports whether a
 * button was pressed and stores which in Result, and IsOpen is only a flag kept for callers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4
{
    static class YesNoSign
    {
        static Texture2D signTexture;
        static SpriteFont font;
        static int halfHeigth;
        static float centerX;

        static Vector2 position;

        static Rectangle yesRect;
        static Rectangle noRect;

        static Color color = SettingsMenu.menuColor;
        static string[] texts;
        static Vector2 textPos;
        static Color textColor = Color.White;
        static Vector2[] textsOrigin;

        static bool result;

        public static bool Result
        {
            get
            {
                return result;
            }
        }

        static bool open;

        public static bool IsOpen
        {
            get
            {
                return open;
            }
            set
            {
                open = value;
            }
        }

        public static void SetText(string[] newText)
        {
            texts = newText;
            textsOrigin = new Vector2[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                textsOrigin[i] = font.MeasureString(texts[i]);
                textsOrigin[i].X *= 0.5f;
                // A negative Y origin pushes line i down by 1.1 times its height. The origin is
                // scaled with the text, so at 0.4 the lines land 0.44 of the unscaled height
                // apart, and the X half-width centres each line on textPos.
                textsOrigin[i].Y *= -i * 1.1f;
            }
        }

        public static void Load(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            font = Game1.game.PressStartFont;
            signTexture = Content.Load<Texture2D>("UI/YesNoSign");
            halfHeigth = signTexture.Height / 2;
            float width = signTexture.Width * 0.5f;
            position = new Vector2(Game1.HalfWidth - width, Game1.HalfHeigth - halfHeigth);

            yesRect = new Rectangle(0, 0, 59, 34);
            noRect = new Rectangle(0, 0, yesRect.Width, yesRect.Height);

            centerX = position.X + width;
            // Both components are set to centerX here; the correct Y comes only from Resize.
            textPos = new Vector2(centerX);

            SetText(new string[] { "Possible Error?", "Because this", "Shouldn't appear", "in a release..." });
        }

        /// <summary>
        /// Only Y follows the screen, while X keeps the centre measured in Load. The buttons are
        /// fixed offsets inside the sign: No at (19,76) and Yes at (96,76), each 59 by 34.
        /// </summary>
        public static void Resize()
        {
            position.Y = Game1.HalfHeigth - halfHeigth;

            int posX = (int)position.X;
            int posY = (int)position.Y;
            yesRect.X = posX + 96;
            yesRect.Y = posY + 76;
            noRect.X = posX + 19;
            noRect.Y = yesRect.Y;
            textPos.Y = position.Y + 16;
        }

        /// <summary>
        /// Returns true on a frame when either button is pressed; Yes is checked first, so it wins
        /// if both are hit.
        /// </summary>
        public static bool Update()
        {
            if (Input.IsPressedNoCam(yesRect))
            {
                result = true;
                return true;
            }
            if (Input.IsPressedNoCam(noRect))
            {
                result = false;
                return true;
            }
            return false;
        }
        public static void Draw(SpriteBatch batch)
        {
            batch.Draw(signTexture, position, color);
            for (int i = 0; i < texts.Length; i++)
            {
                batch.DrawString(font, texts[i], textPos, textColor, 0, textsOrigin[i], 0.4f, SpriteEffects.None, 0);
            }
        }
    }
}
