/*
 * Draws the accelerometer help card: a phone sprite tilted by the averaged horizontal
 * acceleration, a calibrate button and five centred lines of text. Card.Load calls the static
 * Load1 after it sets font, HalfWidth and camCenterX, and Card.Resize calls Resize1 after it sets
 * y. The constructor reads the origin that Load1 sets. Update pushes one reading per frame into a
 * 12-slot history, and DrawStuff averages that history to smooth the phone's rotation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Cards
{
    class AccelCard : Card
    {
        /// <summary>
        /// Each entry is drawn as its own line, and Load1 builds one origin per entry, so lines can
        /// be added here alone.
        /// </summary>
        private static string[] text = new string[] { "Tilt your phone", "to move your", "character. You", "can calibrate", "your phone here." };
        private static string reset = "Reset";
        private static float AccelMult = -MathHelper.PiOver2;

        private static Texture2D calibrateTexture;
        private static Rectangle calibRect;
        
        private static Vector2[] textOrigin;
        private Vector2 phonePos;
        private static Vector2 textPos;
        private static Vector2 origin;
        private static Vector2 buttonPos;
        private static Vector2 resetOrigin;
        private Vector2 resetTextPos;

        private float scale;

        private int maxSmooth;
        private float[] smoothAcc;

        public static void Load1(ContentManager Content)
        {
            textOrigin = new Vector2[text.Length];
            // A negative Y origin pushes each later line down by one glyph height plus 5 pixels,
            // in unscaled font units before the 0.425 text scale.
            float yOrigin = -(font.MeasureString("0").Y+5);
            for (int i = 0; i < textOrigin.Length; i++)
            {
                Vector2 txtOrigin = font.MeasureString(text[i]);
                // X is half the line's width, so every line is centred on textPos.
                textOrigin[i] = new Vector2(txtOrigin.X * 0.5f, yOrigin * i);
            }
            
            calibrateTexture = Content.Load<Texture2D>("UI/CalibrateButton");
            
            buttonPos = new Vector2(124, 35);
            origin = new Vector2(7.5f, 22.5f);
            textPos = new Vector2(HalfWidth, 118.5f);

            // The hit area is in screen space: the button's card-space X plus camCenterX, where a
            // fully open card rests. Resize1 fills in Y.
            calibRect = new Rectangle((int)buttonPos.X + camCenterX, 0, calibrateTexture.Width, calibrateTexture.Height);

            resetOrigin = font.MeasureString(reset) * 0.5f;
        }

        public AccelCard()
        {
            scale = 2.5f;
        
            float scaledHeight = phone.Height * scale;
            float scaledOriginY = origin.Y * scale;

            phonePos = new Vector2(scaledHeight - scaledOriginY + scaledHeight, scaledOriginY + phone.Height * 1.25f + 7.5f);
            resetTextPos = new Vector2(153, 98.5f);

            // Filling the whole history with the current reading keeps the first frames from
            // averaging in zeros.
            smoothAcc = new float[12];
            // maxSmooth is 10, so Update's shift starts at index 11, the last slot.
            maxSmooth = smoothAcc.Length - 2;
            float acc = Input.AccX();
            for (int i = 0; i < smoothAcc.Length; i++)
                smoothAcc[i] = acc;
        }

        public override void Update()
        {
            base.Update();

            if (Input.IsPressedNoCam(calibRect))
                Input.CalibrateAccX();

            // Copies slots 0..10 up by one and drops slot 11, which frees index 0 for the newest
            // reading.
            int i = maxSmooth + 1;
            while (i != 0)
            {
                int old = i - 1;
                smoothAcc[i--] = smoothAcc[old];
            }
            smoothAcc[0] = Input.AccX();
        }

        protected override void DrawStuff(SpriteBatch batch)
        {
            float acc = smoothAcc[0];
            for (int i = 1; i < smoothAcc.Length; i++)
                acc += smoothAcc[i];
            acc /= smoothAcc.Length;

            // Example: an average of 0.25 gives 7.5, truncated to 7, so 7/30 ≈ 0.233 times -π/2 ≈
            // -0.367 rad. Quantising to steps of 1/30 keeps tiny jitter from moving the phone.
            batch.Draw(phone, phonePos, null, symbolColor, ((int)(acc*30)/30f) * AccelMult, origin, scale, SpriteEffects.None, 0);

            batch.Draw(calibrateTexture, buttonPos, white);
            batch.DrawString(font, reset, resetTextPos, symbolColor, 0, resetOrigin, 0.4f, SpriteEffects.None, 0);

            for (int i = 0; i < text.Length; i++)
            batch.DrawString(font, text[i], textPos, black, 0, textOrigin[i], 0.425f, SpriteEffects.None, 0);
        }

        public static void Resize1()
        {
            // Reads Card.y, so it must run after Card.Resize sets y; Card.Resize calls it last.
            calibRect.Y = (int)buttonPos.Y + y;
        }
    }
}
