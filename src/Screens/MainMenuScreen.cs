/*
 * Runs the animated title screen, and the static Load must run once before any instance is built
 * because the constructor reads the textures, font and sizes it caches. Each Update shifts a star
 * background by the smoothed accelerometer change, adds logo particles every other frame, animates
 * the logo and a fading trail of its earlier poses, then routes input to the version popup, the
 * settings menu, the settings button or the start button, first match only. Draw renders
 * everything in one batch and draws the version popup after that batch ends. OnOpen starts the
 * accelerometer and OnClose stops it.
 */
using Faller_4.BackgroundParticles;
using Faller_4.Particles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace Faller_4.Screens
{
    public class MainMenuScreen : Screen
    {
        private static Texture2D logoBack, logo, logoNoBlack, startBack;

        /// <summary>
        /// Start button centre; Load builds startRect from it, so changing it later leaves the tap
        /// area where it was.
        /// </summary>
        private static Vector2 halfLogo, startPos = new Vector2(108, 205), halfStart, halfStartBack;
        private static SpriteFont font;
        private static string start = "START!", versionText;
        private static Rectangle startRect;
        /// <summary>
        /// Static, so every instance shares one colour cycle, advanced on each Draw.
        /// </summary>
        private static RainbowChangingColor startColor = new RainbowChangingColor(1);

        /// <summary>
        /// Each pair holds a base and a span for particle spawns: the spawn coordinate is the base
        /// plus Stuff.Random of the span.
        /// </summary>
        private static Vector2 logoPtcX, logoPtcY, versionTextOrigin, versionTextPos;

        private static float piOver8 = MathHelper.Pi * 0.125f;

        /// <summary>
        /// backAccMult turns accelerometer change into background movement; accSmoothStep is how
        /// far the stored reading may move toward the live one per Update.
        /// </summary>
        private static float backAccMult = 22.5f, accSmoothStep = 0.01f;

        private static Song music;

        private Vector2 logoCenterPos, backLogoPos, logoPos;

        private float LogoDownY, logoRot = 0, logoTime = 0, logoScale = 0;
        /// <summary>
        /// Trail of past logo poses, slot 0 newest; each shift makes older slots smaller and more
        /// transparent.
        /// </summary>
        private DrawConfig[] logoDraws;
        private int maxLogoDraws;
        private float nextLogoDrawSwitch;

        private RainbowChangingColor logoColor;
        private LinearChangingColor backColor;

        private Slogan slogan;

        private float startRotation = 0, startScale = 0;

        private Particles.ParticleArray particles;
        private BackgroundParticles.BackgroundArray background;

        private float accX, accY;

        private SettingsButton settingsButton;

        /// <summary>
        /// Set when the constructor chose a day-specific slogan, so the first OnOpen keeps it
        /// instead of replacing it.
        /// </summary>
        private bool specialSlogan;

        public static Song GetGardenParty() { return music; }

        /// <summary>
        /// Reads Game1.game.PressStartFont, so that font must already be set.
        /// </summary>
        public static void Load(ContentManager Content)
        {
            logo = Content.Load<Texture2D>("UI/Logo");

            logoNoBlack = Content.Load<Texture2D>("UI/LogoNoBlack");
            logoBack = Content.Load<Texture2D>("UI/LogoBack");
            startBack = Content.Load<Texture2D>("UI/StartBack");
            music = Content.Load<Song>("Sounds/Music/gardenparty");

            halfLogo = new Vector2(logo.Width * 0.5f, logo.Height * 0.5f);

            font = Game1.game.PressStartFont;
            halfStart = font.MeasureString(start) * 0.5f;
            halfStartBack = new Vector2(startBack.Width * 0.5f, startBack.Height * 0.5f);
            // Unrotated, unscaled bounds of the back texture; the drawn button tilts up to 0.25
            // rad and scales between 0.85 and 1.15, so the tap area only roughly matches it.
            startRect = new Rectangle((int)(startPos.X - halfStartBack.X), (int)(startPos.Y - halfStartBack.Y), startBack.Width, startBack.Height);

            logoPtcX = new Vector2(30, Game1.ScreenWidth - 60);
            // Spawn Y runs from 20 up to 20 plus (logoBack.Height - 30).
            logoPtcY = new Vector2(20, logoBack.Height - 30);

            versionText = "Faller 4 [" + Stuff.VersionText + "]";
            // Bottom-left origin, so the text sits just above versionTextPos.
            versionTextOrigin = new Vector2(0, font.MeasureString(versionText).Y);
            versionTextPos = new Vector2();
        }

        /// <summary>
        /// minLogoRot is -π/4; logoMult is the swing rate, bouncing between about 0.002 and 0.006.
        /// </summary>
        private float minLogoRot = -MathHelper.Pi * 0.25f, logoMult = 0.005f, multChange = 0.0001f;
        private bool logoMultUp = true, summonParticle = true;

        public MainMenuScreen() : base()
        {
            logoCenterPos = new Vector2(Game1.HalfWidth, halfLogo.Y);
            logoPos = logoCenterPos;
            backLogoPos = new Vector2(logoCenterPos.X, logoCenterPos.Y + 3f);
            LogoDownY = logoCenterPos.Y + logo.Height;
            // Shifted after backLogoPos was copied, so the front logo sits 6 units right of its
            // back plate.
            logoCenterPos.X += 6f;

            logoDraws = new DrawConfig[7];
            // Last trail index, 6.
            maxLogoDraws = logoDraws.Length - 1;
            // First trail shift waits 150 time units; later shifts come every 25.
            nextLogoDrawSwitch = Game1.Time + 150f;

            logoColor = new RainbowChangingColor(3);
            backColor = new LinearChangingColor(new Color(42, 0, 255), 0.12f, 0.24f, 1.5f);

            particles = new Particles.ParticleArray();

            // Fills the logo area with particles at once.
            for (int i = 0; i < 50; i++)
            {
                particles.Add(new Particles.SupaRandomParticle(
                    new Vector2(logoPtcX.X + Stuff.Random(logoPtcX.Y), logoPtcY.X + Stuff.Random(logoPtcY.Y)),
                    Stuff.Random(15) + 15));
            }

            background = new BackgroundParticles.BackgroundArray();

            for (int i = 0; i < 60; i++)
            {
                background.Add(new BackgroundParticles.Star());
            }

            settingsButton = new SettingsButton(new Vector2(Game1.HalfWidth, startRect.Bottom + 45));

            specialSlogan = false;
            // On two fixed calendar days a set slogan replaces the random one; the first day also
            // adds a dancing particle.
            if (System.DateTime.Now.Month == 4 && System.DateTime.Now.Day == 1)
            {
                specialSlogan = true;
                slogan = new Slogan(font, new string[] { "APRIL FOOLS", "SUCKAAAAAA" }, new Vector2(Game1.HalfWidth, backLogoPos.Y + halfLogo.Y - 25f));
                var pos = new Vector2(40, 150);
                // Angle from (40,150) toward the bottom centre of the screen, less π/2.
                particles.Add(new Particles.DancingMarcianito(pos, (float)Math.Atan2(Game1.ScreenHeight - pos.Y, Game1.HalfWidth - pos.X) - MathHelper.PiOver2, Stuff.Random(0.15f) + 0.55f));
            }
            else if (System.DateTime.Now.Month == 6 && System.DateTime.Now.Day == 22)
            {
                specialSlogan = true;
                slogan = new Slogan(font, new string[] { "Happy Birthday", "To Kit!" }, new Vector2(Game1.HalfWidth, backLogoPos.Y + halfLogo.Y - 25f));
            }
            else slogan = new Slogan(font, Slogan.GetRandomSloganText(), new Vector2(Game1.HalfWidth, backLogoPos.Y + halfLogo.Y - 25f));
            
            // The popup then takes all input in Update until its own Update returns true.
            if (Stuff.IsNewVersion && Stuff.VersionTextFound != "unknown")
            {
                showingVersionMenu = true;
                versionMenu = new VersionInfoMenu();
            }
        }

        public override void OnOpen()
        {
            // Only the first open after construction keeps a special slogan; later opens pick a
            // random one.
            if (specialSlogan) specialSlogan = false;
            else slogan = new Slogan(font, Slogan.GetRandomSloganText(), new Vector2(Game1.HalfWidth, backLogoPos.Y + halfLogo.Y - 25f));

            if (SettingsMenu.IsOpen) SettingsMenu.Close();

            Stuff.PlaySong(music);
            Input.StartAcc();
            // Baseline readings, so the first Update moves the background only by real change.
            accX = Input.AccX();
            accY = Input.AccY();
        }

        public override void OnClose()
        {
            Input.StopAcc();
        }

        public override void Update()
        {
            background.UpdateParticles();
            
            float accXn = Input.AccX(), accYn = Input.AccY();

            // X uses old minus new while Y uses new minus old. Since the stored value lags, a
            // steady tilt keeps moving the background each frame: a jump of 0.1 moves it by 22.5 ×
            // (0.1 + 0.09 + … + 0.01) ≈ 12.4 over ten frames.
            background.TranslateX((accX - accXn) * backAccMult);
            background.TranslateY((accYn - accY) * backAccMult);

            // Steps toward the live reading by accSmoothStep and clamps so it never overshoots.
            if (accX != accXn)
            {
                if (accX > accXn)
                {
                    accX -= accSmoothStep;
                    if (accX < accXn) accX = accXn;
                }
                else
                {
                    accX += accSmoothStep;
                    if (accX > accXn) accX = accXn;
                }
            }

            if (accY != accYn)
            {
                if (accY > accYn)
                {
                    accY -= accSmoothStep;
                    if (accY < accYn) accY = accYn;
                }
                else
                {
                    accY += accSmoothStep;
                    if (accY > accYn) accY = accYn;
                }
            }

            // Toggles so a particle is added every other Update.
            if (summonParticle)
            {
                var particle = new Particles.SupaRandomParticle(
                    new Vector2(logoPtcX.X + Stuff.Random(logoPtcX.Y), logoPtcY.X + Stuff.Random(logoPtcY.Y)),
                    Stuff.Random(15) + 15);
                particles.Add(particle);
                summonParticle = false;
            }
            else summonParticle = true;

            particles.UpdateParticles();

            // logoMult climbs past 0.006, then falls below 0.002, and at each turn picks a new
            // step of 0.00015 plus a random amount up to 0.00012.
            if (logoMultUp)
            {
                logoMult += multChange;
                if (logoMult > 0.006f)
                {
                    logoMultUp = false;
                    multChange = Stuff.Random(0.00012f) + 0.00015f;
                }
            }
            else
            {
                logoMult -= multChange;
                if (logoMult < 0.002f)
                {
                    logoMultUp = true;
                    multChange = Stuff.Random(0.00012f) + 0.00015f;
                }
            }
            // Phase is accumulated rather than computed from time, so changing logoMult changes
            // speed without a jump in angle.
            logoTime += Game1.deltaTime * logoMult;
            // Sine mapped to 0..1 times -π/4, so rotation stays between 0 and -π/4.
            logoRot = (((float)Math.Sin(logoTime) * 0.5f) + 0.5f) * minLogoRot;

            // Scale pulses between 0.75 and 1.
            logoScale = (((float)Math.Sin(Game1.Time * 0.00075f) * 0.5f) + 0.5f) * 0.25f + 0.75f;

            // Drifts ±15 horizontally and ±6 vertically at different rates.
            logoPos.X = logoCenterPos.X + (float)Math.Cos(Game1.Time * 0.0008f) * 15;

            logoPos.Y = logoCenterPos.Y + (float)Math.Sin(Game1.Time * 0.0005f) * 6;

            // Each shift copies every slot one step older with scale × 0.95 and alpha − 14, so
            // slot 6 is 0.95⁶ ≈ 0.735 of its original size.
            if (nextLogoDrawSwitch < Game1.Time)
            {
                for (int i = maxLogoDraws; i != 0; i--)
                {
                    logoDraws[i] = logoDraws[i - 1];
                    logoDraws[i].scale *= 0.95f;
                    logoDraws[i].color.A -= 14;
                }

                logoDraws[0].pos = logoPos;
                logoDraws[0].rot = logoRot;
                logoDraws[0].scale = logoScale;
                logoDraws[0].color = logoColor.GetNextColor();

                nextLogoDrawSwitch = Game1.Time + 25f;
            }

            startRotation = (float)Math.Sin(Game1.Time * 0.0013f) * 0.25f;
            startScale = (float)Math.Cos(Game1.Time * 0.00038f) * 0.15f + 1f;

            // Only one of these runs per Update, in this priority order.
            if (showingVersionMenu)
            {
                if (versionMenu.Update())
                {
                    showingVersionMenu = false;
                    versionMenu = null;
                }
            }
            else if (SettingsMenu.IsOpen) SettingsMenu.Update();
            else if (settingsButton.IsPressed()) SettingsMenu.Open();
            else if (Input.IsPressed(startRect))
            {
                game.ChangeToSelectScreen();
            }

            game.BackColor = backColor.GetNextColor();
        }

        private bool showingVersionMenu;
        private VersionInfoMenu versionMenu;

        public override void Draw(SpriteBatch batch)
        {
            // Immediate mode draws in call order, so the order below is the layering.
            batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, transformMatrix: transformScale);
            background.DrawParticles(batch);
            // The back plate tilts by (rot + π/8) × -0.1; with rot in 0..-π/4 that stays within
            // ±π/80.
            batch.Draw(logoBack, backLogoPos, null, white, (logoDraws[maxLogoDraws].rot + piOver8) * -0.1f, halfLogo, 1f, SpriteEffects.None, 0);
            slogan.Draw(batch);
            for (int i = 0; i < logoDraws.Length; i++)
            {
                batch.Draw(logoNoBlack, logoDraws[i].pos, null, logoDraws[i].color, logoDraws[i].rot, halfLogo, logoDraws[i].scale, SpriteEffects.None, 0);
            }
            batch.Draw(logo, logoPos, null, logoColor.GetNextColor(), logoRot, halfLogo, logoScale, SpriteEffects.None, 0);
            batch.Draw(startBack, startPos, null, white, startRotation, halfStartBack, startScale, SpriteEffects.None, 0);
            // Black copy at scale +0.1 behind the coloured text acts as an outline.
            batch.DrawString(font, start, startPos, Color.Black, startRotation, halfStart, startScale + 0.1f, SpriteEffects.None, 0);
            batch.DrawString(font, start, startPos, startColor.GetNextColor(), startRotation, halfStart, startScale, SpriteEffects.None, 0);
            settingsButton.Draw(batch);
            particles.DrawParticles(batch);
            batch.DrawString(font, versionText, versionTextPos, white, 0, versionTextOrigin, 0.275f, SpriteEffects.None, 0);
            if (SettingsMenu.IsOpen) SettingsMenu.Draw(batch);
            batch.End();
            if (showingVersionMenu) versionMenu.Draw(batch);
        }

        public override void Resize()
        {
            // Refreshes transformScale used by Draw.
            base.Resize();
            // 4 units in from the left and bottom edges.
            versionTextPos = new Vector2(4, Game1.ScreenHeight - 4);
            if (showingVersionMenu) versionMenu.Resize();
        }
    }
}
