/*
 * Holds UI pieces. SliderBar is a draggable 0–1 control that follows one pointer from press to
 * release, and SettingsButton is a spinning gear button whose back texture SettingsMenu reuses.
 * RainbowChangingColor, Line, Slogan and LinearChangingColor are drawing helpers. SliderBar and
 * SettingsButton keep textures in static fields filled by their Load methods, which must run
 * before any instance is built or drawn. The colour structs advance their state on each
 * GetNextColor call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4
{
    class SliderBar
    {
        static Texture2D CircleTexture, square;

        static Vector2 halfCircle;

        /// <summary>
        /// Track thickness is 6 px, and halfHeigth 3 centres it on the y given to the constructor.
        /// </summary>
        static int Heigth = 6, halfHeigth = Heigth/2;

        static Vector2 zero = Vector2.Zero;

        /// <summary>
        /// The track left of the knob uses fillColor and the rest uses backColor.
        /// </summary>
        static Color backColor = Color.White, fillColor = new Color(240, 96, 176), circleColor = new Color(240, 32, 32), black = Color.Black;

        static SpriteFont font;

        /// <summary>
        /// value is the fill fraction from 0 to 1. Width is the track length and maxX its right end
        /// in screen x.
        /// </summary>
        float value, Width, maxX;
        Vector2 backPos, backSize, backUnfillPos, backUnfillSize, circlePos, textOrigin;
        /// <summary>
        /// Touch area: the track padded by 8 px above and below.
        /// </summary>
        Rectangle rektangle;
        string zeroString;
        /// <summary>
        /// isMoving is set while a pointer drags the knob. justEndBool is set on release and
        /// cleared by JustEnded.
        /// </summary>
        bool isMoving, justEndBool;
        /// <summary>
        /// Id of the pointer that started the drag. Only that pointer moves the knob.
        /// </summary>
        int pointer;

        public static Texture2D GetCircle()
        {
            return CircleTexture;
        }

        public static void Load(ContentManager Content)
        {
            font = Game1.game.PressStartFont;

            CircleTexture = Content.Load<Texture2D>("Generic/Circle12");
            square = Game1.game.Square;
            halfCircle = new Vector2(CircleTexture.Width * 0.5f, CircleTexture.Height * 0.5f);
        }

        public float GetValue()
        {
            return value;
        }
        /// <summary>
        /// Reports a release only once: the first call after it returns true and clears the flag.
        /// </summary>
        public bool JustEnded()
        {
            if (justEndBool)
            {
                justEndBool = false;
                return true;
            }
            return false;
        }


        /// <summary>
        /// initialValue sets the fill width directly. Example: left x 100, maxX 300 and value 0.65
        /// give Width 200, a 130 px fill, an unfilled part from x 230 for 70 px, and the knob
        /// centred at x 230.
        /// </summary>
        public SliderBar(Vector2 centerLeft, float maxX, float initialValue, string zeroString)
        {
            this.zeroString = zeroString;
            this.maxX = maxX;
            Width = maxX - centerLeft.X;
            value = initialValue;
            
            backPos = new Vector2(centerLeft.X, centerLeft.Y - halfHeigth);
            backSize = new Vector2((maxX - centerLeft.X) * value, Heigth);

            backUnfillPos = new Vector2(backPos.X + backSize.X, backPos.Y);
            backUnfillSize = new Vector2(Width - backSize.X, backSize.Y);

            rektangle = new Rectangle((int)backPos.X, (int)backPos.Y - 8, (int)Width, Heigth + 16);

            circlePos = new Vector2(backUnfillPos.X - halfCircle.X, centerLeft.Y - halfCircle.Y);
        }

        /// <summary>
        /// Moves the track to a new left-centre point, keeping Width and the filled size, so value
        /// does not change.
        /// </summary>
        public void SetCenterLeft(Vector2 centerLeft)
        {
            maxX = centerLeft.X + Width;

            backPos.X = centerLeft.X;
            backPos.Y = centerLeft.Y - halfHeigth;

            backUnfillPos.X = backPos.X + backSize.X;
            backUnfillPos.Y = backPos.Y;

            circlePos.X = backUnfillPos.X - halfCircle.X;
            circlePos.Y = centerLeft.Y - halfCircle.Y;

            rektangle.X = (int)backPos.X;
            rektangle.Y = (int)backPos.Y - 8;
        }
        

        /// <summary>
        /// Returns true on each frame a drag continues. The press frame and the release frame
        /// return false. A drag starts only when a press lands in rektangle.
        /// </summary>
        public bool Update()
        {
            if(isMoving)
            {
                // When the tracked pointer is gone, the drag ends and justEndBool is raised for
                // JustEnded.
                if (Input.DoesPointerExist(pointer, out Vector2 curTouchPos))
                {
                    SetValueForX(curTouchPos.X);
                }
                else
                {
                    isMoving = false;
                    justEndBool = true;
                }

                return isMoving;
            }
            else
            {
                if (Input.IsPressed(rektangle))
                {
                    // The pointer that just touched becomes the tracked one, and the knob jumps to
                    // it at once.
                    pointer = Input.GetJustTouchedPointer(out Vector2 touchPos);
                    SetValueForX(touchPos.X);
                    isMoving = true;
                    justEndBool = false;
                }
            }
            return false;
        }

        /// <summary>
        /// Clamps x to the track, then derives every piece from it. Example: a track from 100 to
        /// 300 and x 250 give fill 150, unfilled 50 from x 250, and value 0.75. An x of 50 clamps
        /// to 100, giving value 0.
        /// </summary>
        void SetValueForX(float x)
        {
            x = MathHelper.Clamp(x, backPos.X, maxX);
            backSize.X = x - backPos.X;
            backUnfillPos.X = backPos.X + backSize.X;
            backUnfillSize.X = Width - backSize.X;
            circlePos.X = backUnfillPos.X - halfCircle.X;
            value = backSize.X / Width;
        }

        public void Draw(SpriteBatch batch)
        {

            // The square texture is scaled by backSize and backUnfillSize to draw the two track
            // parts.
            batch.Draw(square, backPos, null, fillColor, 0f, zero, backSize, SpriteEffects.None, 0f);
            batch.Draw(square, backUnfillPos, null, backColor, 0f, zero, backUnfillSize, SpriteEffects.None, 0f);

            batch.Draw(CircleTexture, circlePos, circleColor);

            // The label shows only while dragging, centred horizontally on the knob and 20 px
            // below its top edge.
            if(isMoving)
            {
                string msg;
                if(value == 0)
                {
                    msg = zeroString;
                }
                else
                {
                    // The percentage is truncated, e.g. 0.657 shows "65". At exactly 0, zeroString
                    // appears instead.
                    msg = ((int)(value * 100)).ToString();
                    textOrigin = font.MeasureString(msg)/2f;
                }

                batch.DrawString(font, msg, new Vector2(backUnfillPos.X, circlePos.Y + 20), black, 0f, textOrigin, 0.65f, SpriteEffects.None, 0f);
            }
        }
    }

    class SettingsButton
    {
        static Texture2D gear, back, text;

        static Color white = Color.White;
        static Vector2 halfGear, halfSize;

        public static Texture2D Back { get => back; }

        public static void Load(ContentManager Content)
        {
            gear = Content.Load<Texture2D>("UI/Settings/SettingsIcon");
            back = Content.Load<Texture2D>("UI/Settings/Back");
            text = Content.Load<Texture2D>("UI/Settings/Text");
            halfGear = new Vector2(gear.Width * 0.5f, gear.Height * 0.5f);
            halfSize = new Vector2(back.Width * 0.5f, back.Height * 0.5f);
        }

        Rectangle rect;
        Vector2 backPos, textPos, gearPos;
        /// <summary>
        /// centerUp is the top middle. The back is shifted 10 px right of centre, the text 6 px
        /// left and 11 px down from the back, and the gear is centred on the back's left edge at
        /// half its height.
        /// </summary>
        public SettingsButton(Vector2 centerUp)
        {
            backPos = new Vector2(centerUp.X - halfSize.X + 10, centerUp.Y);
            textPos = backPos + new Vector2(-6, 11);
            gearPos = new Vector2(backPos.X, backPos.Y + halfSize.Y);
            // The hit area starts at the gear's left edge and spans half a gear plus the back's
            // width, one gear tall.
            rect = new Rectangle((int)(gearPos.X - halfGear.X), (int)(gearPos.Y - halfGear.Y), back.Width + (int)halfGear.X, gear.Height);
        }

        public bool IsPressed()
        {
            return Input.IsPressed(rect);
        }

        public float Bottom { get => rect.Bottom; }

        public void Draw(SpriteBatch batch)
        {
            batch.Draw(back, backPos, white);
            // Rotation is RealTime * 0.001 radians, around the gear's centre.
            batch.Draw(gear, gearPos, null, white, Game1.RealTime * 0.001f, halfGear, 1f, SpriteEffects.None, 0f);
            batch.Draw(text, textPos, white);
        }
    }

    /// <summary>
    /// Moves one channel at a time by change until it passes 0 or 255. It then clamps that channel,
    /// reverses direction and hands over to the next channel in the order 0, 1, 2, then 0 again.
    /// </summary>
    struct RainbowChangingColor
    {
        int[] values;
        int current, change;
        bool up;

        public RainbowChangingColor(int valueChange)
        {
            values = new int[] { 255, 0, 0 };
            change = valueChange;
            up = true;
            // Starts at red with green rising. With change 5, the colours go (255,5,0), (255,10,0)
            // and on to (255,255,0).
            current = 1;
        }

        public Color GetNextColor()
        {
            values[current] += change;

            // When the next channel already sits at the limit it is heading for, the following
            // call only clamps it and moves on, so that call returns an unchanged colour.
            if (up)
            {
                //Si superó el limite
                if (values[current] > 255)
                {
                    values[current] = 255;
                    up = false;
                    change *= -1;


                    if (current == 2)
                    {
                        current = 0;
                    }
                    else
                    {
                        current++;
                    }
                }
            }
            else
            {
                if (values[current] < 0)
                {
                    values[current] = 0;
                    up = true;
                    change *= -1;


                    if (current == 2)
                    {
                        current = 0;
                    }
                    else
                    {
                        current++;
                    }
                }
            }

            return new Color(values[0], values[1], values[2]);
        }
    }

    /// <summary>
    /// A straight line drawn as the square texture stretched between two points.
    /// </summary>
    struct Line
    {
        Texture2D square;
        Vector2 pos, scale, origin;
        float rotation;
        Color overColor;
        public Line(Texture2D square1, Color color, Vector2 from, Vector2 to, float lineRemove)
        {
            square = square1;
            overColor = color;
            // The origin is in source-texture pixels, and the line is rotated around it.
            origin = new Vector2(0.5f, 0.5f);
            pos = new Vector2((from.X + to.X) / 2f, (from.Y + to.Y) / 2f);
            
            // Example: from (0,0) to (30,40) with lineRemove 10 gives centre (15,20), scale 40 by
            // 5, and rotation atan2(40,30), about 0.93 radians.
            scale = new Vector2(Vector2.Distance(from, to) - lineRemove, 5);
            rotation = (float)Math.Atan2(to.Y - from.Y, to.X - from.X);
        }

        public void Draw(SpriteBatch batch)
        {
            batch.Draw(square, pos, null, overColor, rotation, origin, scale, SpriteEffects.None, 0f);
        }
    }
    /// <summary>
    /// A text block of one or more lines, drawn pulsing and tilting around one fixed point.
    /// </summary>
    struct Slogan
    {
        static string[][] slogans =
        {
            new string[]{ "It's Faller 2...", "+ Faller 2!" },
            new string[]{ "Because","f*** humans!" },
            new string[]{ "Marcianito-free!", ":VVV" },
            new string[]{ "Square root", "of Faller 16!" },
            new string[]{ "Totally not a" , "rip-off!"},
            new string[]{ "Hey babe, did you", "fall from the sky?", "because FALLER 4!"},
            new string[]{ "I fell in", "4 with you!" },
            new string[]{ "[Insert slogan", "here]" },
            new string[]{ "U wot m8?" },
            new string[]{"Made with", "Love!"},
            new string[]{"360 NO SCOPE", "PLANET DESTROY!"},
            new string[]{"using System.Love;"},
            new string[]{"Next try", "FALLER SHELTER!"},
            new string[]{"try not to", "read this!"},
            new string[]{"You are now", "breathing manually!"},
            new string[]{"With great power", "come a whole lot", "of bitches!"},
            new string[]{"It's 4 you!"},
            new string[]{"oh shiet what", "did i just do?"},
            new string[]{"Tilt your phone!"},
            new string[]{"I fell for", "Faller 4!"},
            new string[]{"I'm falling in", "the deeeeeep!"},
            new string[]{"Say that to", "MY FACE!" },
            new string[]{"Faller X", "30x = 5!" },
            new string[]{"11x+tan(pi/x)3x+", "2sin(5pi/x)(-sqrt(8))", "*x^2 = 5! Or is it?" },
            new string[]{"Cut it with", "a chainsaw!" },
            new string[]{"Poke it in the eye!", "Kill it with a fork!"},
            new string[]{"Do not activate", "MLG Mode!"},
            new string[]{"Made by a", "#Virgin4Life"},
            new string[]{"No one could", "predict it!"},
            new string[]{"70 65 76 76 69", "82 32 52 33"}
        };

        /// <summary>
        /// Index of the previous pick, -1 before any call.
        /// </summary>
        static int last = -1;

        /// <summary>
        /// Draws again until the index differs from the previous one, so two calls in a row never
        /// return the same entry.
        /// </summary>
        public static string[] GetRandomSloganText()
        {
            int i;
            do
            {
                i = Stuff.RandomInt(slogans.Length);
            }
            while (i == last);

            last = i;
            return slogans[i];
        }

        SpriteFont font;
        Vector2 position;
        Vector2[] origins;
        string[] texts;
        Color color;

        /// <summary>
        /// centerUp is the top centre of the block.
        /// </summary>
        public Slogan(SpriteFont font, string[] texts, Vector2 centerUp)
        {
            this.font = font;
            this.texts = texts;
            origins = new Vector2[texts.Length];
            position = centerUp;
            for(int i = 0; i < origins.Length; i++)
            {
                Vector2 temp = font.MeasureString(texts[i]);
                // The origin y of -(i line heights) - 5 pushes line i below the shared position.
                // Origins are scaled and rotated with the text, so the lines stay stacked as the
                // block pulses and tilts.
                origins[i] = new Vector2(temp.X / 2, -i * temp.Y - 5);
            }
            color = new Color(255, 208, 16);
        }

        public void Draw(SpriteBatch batch)
        {
            // Scale swings between 0.3 and 0.5 and rotation between -0.1 and 0.1 radians, both
            // driven by Game1.RealTime.
            float scale = 0.3f + 0.2f * Math.Abs((float)Math.Sin(Game1.RealTime * 0.0025f));
            float rotation = 0.1f * (float)Math.Cos(Game1.RealTime * 0.001f);
            for(int i = 0; i < texts.Length; i++)
            {
                batch.DrawString(font, texts[i], position, color, rotation, origins[i], scale, SpriteEffects.None, 0f);
            }
        }
    }
    /// <summary>
    /// Pulses a base colour's brightness back and forth between min and max, stepping by elapsed
    /// time.
    /// </summary>
    struct LinearChangingColor
    {
        Color original;
        float lightness, min, max, change;

        public LinearChangingColor(Color originalLightColor, float min, float max, float change)
        {
            original = originalLightColor;
            lightness = Stuff.Random(min, max);
            this.min = min;
            this.max = max;
            // change is scaled by 0.0001 and multiplied by Game1.deltaTime on each call, e.g.
            // change 5 moves lightness by 0.0005 per unit of deltaTime. The start lightness comes
            // from Stuff.Random and the direction from Stuff.RandomBool.
            this.change = change * 0.0001f;
            goingUp = Stuff.RandomBool();
        }

        bool goingUp;
        public Color GetNextColor()
        {
            if (goingUp)
            {
                //Si superó el limite
                lightness += change * Game1.deltaTime;
                if (lightness > max)
                {
                    // Adding max minus lightness sets lightness to max, and then the direction
                    // flips.
                    lightness += max - lightness;
                    goingUp = false;
                }
            }
            else
            {
                lightness -= change * Game1.deltaTime;
                if (lightness < min)
                {
                    // Likewise sets lightness to min before it turns back up.
                    lightness += min - lightness;
                    goingUp = true;
                }
            }
            // Color.Multiply scales every channel by lightness, alpha included.
            return Color.Multiply(original, lightness);
        }
    }
}
