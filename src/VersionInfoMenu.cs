/*
 * Scrollable panel listing version notes, built from the settings menu's top, stretched middle and
 * bottom textures plus a close button. The constructor wraps the text to the panel width and lays
 * out each line. Resize must run before Update and Draw to centre the panel on screen. Update
 * returns true when close is pressed; any other press inside starts a drag that scrolls the text,
 * and Draw renders only the lines in the current visible range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4
{
    class VersionInfoMenu
    {
        SpriteFont font;
        Texture2D up;
        Texture2D line;
        Texture2D down;
        Texture2D close;

        Vector2 upPos;
        Vector2 linePos;
        Vector2 lineSize;
        Vector2 line2pos;
        Vector2 line2size;
        Vector2 downPos;
        Vector2 closePos;
        Color color;
        Color white = Color.White;
        Color black;

        string[] text;
        Vector2[] textPos;

        Vector2 zero = Vector2.Zero;
        float charHeight;
        float textScale = 0.4f;

        int menuHeight;

        Matrix transform;
        Rectangle rectangle;
        Rectangle closeRect;

        public VersionInfoMenu()
        {
            up = SettingsMenu.settingsUp;
            line = SettingsMenu.settingsLine;
            down = SettingsMenu.settingsDown;
            close = SettingsMenu.close;
            font = Game1.game.PressStartFont;

            menuHeight = 250;
            // The bottom piece ends at menuHeight, and the close button is centred and sits 4
            // units down into it.
            downPos = new Vector2(0, menuHeight - down.Height);
            closePos = new Vector2(line.Width * 0.5f - close.Width * 0.5f, downPos.Y + 4 - close.Height);

            upPos = Vector2.Zero;
            linePos = new Vector2(0, up.Height);
            // The middle strip is drawn in two parts, both the line texture scaled only
            // vertically. The first runs from under the top piece to 6 above the close button and
            // holds the text; line2 fills the rest down to the bottom piece.
            lineSize = new Vector2(1, closePos.Y - 6 - linePos.Y);
            line2pos = new Vector2(0, linePos.Y + lineSize.Y);
            line2size = new Vector2(1, downPos.Y - line2pos.Y);
            color = SettingsMenu.menuColor;
            black = Color.Black;

            float X = 10;
            float width = line.Width - (X + X);
            string[] t = ("[v1.3.2]\n\n- Faller 4 is back to normal.\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\nYE BOIS\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\nYE\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\nBOIS")
                .Split(new char[] { '\n' });
            List<string> texts = new List<string>(15);

            // Lines wider than the panel minus 10 on each side are wrapped at spaces; all other
            // lines are kept as they are.
            for (int i = 0; i < t.Length; i++)
            {
                if (Stuff.MeasureWidth(t[i], textScale) > width)
                {
                    float tWidth = 0;
                    string[] words = t[i].Split(new char[] { ' ' });
                    StringBuilder sb = new StringBuilder();
                    for (int ind = 0; ind < words.Length; ind++)
                    {
                        float wordWidth = Stuff.MeasureWidth(words[ind], textScale);
                        // Each word adds its own width plus one "0" width for the trailing space.
                        // When the total passes width, the built line is flushed and counting
                        // restarts with this word.
                        tWidth += wordWidth;
                        if (tWidth > width)
                        {
                            texts.Add(sb.ToString());
                            sb.Clear();
                            tWidth = wordWidth;
                        }
                        sb.Append(words[ind]);
                        sb.Append(' ');
                        tWidth += Stuff.MeasureWidth("0", textScale);
                    }
                    if (sb.Length != 0)
                    {
                        texts.Add(sb.ToString());
                    }
                    continue;
                }
                texts.Add(t[i]);
            }
            text = texts.ToArray();
            textPos = new Vector2[text.Length];

            charHeight = font.MeasureString("0").Y * textScale;
            // Lines start just below the top piece, one charHeight apart; dragging shifts these
            // positions directly.
            for (int i = 0; i < textPos.Length; i++)
            {
                textPos[i] = new Vector2(X, up.Height + i * charHeight);
            }

            // The count is the lines that fit in the text strip plus 2, so partly shown lines at
            // both edges are drawn. minTextY is the lowest scroll offset: a 150-high strip with
            // charHeight 10 and 100 lines gives (15-2-100)*10 = -870, which leaves the last line
            // ending two rows above the strip's bottom.
            textIndexDelta = (int)(lineSize.Y / charHeight) + 2;
            minTextY = (lineSize.Y / charHeight - 2) * charHeight - (text.Length) * charHeight;
            textTo = textIndexDelta;
        }

        int textFrom;
        int textTo;
        int textIndexDelta;

        bool isDragging;
        int pointer;
        Vector2 startPos;
        /// <summary>
        /// textY is the scroll offset, from 0 at the top down to minTextY; oldTextY holds its value
        /// after the previous drag step, so textPos moves only by the change.
        /// </summary>
        float textY;
        float oldTextY;
        float minTextY;

        public bool Update()
        {
            if (isDragging)
            {
                Vector2 pointerPos;
                // Once the pointer no longer exists, the drag ends.
                if (Input.DoesPointerExist(pointer, out pointerPos))
                {
                    textY += (pointerPos.Y - startPos.Y);
                    startPos.Y = pointerPos.Y;

                    if (textY > 0)
                        textY = 0;
                    else if (textY < minTextY)
                        textY = minTextY;

                    // The clamped change is applied, not the raw pointer movement, so line
                    // positions stay in step with textY.
                    float delta = textY - oldTextY;

                    for (int i = 0; i < textPos.Length; i++)
                    {
                        textPos[i].Y += delta;
                    }

                    // The first drawn line is the number of whole rows scrolled past: textY -35
                    // with charHeight 10 gives 3.
                    textFrom = -(int)(textY / charHeight);
                    if (textFrom < 0)
                        textFrom = 0;
                    textTo = textFrom + textIndexDelta;
                    if (textTo > text.Length)
                        textTo = text.Length;

                    oldTextY = textY;
                }
                else
                {
                    isDragging = false;
                }
            }
            else
            {
                // Close is checked first because its rectangle lies inside the panel rectangle;
                // any other press inside the panel grabs that pointer for dragging.
                if (Input.IsPressedNoCam(rectangle))
                {
                    if (Input.IsPressedNoCam(closeRect))
                        return true;
                    
                    isDragging = true;
                    pointer = Input.GetJustTouchedPointer(out startPos);
                }
            }

            return false;
        }

        public void Draw(SpriteBatch batch)
        {
            // Immediate sorting draws in call order. Text goes down after the first strip, and
            // then line2 and the top and bottom pieces cover it, hiding lines scrolled past the
            // strip's ends.
            batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, transform);

            batch.Draw(line, linePos, null, color, 0, zero, lineSize, SpriteEffects.None, 0);
            for (int i = textFrom; i < textTo; i++)
            {
                batch.DrawString(font, text[i], textPos[i], black, 0, zero, textScale, SpriteEffects.None, 0);
            }
            batch.Draw(line, line2pos, null, color, 0, zero, line2size, SpriteEffects.None, 0);
            batch.Draw(up, upPos, color);
            batch.Draw(down, downPos, color);
            batch.Draw(close, closePos, white);

            batch.End();
        }

        public void Resize()
        {
            // Origin that centres the panel; the translation is applied before the game's own
            // transform.
            float X = Game1.HalfWidth - line.Width * 0.5f;
            float Y = Game1.HalfHeigth - menuHeight * 0.5f;
            transform = Matrix.CreateTranslation(X, Y, 0);
            transform *= Game1.game.transform;
            // Uses integer halving, so its edges can differ by one unit from the float X and Y
            // above.
            rectangle = new Rectangle(Game1.HalfWidth - line.Width / 2, Game1.HalfHeigth - menuHeight / 2, line.Width, menuHeight);
            closeRect = new Rectangle((int)(X + closePos.X), (int)(Y + closePos.Y), close.Width, close.Height);
        }
    }
}
