/*
 * Runs one level as a screen. It owns the Level built by Start, forwards update and draw to it,
 * and draws a HUD on top with a timer bar, a power bar and a pause overlay. Update is a three-way
 * state machine. While paused it handles the settings menu, the yes/no sign and three buttons;
 * while delaying it runs a 3-2-1 countdown before resuming; while running it updates the level,
 * the particles and the power bar animation. The static Load must run before any instance is
 * built, because the constructor reads uiX. Start must run before OnOpen or Draw, because both use
 * level.
 */
namespace Faller_4.Screens
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Faller_4.Particles;
    using Faller_4.Scenarios;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    public class LevelScreen : Screen
    {
        // Sizes
        private static Vector2 uibarsHalfSize;            
        private static Vector2 halfPause;

        // Vector2
        private static Vector2 pausePos, unpausePos, pausedTexturePos;

        // Vector2
        private static Vector2 fontOrigin, fontPos;

        // Rectangle
        private static Rectangle pauseRect, pauseMenuRect, unpauseRect;

        // Colors
        private static Vector2 zero = Vector2.Zero;
        /// <summary>
        /// Full width of both bars. The fractions passed to SetLevelTime, SetPowerBar and
        /// SetMinPowerBar are multiplied by it, so 1 gives 167 and 0.5 gives 83.5.
        /// </summary>
        private static int barWidth = 167;
        /// <summary>
        /// Trimmed from the top of the unpause button's hit rectangle in Load, so the clickable
        /// area starts below the texture's top edge.
        /// </summary>
        private static int unpauseXtraY = 15;
        private static Color pauseColor = new Color(255, 255, 255, 150);
        private static Color pausedScreenColor = new Color(75, 75, 75, 127);

        // Menu Strings
        private static string[] selectScreenYesNo = { "Are you sure", "You want to", "return to the", "select screen?" };

        // Vector2
        private Vector2 uibarsPos;
        private Vector2 timerBarPos, powerBarPos;
        private Vector2 timerBarSize, powerBarSize;
        private Vector2 powerScreenPos;
        private Vector2 minLinePos;

        // Float
        private float minPowerBar, powerTransX, powerTransDelta;
        private float delayTime;
        private static float uiX;
        private static float pausedTextureBotton;

        // Bool
        private bool allowPause = true;
        private bool paused;
        private bool delaying;
        private bool powerTransition;
        /// <summary>
        /// True while the power bar drains on its own. It starts true and only turns false when the
        /// drain reaches zero; while it is true, any transition requested by SetPowerBar waits.
        /// </summary>
        private bool powerGoingDown = true;
        /// <summary>
        /// Static so it outlives this screen after the switch to the select screen; other code
        /// reads it through WonLastOne.
        /// </summary>
        private static bool lastWon;

        // Color
        private static Color uiWhite = new Color(173, 173, 173);
        private Color timebarColor, powerbarColor, minLineColor;
        private Color lightColor, darkColor;

        // Int
        private int delayNum;

        // String
        private string delayText;

        // Other
        private Level level;

        // Texture2D
        private static Texture2D square, uibars, pause, menuArrow, unpause, pausedTexture, minLine;

        private static SoundEffect pauseSound;

        private static SpriteFont font;

        private static SettingsButton settingsButton;

        private ParticleArray uiParticles;
        
        public static bool WonLastOne() => lastWon;

        public static void Load(ContentManager Content)
        {                       
            uibars = Content.Load<Texture2D>(@"UI/UIBars");
            pause = Content.Load<Texture2D>(@"UI/Pause");            
            menuArrow = Content.Load<Texture2D>(@"UI/SelectArrow");
            unpause = Content.Load<Texture2D>(@"UI/Unpause");
            pausedTexture = Content.Load<Texture2D>(@"UI/GamePaused");
            
            pauseSound = Content.Load<SoundEffect>(@"Sounds/SFX/pause");

            minLine = Content.Load<Texture2D>(@"UI/MinLine");

            // Centers the paused banner horizontally, 15 down from the top.
            pausedTexturePos = new Vector2(Game1.HalfWidth - pausedTexture.Width * 0.5f, 15);
            // Adds the 15 top offset twice, so this is the banner's bottom plus another 15 of
            // spacing. The select-screen arrow is placed 10 below it.
            pausedTextureBotton = pausedTexturePos.Y + pausedTexturePos.Y + pausedTexture.Height;
            uibarsHalfSize = new Vector2(uibars.Width * 0.5f, uibars.Height * 0.5f);
            halfPause = new Vector2(pause.Width * 0.5f, pause.Height * 0.5f);

            // Sits 5 in from the top-right corner; the same rectangle is the pause button's hit
            // area.
            pauseRect = new Rectangle(Game1.ScreenWidth - pause.Width - 5, 5, pause.Width, pause.Height);
            pausePos = new Vector2(pauseRect.X, pauseRect.Y);

            square = Game1.game.Square;
            font = Game1.game.PressStartFont;
            pauseMenuRect = new Rectangle(Game1.HalfWidth - menuArrow.Width / 2, (int)pausedTextureBotton + 10, menuArrow.Width, menuArrow.Height);
            // The pause menu stacks downward: the arrow, then the settings button 17 below the
            // arrow, then the unpause button 3 below the settings button.
            settingsButton = new SettingsButton(new Vector2(Game1.HalfWidth, pauseMenuRect.Bottom + 17));

            unpausePos = new Vector2(Game1.HalfWidth - unpause.Width * 0.5f, settingsButton.Bottom + 3);
            // The hit area is the unpause texture minus 15 at the top and 13 at the bottom.
            // unpausePos keeps the texture's real top for drawing.
            unpauseRect = new Rectangle((int)unpausePos.X, (int)unpausePos.Y + unpauseXtraY, unpause.Width, unpause.Height - unpauseXtraY - 13);

            fontOrigin = new Vector2(8.5f, 18);
            // The one-argument constructor sets X and Y to the same value. Resize later replaces Y
            // with the vertical center minus the origin.
            fontPos = new Vector2(Game1.HalfWidth - fontOrigin.X);

            // The left edge that centers the UI bars. The constructor also uses it as the bottom
            // margin.
            uiX = Game1.HalfWidth - uibarsHalfSize.X;
        }

        public bool IsPaused() => paused;

        public LevelScreen() : base()
        {
            timebarColor = Color.Firebrick;
            powerbarColor = Color.Firebrick;

            // Resize later sets Y to ScreenHeight minus the bar height minus this X, which leaves
            // a bottom margin equal to the side margin.
            uibarsPos = new Vector2(uiX, Game1.ScreenHeight - uiX);
            // The bars are offset 39 and 3 into the UI frame, and the power bar sits 15 below the
            // timer bar. Both start at zero width with height 12.
            timerBarPos = new Vector2(uibarsPos.X + 39, uibarsPos.Y + 3);
            powerBarPos = new Vector2(timerBarPos.X, timerBarPos.Y + 15);
            timerBarSize = new Vector2(0, 12);
            powerBarSize = new Vector2(0, timerBarSize.Y);
            powerScreenPos = new Vector2(powerBarPos.X + powerBarSize.X, powerBarPos.Y);

            uiParticles = new ParticleArray();
        }

        [SuppressMessage("Style", "IDE0041:Use 'is null' check", Justification = "Would make the code slightly worse.")]
        public override void Update()
        {
            // While paused, at most one action is taken per update. An open settings menu gets all
            // input first, then an open yes/no sign, then the settings, select-screen and unpause
            // buttons in that order, and each returns at once.
            if (paused)
            {
                if (SettingsMenu.IsOpen)
                {
                    SettingsMenu.Update();
                    return;
                }

                if (YesNoSign.IsOpen)
                {
                    // Update returns true once the sign has been answered. Yes leaves for the
                    // select screen; No only closes the sign, so the game stays paused.
                    if (YesNoSign.Update())
                    {
                        Stuff.peepSound.Play();
                        if (YesNoSign.Result)
                            game.ChangeToSelectScreen();
                        else
                            YesNoSign.IsOpen = false;
                    }

                    return;
                }
                else
                {
                    if (settingsButton.IsPressed())
                    {
                        SettingsMenu.Open();
                        Stuff.peepSound.Play();
                        return;
                    }

                    if (Input.IsPressed(pauseMenuRect))
                    {
                        YesNoSign.SetText(selectScreenYesNo);
                        YesNoSign.IsOpen = true;
                        Stuff.peepSound.Play();
                        return;
                    }
                    if (Input.IsPressed(unpauseRect))
                    {
                        paused = false;

                        // A started level resumes after a countdown, and TimeScale stays 0 until
                        // it ends. A level that has not started resumes at once.
                        if (level.HasGameStarted())
                        {
                            delaying = true;
                            // Uses RealTime so the countdown advances while TimeScale is 0. The
                            // first tick comes 1000 later.
                            delayTime = Game1.RealTime + 1000;
                            delayNum = 3;
                            delayText = delayNum.ToString();
                        }
                        else
                        {
                            level.OnUnpause();
                            game.TimeScale = 1;
                        }
                        Stuff.peepSound.Play();
                        return;
                    }
                }


            }
            else if (delaying)
            {
                // Each time delayTime passes, the count drops. 3 is shown first, then 2 and 1,
                // each with a peep, and the tick that reaches 0 resumes the level, so the
                // countdown spans three steps of 1000.
                if (Game1.RealTime > delayTime)
                {
                    delayNum--;
                    if (delayNum == 0)
                    {
                        delaying = false;
                        paused = false;
                        level.OnUnpause();
                        game.TimeScale = 1;
                    }
                    else
                    {
                        delayTime += 1000;
                        delayText = delayNum.ToString();

                        Stuff.peepSound.Play();
                    }
                }
            }
            else
            {
                // Pausing here does not skip the rest of this update, so level.Update and the bar
                // animation still run once with TimeScale at 0.
                if (allowPause && Input.IsPressed(pauseRect))
                {
                    paused = true;                    
                    level.OnPause();
                    game.TimeScale = 0;
                    pauseSound.Play();
                }


                level.Update();


                uiParticles.UpdateParticles();

                // Drain and transition exclude each other. The bar drains 0.85 per update down to
                // 0, and only after that does a target set by SetPowerBar take effect.
                if (powerGoingDown)
                {
                    powerBarSize.X -= 0.85f;
                    if (powerBarSize.X < 0)
                    {
                        powerBarSize.X = 0;
                        powerGoingDown = false;
                    }
                    else if (powerBarSize.X > minPowerBar)
                    {
                        // Above the threshold the bar uses the light color and the min line goes
                        // dark. At or below it, the bar goes dark and the line turns uiWhite.
                        powerbarColor = lightColor;
                        minLineColor = darkColor;
                    }
                    else
                    {
                        powerbarColor = darkColor;
                        minLineColor = uiWhite;
                    }

                    // Keeps the tip position returned by GetPowerScreenPos at the bar's right end.
                    powerScreenPos.X = powerBarPos.X + powerBarSize.X;
                }
                else if (powerTransition)
                {
                    // The gap to the target shrinks by 2.75% per update, an ease-out; it ends once
                    // the gap is within 0.25 of the target, whether the bar grows or shrinks.
                    powerTransDelta *= 0.9725f;
                    if (Math.Abs(powerTransDelta) < 0.25f)
                    {
                        powerTransition = false;
                        powerTransDelta = 0;
                    }

                    powerBarSize.X = powerTransX + powerTransDelta;
                    powerScreenPos.X = powerBarPos.X + powerBarSize.X;

                    if (powerBarSize.X > minPowerBar)
                    {
                        powerbarColor = lightColor;
                        minLineColor = darkColor;

                    }
                    else
                    {
                        powerbarColor = darkColor;
                        minLineColor = Screen.white;
                    }
                }

            }
        }

        [SuppressMessage("Style", "IDE0041:Use 'is null' check", Justification = "Would make the code slightly worse.")]
        public override void Draw(SpriteBatch batch)
        {
            // The level draws first and the HUD batch is layered over it. Immediate mode draws in
            // call order, so later calls cover earlier ones.
            level.Draw(batch);

            batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, transformScale);
            // Bars
            batch.Draw(square, timerBarPos, null, timebarColor, 0, zero, timerBarSize, SpriteEffects.None, 0);
            // The square texture is drawn with each bar's size vector as its scale.
            batch.Draw(square, powerBarPos, null, powerbarColor, 0, zero, powerBarSize, SpriteEffects.None, 0);
            batch.Draw(minLine, minLinePos, minLineColor);

            // UI
            batch.Draw(uibars, uibarsPos, Screen.white);
            uiParticles.DrawParticles(batch);

            if (paused)
            {
                // Darkens the whole screen by stretching square to screen size, then draws the
                // menu and the banner. The settings menu or the yes/no sign goes on top of
                // everything.
                batch.Draw(square, zero, null, pausedScreenColor, 0f, zero, new Vector2(Game1.ScreenWidth, Game1.ScreenHeight), SpriteEffects.None, 0);
                batch.Draw(menuArrow, pauseMenuRect, Screen.white);
                settingsButton.Draw(batch);
                batch.Draw(unpause, unpausePos, white);

                batch.Draw(pausedTexture, pausedTexturePos, Screen.white);

                if (SettingsMenu.IsOpen)
                    SettingsMenu.Draw(batch);
                else if (YesNoSign.IsOpen)
                    YesNoSign.Draw(batch);

            }
            else if (delaying)
            {
                batch.Draw(square, zero, null, pausedScreenColor, 0f, zero, new Vector2(Game1.ScreenWidth, Game1.ScreenHeight), SpriteEffects.None, 0);
                // Shows the countdown digit at 5x scale in the timer bar color, centered by
                // fontOrigin.
                batch.DrawString(font, delayText, fontPos, timebarColor, 0, fontOrigin, 5, SpriteEffects.None, 0);
            }
            else if (allowPause)
                batch.Draw(pause, pausePos, pauseColor);

            batch.End();
        }

        /// <summary>
        /// Builds a fresh Level for each scenario; this must be called before OnOpen.
        /// </summary>
        public void Start(Scenario scenario) => level = new Level(scenario, this);

        /// <summary>
        /// Resets pause and bar state for a new run. powerGoingDown and delaying are left as they
        /// are.
        /// </summary>
        public override void OnOpen()
        {
            paused = false;
            allowPause = true;

            YesNoSign.IsOpen = false;

            level.OnOpen();

            lastWon = false;

            powerBarSize.X = 0;
            timerBarSize.X = 0;

            powerTransX = 0;
            powerTransDelta = 0;

            powerScreenPos.X = powerBarPos.X;

            minLineColor = uiWhite;
        }

        public override void OnClose()
        {
            level.OnClose();
            YesNoSign.IsOpen = false;
            uiParticles.Clear();
        }

        public override void Resize()
        {
            base.Resize();

            // level stays null until Start has run.
            if (!(level is null))
                level.Resize();

            uibarsPos.Y = Game1.ScreenHeight - uibars.Height - uibarsPos.X;

            timerBarPos.Y = uibarsPos.Y + 3;
            powerBarPos.Y = timerBarPos.Y + 15;

            fontPos.Y = Game1.HalfHeigth - fontOrigin.Y;

            // The reported power tip sits at the bar's vertical middle.
            powerScreenPos.Y = powerBarPos.Y + powerBarSize.Y * 0.5f;

            minLinePos.Y = powerBarPos.Y;
        }

        public void OnWinLevel()
        {
            lastWon = true;
            game.ChangeToSelectScreen();
        }

        public void OnLoseLevel()
        {
            lastWon = false;
            game.ChangeToSelectScreen();
        }

        public void DisablePause() => allowPause = false;
        /// <summary>
        /// Sets the timer width directly, with no easing; for example, 0.25 gives 41.75.
        /// </summary>
        public void SetLevelTime(float time) => timerBarSize.X = time * barWidth;        
        public void SetPowerBar(float powah)
        {
            powerTransX = powah * barWidth;
            // Stores the gap between the current width and the target, which Update then shrinks.
            // For example, from a width of 100 with a target of 0.5 (83.5), the gap is 16.5 and
            // the bar eases down toward 83.5.
            powerTransDelta = powerBarSize.X - powerTransX;
            powerTransition = true;
        }
        public void KillPowerBar()
        {
            // Stops any transition and restarts the drain from the current width.
            powerTransition = false;
            powerGoingDown = true;
        }
        /// <summary>
        /// The comparison is strict, so a bar exactly at the threshold is not enough.
        /// </summary>
        public bool HasEnoughEnergy() => powerBarSize.X > minPowerBar;
        public Vector2 GetPowerScreenPos() => powerScreenPos;

        public void SetMinPowerBar(float minPowah)
        {
            minPowerBar = minPowah * barWidth;
            // Places the line so its right edge ends one past the threshold. For example, 0.3
            // gives a threshold of 50.1, with the line's right edge at powerBarPos.X + 51.1.
            minLinePos.X = minPowerBar - minLine.Width + 1 + powerBarPos.X;

            minLineColor = Color.White;
        }
        public void SetColors(Color light, Color dark)
        {
            lightColor = light;
            darkColor = dark;
            // Both bars start in the light color. The power bar later switches between light and
            // dark as it crosses the threshold.
            powerbarColor = light;
            timebarColor = light;
        }

        public void AddUIParticle(Particle particle) => uiParticles.Add(particle);

        public Level GetLevel() => level;
    }
}
