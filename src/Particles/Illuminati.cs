/*
 * Places a decorative eye and triangle pair at a random spot above a given height. Until Activate
 * is called, both sprites just spin by rotChange. Once the start time passes, Update plays the
 * sound, stops the song and, after a 2500-unit delay, fades the eye in while enlarging it. Draw
 * paints only the activated eye at its level position, while DrawBack paints the triangle in
 * screen space, so the caller draws the back layer separately. GetEffect stays null until the
 * sound has started.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class Illuminati : Particle
    {
        static Texture2D illuminati, triangle;
        static SoundEffect soundeffect;

        Vector2 triOrigin, illuOrigin, triPos;

        float scale, rotation, rotChange;

        Color overColor, triangleColor;

        bool active, fadeIn, hasNotStarted = true, keepCheckFade = true;
        float startTime, fadeInStart;
        SoundEffectInstance effect;

        public static void Load1(ContentManager Content)
        {
            triangle = Content.Load<Texture2D>("Generic/illuminatiTriangle");
            illuminati = Content.Load<Texture2D>("Generic/illuminati");
            soundeffect = Content.Load<SoundEffect>("Sounds/SFX/illuminati");
        }

        public Illuminati(int height)
        {
            // multHeight is a random fraction of the screen height above 0.725. It sets both how
            // far the eye sits above the given height and how far the triangle sits from the
            // screen bottom.
            float multHeight = Game1.ScreenHeight * (Stuff.Random(0.075f + 0.05f) + 0.725f);
            // RandomInt(2) * 2 - 1 maps 0 to -1 and 1 to +1, which puts the eye left or right of
            // Level.HalfWidth by 45 plus Stuff.Random(57.5f).
            position = new Vector2(Level.HalfWidth + (Stuff.Random(57.5f) + 12.5f + 32.5f) * (Stuff.RandomInt(2) * 2 - 1), height - multHeight);

            triOrigin = new Vector2(triangle.Width * 0.5f, triangle.Height * 0.5f);
            illuOrigin = new Vector2(illuminati.Width * 0.5f, illuminati.Height * 0.5f);

            rotation = Stuff.RandomRot();
            rotChange = Stuff.Random(0.025f) - 0.007f;

            scale = Stuff.Random(0.075f + 0.075f) + 0.3f;

            triangleColor = new Color(255, 255, 255, 90);
            overColor = new Color(255, 255, 255, 0);

            // Converts X from level coordinates to screen coordinates by adding the difference of
            // the two half widths.
            triPos = new Vector2(position.X + Game1.HalfWidth - Level.HalfWidth, Game1.ScreenHeight - multHeight);
        }

        public override void Update()
        {
            if (!active)
            {
                rotation += rotChange;
                return;
            }

            // This runs once: it creates and plays the sound instance, then schedules the fade-in
            // 2500 time units later.
            if (hasNotStarted)
            {
                if (Game1.Time > startTime)
                {
                    effect = soundeffect.CreateInstance();
                    effect.Play();
                    Stuff.StopSong();
                    hasNotStarted = false;
                    fadeInStart = Game1.Time + 2500;
                }
            }
            else if (keepCheckFade && Game1.Time > fadeInStart)
            {
                fadeIn = true;
                keepCheckFade = false;
            }

            if (fadeIn)
            {
                byte lastA = overColor.A;
                // Alpha is a byte, so adding 2 to 254 wraps to 0. The check below catches the
                // wrap, clamps alpha to 255 and ends the fade, which takes 128 updates when
                // starting from 0.
                overColor.A += 2;
                if (overColor.A < lastA)
                {
                    overColor.A = 255;
                    fadeIn = false;
                }

                if (overColor.A > 175)
                    scale += 0.0025f;

                // The triangle gains 1 alpha per fading update, so over those 128 updates it rises
                // from 90 to 218.
                if (triangleColor.A < 255)
                {
                    triangleColor.A += 1;
                    return;
                }
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            if (active)
                batch.Draw(illuminati, position, null, overColor, rotation, illuOrigin, scale, SpriteEffects.None, 0);
        }

        public void DrawBack(SpriteBatch batch)
        {
            batch.Draw(triangle, triPos, null, triangleColor, rotation, triOrigin, scale, SpriteEffects.None, 0);
        }

        public void Activate(float time)
        {
            active = true;
            startTime = time;
        }

        public SoundEffectInstance GetEffect()
        {
            return effect;
        }
    }
}
