/*
 * Draws sliding side panels for the select screen. Each panel has an arrow tab at the right edge
 * and slides in horizontally when the tab is tapped. The slide is a cosine ease: movingValue runs
 * from 0 to PI, and cameraX = (1 + cos v) / 2 * ScreenWidth moves from ScreenWidth (off screen) to
 * 0 (in view). That offset is built into the draw transform. The static Load must run after
 * SettingsMenu's textures exist and before any panel is built. Resize sets every vertical
 * position, and the subclasses extend it. DataMenu shows the player's statistics, and MissionMenu
 * shows a word-wrapped mission, a complete button and a blinking tab.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static System.Math;
using Faller_4.Particles;
using System.Text;
using Faller_4.Missions;

namespace Faller_4.Screens
{
    /// <summary>
    /// Subclasses set arrowText and the colors, and they draw their content through DrawMenu.
    /// </summary>
    abstract class InfoMenu
    {
        /// <summary>
        /// Width is the X of the right edge of the centred panel, not the panel width. For example,
        /// a 480-pixel screen and a 400-pixel panel give 480 - 40 = 440.
        /// </summary>
        protected static int Width;
        protected static int Height = 300;

        private static Texture2D menuUp;
        private static Texture2D menuLine;
        private static Texture2D menuDown;
        private static Texture2D arrowLeft;
        private static Texture2D arrowLine;
        private static Texture2D arrowEnd;
        protected static Texture2D close;
        protected static Texture2D compButton;

        protected static Vector2 zero = Vector2.Zero;
        protected static Color white = Color.White;

        protected static Vector2 arrowTextOrigin;
        protected static float textOnelineSizeY;
        protected static float textTwolineSizeY;
        protected static float maxTextWidth;

        /// <summary>
        /// This is the step in radians per update. At 0.08, a full slide of PI takes about 40
        /// updates.
        /// </summary>
        protected static float animationSpeed = 0.08f;
        protected static float textScale = 0.50f;

        protected static SpriteFont font;

        private Rectangle CheckForOpen;
        private Rectangle menuBorderSource;
        private Rectangle menuLineSource;

        protected Vector2 menuUpPos;
        private Vector2 menuLinePos;
        private Vector2 menuDownPos;
        private Vector2 menuLineScale;
        private Vector2 menuExtraSize;
        private Vector2 arrowTextPos;
        private Vector2 menuExtraLineSize;
        private Vector2 menuBorderUpPos;
        private Vector2 menuBorderDownPos;
        private Vector2 menuBorderLinePos;
        private Vector2 arrowLeftPos;
        private Vector2 arrowLinePos;
        private Vector2 arrowLineSize;
        private Vector2 arrowEndPos;

        protected Color menuColor;
        protected Color arrowColor;
        protected Color textColor;

        private Matrix scaleTransform;
        private Matrix transform;

        private float cameraX;
        private float movingValue;
        private int arrowY;

        protected string arrowText;

        private bool open;
        private bool moving;

        protected Vector2 firstTextPos;

        protected SelectScreen screen;

        /// <summary>
        /// Maps the value linearly, so 0 gives 0.06 radians per update and 1 gives 0.10.
        /// </summary>
        public static void SetAnimationSpeed(float value) { animationSpeed = value * 0.04f + 0.06f; }

        public static void Load(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            menuUp = SettingsMenu.settingsUp;
            menuLine = SettingsMenu.settingsLine;
            menuDown = SettingsMenu.settingsDown;
            close = SettingsMenu.close;
            arrowLeft = Content.Load<Texture2D>(@"UI/InfoMenu/LeftArrowEnd");
            arrowLine = Content.Load<Texture2D>(@"UI/InfoMenu/ArrowLine");
            arrowEnd = Content.Load<Texture2D>(@"UI/InfoMenu/LineEnd");
            compButton = Content.Load<Texture2D>(@"UI/CompleteSign");
            Width = Game1.ScreenWidth - (Game1.ScreenWidth - menuUp.Width) / 2;
            font = Game1.game.PressStartFont;
            // Line height is the font height of "0" scaled to the body text size. The 15-pixel
            // padding separates rows, and the two-line variant fits "label:\nvalue" entries.
            float sizeY = font.MeasureString("0").Y * textScale;
            textOnelineSizeY = sizeY + 15f;
            textTwolineSizeY = sizeY * 2 + 15f;
            // Half the unscaled font height, used as the draw origin; because the origin is given
            // in source units, it centres the tab label vertically at any scale.
            arrowTextOrigin = new Vector2(0, font.MeasureString("0").Y * 0.5f);
        }

        public bool IsOpen { get { return open; } }
        public bool IsMoving { get { return moving; } }
        public bool IsOpenOrMoving { get { return open || moving; } }

        public InfoMenu(SelectScreen screen, int arrowY)
        {
            this.screen = screen;
            this.arrowY = arrowY;
            // The single-argument Vector2 sets both X and Y to this value. Resize later overwrites
            // the Y values, so vertical positions are only right after Resize has run.
            menuUpPos = new Vector2(Game1.HalfWidth - menuUp.Width * 0.5f);
            menuLinePos = new Vector2(menuUpPos.X);
            menuDownPos = new Vector2(menuLinePos.X);

            // The middle strip is stretched vertically so that the top piece, the strip and the
            // bottom piece add up to Height (300).
            menuLineScale = new Vector2(1, Height - menuUp.Height - menuDown.Height);

            // The hit area is the rightmost 85 pixels at arrowY above the bottom of the screen, in
            // untransformed screen coordinates.
            CheckForOpen = new Rectangle(Game1.ScreenWidth - 85, Game1.ScreenHeight - arrowY, 85, arrowLeft.Height);
            cameraX = Game1.ScreenWidth;
            scaleTransform = Game1.game.transform;
            // Starts fully closed: shifting by ScreenWidth pushes the panel off the right edge.
            transform = Matrix.CreateTranslation(cameraX, 0, 0) * scaleTransform;

            // The arrow is placed at -85, so after the ScreenWidth shift it lands on CheckForOpen.
            // When the panel is open (shift 0), the tab sits off the left edge.
            arrowLeftPos = new Vector2(CheckForOpen.X - Game1.ScreenWidth, CheckForOpen.Y);
            arrowLinePos = new Vector2(arrowLeftPos.X + arrowLeft.Width, arrowLeftPos.Y);
            arrowLineSize = new Vector2(-arrowLeftPos.X, 1);
            arrowEndPos = new Vector2(arrowLinePos.X + arrowLineSize.X, arrowLinePos.Y - 10);
            movingValue = 0f;

            // Column 171 of the panel textures is one pixel wide. It is stretched by ScreenWidth -
            // 171 so that the panel's right side continues well past its drawn width while it
            // slides.
            menuBorderSource = new Rectangle(171, 0, 1, 16);
            menuLineSource = new Rectangle(menuBorderSource.X, 0, 1, 1);
            menuExtraSize = new Vector2(Game1.ScreenWidth - menuLineSource.X, 1);

            menuBorderUpPos = new Vector2(menuUpPos.X + menuBorderSource.X, menuUpPos.Y);
            menuBorderDownPos = new Vector2(menuBorderUpPos.X, menuDownPos.Y);
            menuBorderLinePos = new Vector2(menuBorderUpPos.X, menuLinePos.Y);
            menuExtraLineSize = menuExtraSize;
            menuExtraLineSize.Y = menuLineScale.Y;

            int posX = (int)menuUpPos.X + 8;
            int borderSize = 16 * 2;
            // Leaves room for the 8-pixel inset and two 16-pixel borders. MissionMenu wraps text
            // against this value.
            maxTextWidth = Width - posX - borderSize;
            firstTextPos = new Vector2(posX + 8, menuLinePos.Y);
            arrowTextPos = new Vector2(arrowLinePos.X, arrowLinePos.Y + arrowLine.Height * 0.5f);
        }

        /// <summary>
        /// Plays the closing slide and reports whether the panel used this update. While moving,
        /// movingValue falls toward 0 and cameraX rises to ScreenWidth, snapping to it exactly at
        /// the end. Otherwise a tap on the tab opens the panel. It returns false only when nothing
        /// happened.
        /// </summary>
        public virtual bool UpdateClosed()
        {
            if(moving)
            {
                movingValue -= animationSpeed;
                if(movingValue < 0)
                {
                    movingValue = 0;
                    moving = false;
                    cameraX = Game1.ScreenWidth;
                }
                else cameraX = (1 + (float)Cos(movingValue)) * 0.5f * Game1.ScreenWidth;
                transform = Matrix.CreateTranslation(cameraX, 0, 0) * scaleTransform;
                return true;
            }
            if (Input.IsPressedNoCam(CheckForOpen)) { Open(); return true; }
            return false;
        }
        /// <summary>
        /// Plays the opening slide: movingValue rises toward PI, so cameraX falls to 0. Overshoot
        /// is clamped, and cameraX is set to exactly 0 so that rounding leaves no gap.
        /// </summary>
        public virtual void UpdateOpen()
        {
            if (moving)
            {
                movingValue += animationSpeed;
                if (movingValue > (float)PI)
                {
                    movingValue = (float)PI;
                    cameraX = 0;
                    moving = false;
                }
                else cameraX = (1 + (float)Cos(movingValue)) * 0.5f * Game1.ScreenWidth;
                transform = Matrix.CreateTranslation(cameraX, 0, 0) * scaleTransform;
            }
        }

        /// <summary>
        /// These only set flags; the easing itself runs in UpdateOpen and UpdateClosed.
        /// </summary>
        public void Open() { open = true; moving = true; }
        public void Close() { open = false; moving = true; }

        public void Draw(SpriteBatch batch)
        {
            // Every draw uses the slide transform, so the tab, the panel and the subclass content
            // all move together. Immediate mode layers them in call order.
            batch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, transform);
            batch.Draw(arrowLeft, arrowLeftPos, arrowColor);
            batch.Draw(arrowLine, arrowLinePos, null, arrowColor, 0, zero, arrowLineSize, SpriteEffects.None, 0);
            batch.DrawString(font, arrowText, arrowTextPos, textColor, 0, arrowTextOrigin, 0.3f, SpriteEffects.None, 0);
            
            // While closed, only the tab is drawn; the line end and the panel appear while the
            // panel is open or sliding.
            if (open || moving)
            {
                batch.Draw(arrowEnd, arrowEndPos, arrowColor);

                batch.Draw(menuUp, menuUpPos, menuColor);
                batch.Draw(menuLine, menuLinePos, null, menuColor, 0, zero, menuLineScale, SpriteEffects.None, 0);
                batch.Draw(menuDown, menuDownPos, menuColor);

                batch.Draw(menuUp, menuBorderUpPos, menuBorderSource, menuColor, 0, zero, menuExtraSize, SpriteEffects.None, 0);
                batch.Draw(menuLine, menuBorderLinePos, menuLineSource, menuColor, 0, zero, menuExtraLineSize, SpriteEffects.None, 0);
                batch.Draw(menuDown, menuBorderDownPos, menuBorderSource, menuColor, 0, zero, menuExtraSize, SpriteEffects.None, 0);

                DrawMenu(batch);
            }
            batch.End();
        }

        /// <summary>
        /// Called inside the panel's Begin/End, so subclasses draw with the slide transform already
        /// applied.
        /// </summary>
        protected abstract void DrawMenu(SpriteBatch batch);

        /// <summary>
        /// Recomputes the scale transform and all Y positions for the current screen height. The
        /// panel is centred vertically, and the tab stays arrowY above the bottom. X positions stay
        /// as the constructor set them.
        /// </summary>
        public virtual void Resize()
        {
            scaleTransform = Game1.game.transform;
            transform = Matrix.CreateTranslation(cameraX, 0, 0) * scaleTransform;

            menuUpPos.Y = (Game1.ScreenHeight - Height) / 2;
            menuLinePos.Y = menuUpPos.Y + menuUp.Height;
            menuDownPos.Y = menuLinePos.Y + menuLineScale.Y;

            CheckForOpen.Y = Game1.ScreenHeight - arrowY;
            arrowLeftPos.Y = CheckForOpen.Y;    
            arrowLinePos.Y = arrowLeftPos.Y;
            arrowEndPos.Y = arrowLinePos.Y - 10;
            arrowTextPos.Y = arrowLinePos.Y + arrowLine.Height * 0.5f;

            menuBorderUpPos.Y = menuUpPos.Y;
            menuBorderDownPos.Y = menuDownPos.Y;
            menuBorderLinePos.Y = menuLinePos.Y;

            firstTextPos.Y = menuLinePos.Y;
        }
    }

    /// <summary>
    /// A statistics panel whose tab sits 65 pixels above the bottom of the screen.
    /// </summary>
    class DataMenu : InfoMenu
    {
        private Vector2 energyPos;
        private Vector2 playPos;
        private Vector2 destroyPos;
        private Vector2 percentPos;
        private Vector2 discoverPos;

        private string killText;
        private string energyText;
        private string playText;
        private string destroyText;
        private string percentText;
        private string discoverText;

        private Rectangle closeRect;
        public DataMenu(SelectScreen screen) : base(screen, 65)
        {
            energyPos.X = firstTextPos.X;
            playPos.X = firstTextPos.X;
            destroyPos.X = firstTextPos.X;
            percentPos.X = firstTextPos.X;
            discoverPos.X = firstTextPos.X;
            arrowText = "Stats";
            menuColor = new Color(255, 224, 160);
            arrowColor = new Color(170, 149, 106);
            textColor = Color.Black;
            int posX = (int)menuUpPos.X + 8;
            int menuWidthHalf = Width / 2;
            // The close button is centred in the panel (posX plus half the Width, minus half the
            // button) and sits 10 pixels above the panel's bottom. Its Y is only correct after
            // Resize.
            closeRect = new Rectangle(posX - close.Width / 2 + menuWidthHalf, (int)menuUpPos.Y + Height - close.Height - 10, close.Width, close.Height);
        }

        /// <summary>
        /// Rebuilds every stat string from Stuff's counters. Call it before the panel is drawn,
        /// because the text fields start out null.
        /// </summary>
        public void UpdateInformation()
        {
            UpdateKillAndEnergy();

            playText = "Times Played:\n" + Stuff.TimesPlayed;
            destroyText = "Planets boomed:\n" + Stuff.PlanetsDestroyed;

            // With no games played, this returns early and so avoids dividing by zero.
            if (Stuff.TimesPlayed == 0)
            {
                percentText = "You won: none";
                return;
            }
            
            // Gives a percentage with one decimal. With integer counts, such as 7 planets boomed
            // out of 30 games played, 7000 / 30 truncates to 233 and dividing by 10f gives 23.3. A
            // result of 0 is shown as "none".
            float val = (Stuff.PlanetsDestroyed * 1000 / Stuff.TimesPlayed) / 10f;
            percentText = "You won: " + (val == 0 ? "none" : (val + "%"));
        }

        /// <summary>
        /// Split out so that only the kill and energy lines can be refreshed without touching the
        /// rest.
        /// </summary>
        public void UpdateKillAndEnergy()
        {
            killText = "Humans killed:\n" + Stuff.HumansKilled;
            energyText = "Energy gained:\n" + Stuff.Energy;
        }

        public void SetEnabledPlanets(int amount) { discoverText = "Unlocked\nPlanets: " + amount; }

        /// <summary>
        /// The base call goes first so the slide keeps advancing; the close check uses screen
        /// coordinates, which match the drawing once cameraX is 0.
        /// </summary>
        public override void UpdateOpen()
        {
            base.UpdateOpen();
            if (Input.IsPressedNoCam(closeRect))
            {
                Close();
                return;
            }
        }

        public override void Resize()
        {
            base.Resize();
            closeRect.Y = (int)menuUpPos.Y + Height - close.Height - 10;
            // Stacks the rows under the first one: four two-line rows, each textTwolineSizeY
            // apart, then the single-line "You won" row adds only textOnelineSizeY before the
            // unlocked-planets row.
            energyPos.Y = firstTextPos.Y + textTwolineSizeY;
            playPos.Y = energyPos.Y + textTwolineSizeY;
            destroyPos.Y = playPos.Y + textTwolineSizeY;
            percentPos.Y = destroyPos.Y + textTwolineSizeY;
            discoverPos.Y = percentPos.Y + textOnelineSizeY;
        }

        protected override void DrawMenu(SpriteBatch batch)
        {
            batch.DrawString(font, killText, firstTextPos, textColor, 0f, zero, textScale, SpriteEffects.None, 0);
            batch.DrawString(font, energyText, energyPos, textColor, 0f, zero, textScale, SpriteEffects.None, 0);
            batch.DrawString(font, playText, playPos, textColor, 0f, zero, textScale, SpriteEffects.None, 0);
            batch.DrawString(font, destroyText, destroyPos, textColor, 0f, zero, textScale, SpriteEffects.None, 0);
            batch.DrawString(font, percentText, percentPos, textColor, 0f, zero, textScale, SpriteEffects.None, 0);
            batch.DrawString(font, discoverText, discoverPos, textColor, 0f, zero, textScale, SpriteEffects.None, 0);
            batch.Draw(close, closeRect, white);
        }
    }

    /// <summary>
    /// A mission panel whose tab sits 115 pixels above the bottom of the screen, above the stats
    /// tab.
    /// </summary>
    class MissionMenu : InfoMenu
    {
        private const float missionTextSize = 0.4333f;
        private const float arrowBlink = 300f;

        private Color darkColor;
        private Color normalArrowColor;

        private float nextArrowChange;

        private string missionsText;
        private string doneText;

        private Vector2 missionPos;

        private Rectangle closeRect;
        private Rectangle compRect;

        private bool changeColor;

        public MissionMenu(SelectScreen screen) : base(screen, 115)
        {
            menuColor = new Color(128, 160, 176);
            darkColor = new Color(64, 80, 88);
            normalArrowColor = new Color(96, 128, 144);
            arrowColor = normalArrowColor;

            textColor = Color.Black;

            int posX = (int)menuUpPos.X + 8;
            int menuWidthHalf = Width / 2;
            closeRect = new Rectangle(posX - close.Width / 2 + menuWidthHalf, (int)menuUpPos.Y + Height - close.Height - 10, close.Width, close.Height);

            // The complete button is centred horizontally and sits one close-button height plus 12
            // pixels above the close button.
            compRect = new Rectangle((int)(menuUpPos.X + menuWidthHalf) - compButton.Width / 2, closeRect.Y - close.Height - 12, compButton.Width, compButton.Height);

            arrowText = "Mission";
            missionPos.X = firstTextPos.X;
        }

        public override void UpdateOpen()
        {
            base.UpdateOpen();
            
            if(Input.IsPressedNoCam(closeRect))
            {
                Close();
                return;
            }

            // The burst of particles appears only if Mission.FinishDoneMission returns true. It
            // starts at the touched point, with 12 plus a random number of pieces, each with a
            // random UI energy texture, a velocity offset by -1.5 on each axis so it spreads both
            // ways, and a yellow tint.
            if(Input.IsPressedNoCam(compRect))
            {
                if(Mission.FinishDoneMission())
                {
                    Vector2 pos;
                    Input.GetJustTouchedPointer(out pos);
                    var uiTextures = UIEnergyParticle.GetTextures();
                    for (int i = Stuff.RandomInt(12) + 12; i != 0; i--)
                    {
                        Texture2D texture = uiTextures[Stuff.RandomInt(uiTextures.Length)];
                        screen.AddOverParticle(
                            new SpreadAndDisappear(texture, pos, new Vector2(texture.Width / 2, texture.Height / 2),
                            new Vector2(Stuff.Random(3) - 1.5f, Stuff.Random(3) - 1.5f),
                            Stuff.Random(0.175f) + 0.3f,
                            new Color(255, 255, 85 + Stuff.RandomInt(40))));
                    }
                }
            }
        }

        /// <summary>
        /// Blinks the tab while changeColor is set. The time moves forward by a fixed arrowBlink,
        /// not to now, so the rhythm stays even. Checking only the red channel is enough because
        /// normalArrowColor (96) and menuColor (128) differ there.
        /// </summary>
        public void UpdateColor()
        {
            if(changeColor && Game1.Time > nextArrowChange)
            {
                nextArrowChange += arrowBlink;
                if (arrowColor.R == normalArrowColor.R) arrowColor = menuColor;
                else arrowColor = normalArrowColor;
            }
        }

        /// <summary>
        /// Any closed-state activity, whether sliding or a tap that opens the panel, stops the
        /// blinking and restores the normal tab color.
        /// </summary>
        public override bool UpdateClosed()
        {
            if(base.UpdateClosed())
            {
                changeColor = false;
                arrowColor = normalArrowColor;
                return true;
            }
            return false;
        }

        protected override void DrawMenu(SpriteBatch batch)
        {
            batch.DrawString(font, doneText, firstTextPos, textColor, 0f, zero, textScale, SpriteEffects.None, 0);
            batch.DrawString(font, missionsText, missionPos, textColor, 0f, zero, missionTextSize, SpriteEffects.None, 0);
            batch.Draw(compButton, compRect, menuColor);
            batch.Draw(close, closeRect, darkColor);
        }

        /// <summary>
        /// Wraps the text greedily on spaces. sum is the width of the current line; spaces are not
        /// counted in it. When the next word would push sum past maxTextWidth, a newline starts a
        /// new line that holds only that word. For example, with a limit of 100 and word widths 40,
        /// 50 and 30, the first two share a line (90) and the third wraps. A word wider than the
        /// limit is never split.
        /// </summary>
        public void SetMissionText(string text)
        {
            string[] words = text.Split(' ');
            float[] textWidth = new float[words.Length];
            for (int i = 0; i < words.Length; i++) textWidth[i] = Stuff.MeasureWidth(words[i], missionTextSize);
            // The capacity is only a starting size: the text, one separator per word, and some
            // slack.
            StringBuilder sb = new StringBuilder(text.Length + words.Length + 16);

            float sum = 0;
            for (int i = 0; i < words.Length; i++)
            {
                sum += textWidth[i];
                if (sum > maxTextWidth)
                {
                    sum = textWidth[i];
                    sb.Append('\n');
                }
                else if (i != 0) sb.Append(' ');
                sb.Append(words[i]);
            }
            missionsText = sb.ToString();
        }

        public override void Resize()
        {
            base.Resize();
            closeRect.Y = (int)menuUpPos.Y + Height - close.Height - 10;
            compRect.Y = closeRect.Y - close.Height - 12;
            // The mission text starts one two-line step below the completed count.
            missionPos.Y = firstTextPos.Y + textTwolineSizeY;
        }

        public void SetMissionsDone(int amount) { doneText = "Completed: " + amount; }

        /// <summary>
        /// Arms the blinking when a mission is done; the first color flip comes one arrowBlink
        /// after this call.
        /// </summary>
        public void OnOpen()
        {
            changeColor = Mission.IsDone;
            nextArrowChange = Game1.Time + arrowBlink;
        }
    }
}
