/*
 * Shows a scaled speech panel at the top centre of the level that types out randomly chosen lines
 * one character at a time. When a line is complete it waits 3000 time units, then picks a
 * different line. Load1 must run before construction, because it computes the shared scale,
 * positions and text bound from the loaded texture. GoNuts switches to the last line in dark red,
 * adds the face overlay and speeds up typing. Nothing clears hasGoneNuts, so that state lasts for
 * the life of the instance.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class Obama : Particle
    {
        static string[] texts = new string[] { "I like to\ndrink tea\ninstead of\ncoffee!", "Hey you!\nGet fallin'\nbefore I\ndo first!", "I declare\nthat you\nofficially\nsuck at\nthis!", "I dont\nwant Trump\nto win...", "Yo soy el\nrey de\nMexico!\nInclinense\nante mi!", "Pues conio\nse supone\nque sea\nformal todo\nel tiempo??", "Area 51 is\nnot real,\nof course!", "blablabla\nbla bla\nBLAAAAH\nblah blah!", "I'm the\nPresident\nof the\nUnited\nStates of\nAmerica!", "WE WILL\nPOKE THE\nECONOMIC\nCRISIS IN\nTHE EEYEEE!", "CRISIS???  \nKILL IT\nWITH FIRE!\nBEFORE IT\nLAYS EGGS!",  "With great\npower come\na whole lot\nof bitches!", "WHAT THE\nHELL IS\nTHAT ;_;\nHOLY S@!T"};

        static Texture2D texture, faceTexture;
        static float scale;
        static Vector2 size, halfSize, startPosition, textPos, facePos;
        static SpriteFont font;
        static int length;

        int currentText, index;
        bool waiting;
        bool allowNext, hasGoneNuts;
        string text;
        float nextChange;
        Color textColor;

        public static void Load1(ContentManager Content)
        {
            texture = Content.Load<Texture2D>("Generic/obama");
            faceTexture = Content.Load<Texture2D>("Generic/obama_sface");
            // Scales the texture so it is drawn 200 units wide. The face and text offsets below
            // are texture-pixel offsets multiplied by the same scale.
            scale = 200 / (float)texture.Width;
            size = new Vector2(texture.Width * scale, texture.Height * scale);
            halfSize = size * 0.5f;
            startPosition = new Vector2(Level.HalfWidth - halfSize.X, 10);
            facePos = new Vector2(startPosition.X + 11 * scale, startPosition.Y);
            textPos = new Vector2(49, 10) * scale + startPosition;
            // Copies the font reference at load time, so Game1.game.PressStartFont must already be
            // loaded.
            font = Game1.game.PressStartFont;
            // length is the index of the last text, which GoNuts selects directly. The random
            // picks use it as their bound.
            length = texts.Length - 1;
        }

        public Obama()
        {
            currentText = Stuff.RandomInt(length);
            text = "";

            index = 0;
            waiting = false;
            allowNext = true;

            hasGoneNuts = false;
            textColor = Color.Black;
        }

        public override void Update()
        {
            if (waiting)
            {
                if (Game1.Time > nextChange)
                {
                    allowNext = true;
                    waiting = false;
                    index = 0;

                    int lastCurrent = currentText;
                    // Keeps picking until the new index differs from the previous line, which
                    // relies on the random bound allowing more than one index.
                    do
                    {
                        currentText = Stuff.RandomInt(length);
                    }
                    while (currentText == lastCurrent);

                    text = "";
                }
            }
            else
            {
                // Once the whole line is typed, the panel waits until nextChange before choosing
                // the next line.
                if (index == texts[currentText].Length)
                {
                    waiting = true;
                    nextChange = Game1.Time + 3000;
                }
                else
                {
                    // allowNext turns off after each character unless hasGoneNuts is set. Normally
                    // a character is added every second update, so a 40-character line takes 80
                    // updates; after GoNuts a character is added every update.
                    if (allowNext)
                    {
                        allowNext = hasGoneNuts;
                        text += texts[currentText][index++];
                    }
                    else
                        allowNext = true;
                }
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, startPosition, null, white, 0, zero, scale, SpriteEffects.None, 0);
            batch.DrawString(font, text, textPos, textColor, 0, zero, 0.4f, SpriteEffects.None, 0);
            if (hasGoneNuts)
                batch.Draw(faceTexture, facePos, null, white, 0, zero, scale, SpriteEffects.None, 0);
        }

        public void GoNuts()
        {
            index = 0;
            currentText = length;
            text = "";
            waiting = false;
            allowNext = true;
            hasGoneNuts = true;
            textColor = Color.DarkRed;
        }

        public Vector2 GetCenter()
        {
            // Returns the centre of the drawn texture, using the scaled half size.
            return startPosition + halfSize;
        }
    }
}
