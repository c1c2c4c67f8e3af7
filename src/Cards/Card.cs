/*
 * Base for a slide-in help panel. The static Load and Resize hold layout shared by every card.
 * Each instance moves its horizontal offset camX along a cosine curve between ScreenWidth (hidden
 * to the right) and camCenterX (centred). Open starts the slide in; Update steps the animation and
 * starts a slide out when a new touch lands outside the card body. Draw always renders the arrow,
 * and renders the body and the subclass's DrawStuff only while open. Load and Resize must both run
 * before any card is built, because the constructor reads y and scaleTransform.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Faller_4.Cards
{
    public abstract class Card
    {
        protected static Texture2D up, line, down, phone, hand;
        private static Texture2D arrow;
        protected static Color cardColor, symbolColor, darkSymbolColor;

        protected static Color black = Color.Black, white = Color.White;

        /// <summary>
        /// HalfHeight is computed from Height, which is initialised first in the same declaration,
        /// so it is 100.
        /// </summary>
        protected static int Height = 200, HalfHeight = Height / 2;
        protected static int HalfWidth, camCenterX, y;
        private static Rectangle rect;

        protected static Matrix scaleTransform;
        protected static SpriteFont font;

        protected static Vector2 zero, linePos, downPos, lineSize, phoneOrigin, handOrigin;
        private static Vector2 textPos, textOrigin, arrowPos;

        private static Rectangle arrowRect;

        private bool animating, closing;
        private bool open;

        private bool movingAway;

        private static float camXDeltaHalf;
        private float animCos, camX;

        private Matrix transform;
        private static float animSpeed = 0.095f;

        private static string text = "~ Player Help ~";

        public static void Load(ContentManager Content)
        {
            up = SettingsMenu.settingsUp;
            line = SettingsMenu.settingsLine;
            down = SettingsMenu.settingsDown;
            cardColor = SettingsMenu.menuColor;
            symbolColor = SettingsMenu.symbolColor;
            darkSymbolColor = new Color(150, 150, 150, 127);

            phone = Content.Load<Texture2D>("Generic/Phone");
            hand = Content.Load<Texture2D>("Generic/HandPhone");
            arrow = Content.Load<Texture2D>("UI/HelpArrow");

            HalfWidth = line.Width/2; camCenterX = Game1.HalfWidth - HalfWidth;
            // Half the card's travel distance, so (cos + 1) * camXDeltaHalf runs from 0 at cos -1
            // up to ScreenWidth - camCenterX at cos 1.
            camXDeltaHalf = (Game1.ScreenWidth - camCenterX) * 0.5f;

            // The middle strip is stretched vertically so that up, line and down together fill
            // exactly Height.
            lineSize = new Vector2(1, Height - up.Height - down.Height);
            zero = Vector2.Zero;
            linePos = new Vector2(0, up.Height);
            downPos = new Vector2(0, linePos.Y + lineSize.Y);

            font = Game1.game.PressStartFont; textOrigin = new Vector2(font.MeasureString(text).X * 0.5f, 0);
            textPos = new Vector2(HalfWidth, linePos.Y);

            phoneOrigin = new Vector2(phone.Width * 0.5f, phone.Height * 0.5f);
            handOrigin = new Vector2(phoneOrigin.X+2, phoneOrigin.Y - 6);

            // This Vector2 constructor sets X and Y to the same value; Resize later overwrites Y.
            arrowPos = new Vector2(linePos.X - arrow.Width + camCenterX);

            // The arrow's card-space X plus ScreenWidth, which is the camX of a card that is not
            // open.
            arrowRect = new Rectangle((int)arrowPos.X + Game1.ScreenWidth, 0, arrow.Width, arrow.Height);

            // Subclass loaders run last because they read font, HalfWidth and camCenterX, which
            // are set above.
            DefaultCard.Load1(Content);
            AccelCard.Load1(Content);
            SpeedCard.Load1(Content);
        }

        public static Rectangle getArrowRect() { return arrowRect; }
        public bool IsOpen { get { return open; } }

        protected Card()
        {
            // Starts at π with camX at ScreenWidth. Open resets animCos to 0, where the cosine
            // curve also gives ScreenWidth.
            animCos = MathHelper.Pi;
            camX = Game1.ScreenWidth;

            closing = false;
            open = false;
            animating = false;

            transform = Matrix.CreateTranslation(camX, y, 0) * scaleTransform;
        }

        protected abstract void DrawStuff(SpriteBatch batch);

        public virtual void Update()
        {
            if (animating)
            {
                if (closing)
                {
                    // At 0.095 per frame, a full slide takes about 34 frames (π / 0.095 ≈ 33.1).
                    animCos -= animSpeed;

                    if (animCos < 0)
                    {
                        // The body stays drawn until the slide out finishes; only then is open
                        // cleared.
                        open = false;
                        animCos = 0;
                        animating = false;
                    }
                }
                else
                {
                    animCos += animSpeed;

                    if (animCos > MathHelper.Pi)
                    {
                        animCos = MathHelper.Pi;
                        animating = false;
                    }
                }

                // Example: animCos 0 gives cos 1 and camX = ScreenWidth; animCos π gives cos -1
                // and camX = camCenterX.
                camX = ((float)Math.Cos(animCos) + 1) * camXDeltaHalf + camCenterX;
                transform = Matrix.CreateTranslation(camX, y, 0) * scaleTransform;
            }
            else
            {
                // Only a fresh touch outside the inset body rect starts closing, beginning from
                // the fully open angle π.
                if (Input.JustTouched)
                    if (!Input.IsPressedNoCam(rect))
                    {
                        animCos = MathHelper.Pi;
                        closing = true;
                        animating = true;
                    }
            }
        }

        public void Open()
        {
            animating = true;
            closing = false;
            open = true;
            animCos = 0;
        }

        public bool WasOpened() { return Input.IsPressedNoCam(arrowRect); }

        public void MoveAway()
        {
            movingAway = true;

            // Moves the card at once; Draw then advances camX every frame while movingAway is set
            // and rebuilds the transform.
            camX += Game1.deltaTime * 0.165f;
        }

        public void Draw(SpriteBatch batch)
        {
            if (movingAway)
            {
                camX += Game1.deltaTime * 0.165f;
                transform = Matrix.CreateTranslation(camX, y, 0) * scaleTransform;
            }

            // The translation is applied before the shared scale transform, so camX and y are in
            // unscaled units.
            batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, transform);

            batch.Draw(arrow, arrowPos, cardColor);

            if (open)
            {
                batch.Draw(up, zero, cardColor);
                batch.Draw(line, linePos, null, cardColor, 0, zero, lineSize, SpriteEffects.None, 0);
                batch.Draw(down, downPos, cardColor);

                batch.DrawString(font, text, textPos, black, 0, textOrigin, 0.45f, SpriteEffects.None, 0);

                DrawStuff(batch);
            }

            batch.End();
        }

        public static void Resize()
        {
            // Places the 200-pixel card 20 pixels below the screen's vertical centre.
            y = Game1.HalfHeigth - HalfHeight + 20;

            scaleTransform = Game1.game.transform;
            // The body's hit area is inset 10 pixels on each side and 20 at top and bottom; a new
            // touch outside it makes Update start closing.
            rect = new Rectangle(camCenterX+10, y+20, line.Width-20, Height-40);

            arrowPos.Y = Height - arrow.Height - 6;
            arrowRect.Y = (int)arrowPos.Y + y;

            // Called last because Resize1 reads y.
            AccelCard.Resize1();
        }
    }
}
