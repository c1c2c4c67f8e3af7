/*
 * Runs the settings panel: sliders for sound-effect volume, music volume and wall transition
 * speed, a reset-progress button behind a two-step YesNoSign prompt, and a close button. Load must
 * run first: it loads textures, reads each slider's stored value from Database (saving a default
 * the first time) and applies it to SoundEffect.MasterVolume, MediaPlayer and the game's
 * transition speed. Resize then lays the panel out centred on screen from those textures and
 * sliders. While the panel is open, Update handles at most one control per frame and Draw paints
 * everything. Close saves only the sliders marked as changed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Faller_4
{
    static class SettingsMenu
    {
        static Color white = Color.White, black = Color.Black;
        /// <summary>
        /// Tint for the three panel pieces drawn at the top of Draw.
        /// </summary>
        public static Color menuColor = new Color(0, 96, 176);
        /// <summary>
        /// Alpha 127 draws the slider icons partly see-through.
        /// </summary>
        public static Color symbolColor = new Color(200, 200, 200, 127);

        static Vector2 zero = Vector2.Zero;

        static Color textColor = Color.Black;
        static string textUp = "~Settings~";
        static float textScale = 656f/984f;

        public static Texture2D settingsUp, settingsLine, settingsDown, close;
        static Texture2D square, soundSymbol, wallSymbol, musicSymbol, buttonback;

        static SpriteFont font;

        /// <summary>
        /// Total panel height in pixels. The centre piece is stretched to fill whatever the top and
        /// bottom textures leave.
        /// </summary>
        static int Heigth = 246;
        /// <summary>
        /// Half the bottom texture's width, used to centre the panel and its buttons horizontally.
        /// </summary>
        static float halfWidth;

        static Game1 game;
        static Matrix transform;

        static Vector2 settingsUpPos, settingsDownPos, settingsLinePos, settingsLineSize, textPos, textOrigin;
        /// <summary>
        /// Dirty flags read by Close. Open clears the sound and wall flags.
        /// </summary>
        static bool soundChanged;
        static Vector2 soundPos, halfSound;
        static SliderBar soundSlider;

        static bool musicChanged;
        static Vector2 musicPos, halfMusic;
        static SliderBar musicSlider;

        static bool wallSpeedChanged;
        static Vector2 wallSpeedPos, halfWallSpeed;
        static SliderBar wallSpeedSlider;

        static string resetText1 = "reset", resetText2 = "progress";
        static float resetScale = 0.6666f;
        static Vector2 resetPos, resetOrigin1, resetOrigin2, resetTextPos;
        static Rectangle resetRect;

        static Vector2 closePos;
        static Rectangle closeRect;

        static SoundEffect elevatorSfx;
        static SoundEffectInstance elevator;
        
        /// <summary>
        /// Live slider value, so it reflects a drag before Close saves it.
        /// </summary>
        public static float MusicVolume { get => musicSlider.GetValue(); }

        /// <summary>
        /// False while the first reset prompt is shown, and true once that prompt has been answered
        /// yes and the second one is up.
        /// </summary>
        static bool isResetConfirmed = false;

        static bool isOpen = false;

        /// <summary>
        /// Reads SettingsButton.Back and later uses its Width, so SettingsButton.Load has to run
        /// before this. SliderBar.Load is called before any slider is built because the constructor
        /// needs the circle's half size.
        /// </summary>
        public static void Load(ContentManager Content)
        {
            game = Game1.game;

            settingsUp = Content.Load<Texture2D>("UI/SettingsUp");
            settingsLine = Content.Load<Texture2D>("UI/SettingsCenter");
            settingsDown = Content.Load<Texture2D>("UI/SettingsDown");
            soundSymbol = Content.Load<Texture2D>("UI/SoundSymbol");
            musicSymbol = Content.Load<Texture2D>("UI/musicSymbol");
            close = Content.Load<Texture2D>("UI/CloseButton");
            wallSymbol = Content.Load<Texture2D>("UI/WallSpeedSymbol");
            buttonback = SettingsButton.Back;

            font = game.PressStartFont;

            halfWidth = settingsDown.Width * 0.5f;
            square = game.Square;

            SliderBar.Load(Content);
            // Icon and slider positions computed here are rebuilt in Resize. At this point the
            // stored slider values are what matters.
            float lineLeft = settingsLinePos.X +21f, lineRight = settingsUpPos.X + settingsLine.Width - 16f; 
            float circleLeft = settingsLinePos.X + 38f;

            // Each icon is placed by its centre on lineLeft, rows stack with 2 px gaps, and each
            // slider's vertical centre lines up with its icon's centre.
            halfSound = new Vector2(soundSymbol.Width * 0.5f, soundSymbol.Height * 0.5f);
            soundPos = new Vector2(lineLeft - halfSound.X, settingsLinePos.Y + 25);
            // The defaults 0.65, 0.4 and 0.7 are only used, and saved, when Database has no entry
            // for the key.
            soundSlider = new SliderBar(new Vector2(circleLeft, soundPos.Y + halfSound.Y), lineRight, LoadSliderBar(soundVolumeData, 0.65f), "mute");

            halfMusic = new Vector2(musicSymbol.Width * 0.5f, musicSymbol.Height * 0.5f);
            musicPos = new Vector2(lineLeft - halfMusic.X, soundPos.Y + soundSymbol.Height + 2f);
            musicSlider = new SliderBar(new Vector2(circleLeft, musicPos.Y + halfMusic.Y), lineRight, LoadSliderBar(musicVolumeData, 0.4f), "mute");

            halfWallSpeed = new Vector2(wallSymbol.Width * 0.5f, wallSymbol.Height * 0.5f);
            wallSpeedPos = new Vector2(lineLeft - halfWallSpeed.X, musicPos.Y + musicSymbol.Height + 2f);
            wallSpeedSlider = new SliderBar(new Vector2(circleLeft, wallSpeedPos.Y + halfWallSpeed.Y), lineRight, LoadSliderBar(wallSpeedData, 0.7f), "MLG Mode");

            // An origin at half the title width centres it on textPos, with its top edge at
            // textPos.Y.
            textOrigin = new Vector2(font.MeasureString(textUp).X * 0.5f, 0);

            resetPos = new Vector2(settingsLinePos.X + settingsLinePos.X + halfWidth - buttonback.Width * 0.5f);

            // Keeping the full measured height in Y puts "reset" above resetTextPos. resetOrigin2
            // has Y 0, so "progress" sits just below, and both lines centre on the button.
            resetOrigin1 = font.MeasureString(resetText1);
            resetOrigin1.X *= 0.5f;

            resetOrigin2 = new Vector2(font.MeasureString(resetText2).X * 0.5f, 0);

            // Stored values are applied at load, so the game starts with them before the panel is
            // ever opened.
            game.SetTransitionSpeed(wallSpeedSlider.GetValue());

            float musicVolume = musicSlider.GetValue();
            // A music value of exactly 0 turns song playback off through Stuff.allowPlaySongs.
            // MediaPlayer.Volume is only set otherwise.
            Stuff.allowPlaySongs = musicVolume != 0;
            if(Stuff.allowPlaySongs)
            {
                MediaPlayer.Volume = musicVolume;
            }

            SoundEffect.MasterVolume = soundSlider.GetValue();

            elevatorSfx = Content.Load<SoundEffect>("Sounds/SFX/ElevatorSfx");
            // Looped instance used as an audible preview while a volume slider is dragged. Update
            // starts and stops it.
            elevator = elevatorSfx.CreateInstance();
            elevator.IsLooped = true;
        }

        //values must be [0,1]
        static float LoadSliderBar(string file, float defaultValue)
        {
            // Returns the stored text converted with Convert.ToSingle. When the key is missing, it
            // saves and returns the default, so the key exists afterwards.
            if (Database.DoesDataExist(file))
            {
                return Convert.ToSingle(Database.GetData(file));
            }
            else
            {
                Database.SaveData(file, defaultValue.ToString());
                return defaultValue;
            }
        }



        public static bool IsOpen { get => isOpen; }

        public static void Open()
        {
            // Clears the sound and wall dirty flags for this opening.
            isOpen = true;
            soundChanged = false;
            wallSpeedChanged = false;
            // The elevator preview loop plays during drags only if MediaPlayer was not playing
            // when the panel opened.
            UseMediaPlayer = MediaPlayer.State != MediaState.Playing;
        }

        /// <summary>
        /// Database keys for the three slider values, read through LoadSliderBar and written by
        /// Close.
        /// </summary>
        const string soundVolumeData = "settings/sound", wallSpeedData = "settings/walls", musicVolumeData = "settings/music";
        public static void Close()
        {
            isOpen = false;
            // Values are stored as the float's ToString text, matching the Convert.ToSingle read
            // in LoadSliderBar.
            if(soundChanged)
            {
                Database.SaveData(soundVolumeData, soundSlider.GetValue().ToString());
            }
            if(wallSpeedChanged)
            {
                Database.SaveData(wallSpeedData, wallSpeedSlider.GetValue().ToString());
            }
            if(musicChanged)
            {
                Database.SaveData(musicVolumeData, musicSlider.GetValue().ToString());
            }
        }

        static bool playing = false;
        static bool UseMediaPlayer = false;
        /// <summary>
        /// Only one control is acted on per frame. An open YesNoSign takes all input. Otherwise
        /// close, reset and the three sliders are tried in that order, and the first that responds
        /// wins.
        /// </summary>
        public static void Update()
        {
            if(YesNoSign.IsOpen)
            {
                // The answer is read only on frames where YesNoSign.Update returns true.
                if (YesNoSign.Update())
                {
                    //NOW check if the user wants to reset everything!!!!!
                    if (isResetConfirmed)
                    {
                        // Second stage: yes wipes the Database, rebuilds the screens and goes to
                        // the main menu unless it is already showing. Either answer closes the
                        // sign.
                        if (YesNoSign.Result)
                        {
                            Database.ResetData();

                            game.RecreateScreens();

                            if (game.GetCurrentScreen() != game.GetMainMenu())
                            {
                                game.ChangeToMainMenuScreen();
                            }
                        }
                        YesNoSign.IsOpen = false;
                    }
                    else
                    {
                        // First stage: yes keeps the sign open and swaps in the final warning
                        // text, while no closes it.
                        if (YesNoSign.Result)
                        {
                            isResetConfirmed = true;
                            YesNoSign.SetText(new string[] { "For real?", "You can't undo", "this! Gone", "forever!" });
                        }
                        else
                        {
                            YesNoSign.IsOpen = false;
                        }
                    }

                    return;
                }
            }
            else
            {
                if (Input.IsPressedNoCam(closeRect))
                {
                    Close();
                    Stuff.peepSound.Play();
                }
                else if (Input.IsPressedNoCam(resetRect))
                {
                    // Starting the reset flow always begins at the first stage.
                    isResetConfirmed = false;
                    YesNoSign.SetText(new string[] { "Are you sure", "you want to", "reset your all", "your progress?" });
                    YesNoSign.IsOpen = true;
                }
                else if (soundSlider.Update())
                {
                    // Starts the looped preview once per drag. The playing flag keeps it from
                    // restarting every frame.
                    if (UseMediaPlayer && !playing)
                    {
                        elevator.Play();
                        playing = true;
                    }

                    // Volume applies live on every frame of the drag.
                    SoundEffect.MasterVolume = soundSlider.GetValue();
                }
                else if (soundSlider.JustEnded())
                {
                    // JustEnded fires once on release. The preview stops and the value is marked
                    // for saving.
                    if (UseMediaPlayer)
                    { 
                        elevator.Stop();
                        playing = false;
                    }

                    soundChanged = true;
                }
                else if (musicSlider.Update())
                {
                    if (UseMediaPlayer && !playing)
                    {
                        elevator.Play();
                        playing = true;
                    }

                    // During a music drag, the master effect volume temporarily follows the music
                    // slider, so the preview loop is heard at the music level. The release branch
                    // restores the sound slider's value.
                    SoundEffect.MasterVolume = musicSlider.GetValue();
                    MediaPlayer.Volume = musicSlider.GetValue();
                }
                else if (musicSlider.JustEnded())
                {
                    if (UseMediaPlayer)
                    {
                        playing = false;
                        
                        elevator.Stop();
                    }

                    SoundEffect.MasterVolume = soundSlider.GetValue();
                    // A music value of 0 stops songs from being allowed to play.
                    Stuff.allowPlaySongs = musicSlider.GetValue() != 0;

                    musicChanged = true;
                }
                else if (wallSpeedSlider.Update())
                {
                    // Applied on every drag frame, and the value is marked for saving while
                    // dragging rather than on release. A value of 0 also turns off
                    // ClearBufferOnDraw.
                    game.SetTransitionSpeed(wallSpeedSlider.GetValue());
                    game.ClearBufferOnDraw = wallSpeedSlider.GetValue() != 0;

                    wallSpeedChanged = true;
                }
            }
        }

        

        /// <summary>
        /// Draws back to front: panel pieces, title, each icon with its slider, reset button and
        /// text, close button, and finally the YesNoSign on top.
        /// </summary>
        public static void Draw(SpriteBatch batch)
        {
            batch.Draw(settingsUp, settingsUpPos, menuColor);
            // The centre piece is stretched only vertically by settingsLineSize and keeps its own
            // width.
            batch.Draw(settingsLine, settingsLinePos, null, menuColor, 0f, zero, settingsLineSize, SpriteEffects.None, 0f);
            batch.Draw(settingsDown, settingsDownPos, menuColor);

            batch.DrawString(font, textUp, textPos, textColor, 0f, textOrigin, textScale, SpriteEffects.None, 0f);

            batch.Draw(soundSymbol, soundPos, symbolColor);
            soundSlider.Draw(batch);

            batch.Draw(musicSymbol, musicPos, symbolColor);
            musicSlider.Draw(batch);

            batch.Draw(wallSymbol, wallSpeedPos, symbolColor);
            wallSpeedSlider.Draw(batch);

            batch.Draw(buttonback, resetPos, white);
            batch.DrawString(font, resetText1, resetTextPos, black, 0f, resetOrigin1, resetScale, SpriteEffects.None, 0f);
            batch.DrawString(font, resetText2, resetTextPos, black, 0f, resetOrigin2, resetScale, SpriteEffects.None, 0f);

            batch.Draw(close, closePos, white);

            if(YesNoSign.IsOpen)
            {
                YesNoSign.Draw(batch);
            }
        }
        /// <summary>
        /// Depends on textures, half sizes and sliders set in Load, so it must run after Load.
        /// </summary>
        public static void Resize()
        {
            transform   = Game1.game.transform;
            // Centres the panel. X comes from Game1.HalfWidth minus half the bottom texture's
            // width, and y places the 246 px panel mid-screen, e.g. a screen height of 800 gives y
            // 277.
            settingsUpPos = new Vector2(Game1.HalfWidth - halfWidth, (Game1.ScreenHeight - Heigth) / 2);
            settingsLinePos = new Vector2(settingsUpPos.X, settingsUpPos.Y + settingsUp.Height);
            // The centre height is whatever Heigth leaves after the top and bottom pieces.
            settingsLineSize = new Vector2(1f, Heigth - settingsUp.Height - settingsDown.Height);
            settingsDownPos = new Vector2(settingsUpPos.X, settingsLinePos.Y + settingsLineSize.Y);

            // Icons centre on lineLeft, 21 px into the panel. Slider tracks run from 38 px in to
            // 16 px short of the centre texture's right edge.
            float lineLeft = settingsLinePos.X + 21f, lineRight = settingsUpPos.X + settingsLine.Width - 16f;
            float circleLeft = settingsLinePos.X + 38f;

            soundPos = new Vector2(lineLeft - halfSound.X, settingsLinePos.Y + 25);
            // SetCenterLeft moves the slider but keeps its width and current value.
            soundSlider.SetCenterLeft(new Vector2(circleLeft, soundPos.Y + halfSound.Y));

            musicPos = new Vector2(lineLeft - halfMusic.X, soundPos.Y + soundSymbol.Height + 2f);
            musicSlider.SetCenterLeft(new Vector2(circleLeft, musicPos.Y + halfMusic.Y));

            wallSpeedPos = new Vector2(lineLeft - halfWallSpeed.X, musicPos.Y + musicSymbol.Height + 2f);
            wallSpeedSlider.SetCenterLeft(new Vector2(circleLeft, wallSpeedPos.Y + halfWallSpeed.Y));

            //RESET BUTTON!!!
            resetPos.X = settingsLinePos.X + halfWidth - buttonback.Width * 0.5f;
            // The reset button sits 4 px below the wall-speed icon, horizontally centred in the
            // panel.
            resetPos.Y = wallSpeedPos.Y + wallSymbol.Height + 4f;

            // Button centre, the shared anchor for both text lines.
            resetTextPos = new Vector2(resetPos.X + buttonback.Width * 0.5f, resetPos.Y + buttonback.Height * 0.5f);

            resetRect = new Rectangle((int)resetPos.X, (int)resetPos.Y, buttonback.Width, buttonback.Height);

            //CLOSE BUTTON
            closePos = new Vector2(settingsUpPos.X + halfWidth - close.Width * 0.5f, settingsDownPos.Y - close.Height);

            // Hit boxes use the texture sizes at their drawn positions, truncated to whole pixels.
            closeRect = new Rectangle((int)closePos.X, (int)closePos.Y, close.Width, close.Height);
            
            // The title is centred on screen, 15 px below the panel top.
            textPos = new Vector2(Game1.HalfWidth, settingsUpPos.Y + 15f);
        }
    }
}
