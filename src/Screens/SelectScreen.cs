/*
 * Runs the level-select screen: a vertically scrolling map of planets joined by lines, over a star
 * background that shifts with camera motion and with tilt. Each Update frame takes exactly one
 * input mode, in this priority: finger drag, open info menu, open mission menu, unlock
 * confirmation sign, camera pan toward a new unlock, and finally idle taps. Unlocking a planet
 * spends energy, saves an "unlocked/<name>" flag to Database, spawns an explosion particle and
 * pans the camera to the planet; the pan state lasts until FinishUnlock is called. Drawing uses
 * three coordinate spaces: a fixed screen space for the background, a scrolled camera space for
 * the map, and a top layer for overlays.
 */
using Faller_4.BackgroundParticles;
using Faller_4.Missions;
using Faller_4.Particles;
using Faller_4.Scenarios;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Faller_4.Screens
{
    class SelectScreen : Screen
    {
        /// <summary>
        /// This one shared array is rewritten on each tap on a locked planet before being handed to
        /// YesNoSign. Only the first line stays fixed.
        /// </summary>
        private static string[] unlockStrings = { "Unlock planet", "", "", "" };
        public static void Load(ContentManager Content)
        {
            // The static Load has to run before any SelectScreen is built, since the constructor
            // reads these textures and game.
            game = Game1.game;

            planetsTexture = new Texture2D[] {Content.Load<Texture2D>("LevelSelect/Earth"),
                Content.Load<Texture2D>("LevelSelect/SonicPlanet"),
                Content.Load<Texture2D>("LevelSelect/USAPlanet"),
                Content.Load<Texture2D>("LevelSelect/DungeonPlanet"),
                Content.Load<Texture2D>("LevelSelect/Mars")
            };

            aurasTexture = new Texture2D[] {Content.Load<Texture2D>("LevelSelect/CircleAura"),
                Content.Load<Texture2D>("LevelSelect/yellow_aura")
            };

            menuArrow = Content.Load<Texture2D>("UI/MainMenuArrow");
            song = Content.Load<Song>("Sounds/Music/spaceloop");

            InfoMenu.Load(Content);
            SelectPlanet.Load();

            menuArrowPos = new Vector2(10, 5);
            minMenuX = menuArrowPos.X;
            maxMenuX = Game1.ScreenWidth - minMenuX - menuArrow.Width;
            // The arrow's tap rectangle spans the whole band it slides across: from x = 10, width
            // (ScreenWidth - 10 - arrowWidth) - 10 + arrowWidth, which is ScreenWidth - 20.
            menuArrowRect = new Rectangle((int)menuArrowPos.X, (int)menuArrowPos.Y, (int)(maxMenuX - minMenuX + menuArrow.Width), menuArrow.Height);

            // This is the text's half size, so the "not enough energy" message is centred on its
            // position.
            notEnoughEnergyOrigin = Game1.game.PressStartFont.MeasureString(notEnoughEnergy) * 0.5f;
        }

        /// <summary>
        /// The constructor overwrites this with the last planet's Y + 140, which is 760 + 140 = 900
        /// for the current layout.
        /// </summary>
        static int MaxCamDown = 900;
        private static Texture2D menuArrow;
        static Texture2D[] planetsTexture;
        static Texture2D[] aurasTexture;
        /// <summary>
        /// The arrow moves a fixed 1/3 pixel per Update call, with no deltaTime scaling.
        /// </summary>
        static float menuMoveSpeed = 0.33333334f;
        bool menuGoingUp = true;
        static float minMenuX;
        static float maxMenuX;
        static Rectangle menuArrowRect;
        static Vector2 menuArrowPos;
        static Vector2 notEnoughEnergyOrigin;

        static Song song;

        BackgroundArray background;
        ParticleArray particles;
        ParticleArray overParticles;

        /// <summary>
        /// The array order (Earth, Mars, Memeland, USA, Dungeon) is the index used by
        /// IsPlanetEnabled and by the connecting lines. It is not the texture order.
        /// </summary>
        SelectPlanet[] planets;
        SelectPlanet planetToUnlock;

        Line[] planetLines;

        /// <summary>
        /// camY is the map's vertical scroll. minCamY is never assigned, so it stays 0. oldCamY
        /// holds the last applied value, so the background moves only by the change.
        /// </summary>
        float camY;
        float minCamY;
        float maxCamY;
        float oldCamY;
        float gotoCamY;

        /// <summary>
        /// dragStartPos.Y holds the touch Y plus camY at the moment of touch, so the drag can be
        /// turned directly into an absolute scroll.
        /// </summary>
        bool isDragging;
        bool unlockingNew;
        Vector2 dragStartPos;
        int dragIndex;

        int planetsEnabled;

        Matrix cameraTransform;

        DataMenu infoMenu;
        MissionMenu missionMenu;

        const string memelandName = "meme";
        const string usaName = "usa";
        const string dungeonName = "dunge";
        const string marsName = "mars";

        /// <summary>
        /// Camera scroll moves the background 1.5 times as far. The tilt change is multiplied by
        /// 17.5.
        /// </summary>
        static float backTransMult = 1.5f;
        static float backAccMult = 17.5f;
        /// <summary>
        /// These are smoothed accelerometer readings that trail the live ones by at most
        /// accSmoothStep per frame.
        /// </summary>
        float accX;
        float accY;
        static float accSmoothStep = 0.01f;
        public SelectScreen()
        {
            camY = 0f;
            background = new BackgroundArray();
            overParticles = new ParticleArray();
            // The background and over-particle layers are created once and kept across openings of
            // the screen.
            for (int i = 0; i < 50; i++)
                background.Add(new BackgroundParticles.Star());

            // Earth is always unlocked and has an empty save name. Each other planet reads its
            // unlock flag from Database.
            planets = new SelectPlanet[] { new EarthPlanet("", planetsTexture[0], aurasTexture[0], new Vector2(58, 120), 0, true),
                new MarsPlanet(marsName, planetsTexture[4], aurasTexture[1], new Vector2(150, 275), 0, LoadPlanetEnabled(marsName)),
                new MemelandPlanet(memelandName, planetsTexture[1], aurasTexture[0], new Vector2(70, 430), 13, LoadPlanetEnabled(memelandName)),
                new USAPlanet(usaName, planetsTexture[2], aurasTexture[0], new Vector2(130, 600), 11, LoadPlanetEnabled(usaName)),
                new DungeonPlanet(dungeonName, planetsTexture[3], aurasTexture[0], new Vector2(85, 760), 21, LoadPlanetEnabled(dungeonName))
            };

            planetsEnabled = 0;
            for(int i = 0; i < planets.Length; i++)
            {
                if(planets[i].IsEnabled())
                    planetsEnabled++;
            }

            // Scrolling stops 140 pixels below the lowest planet. maxCamY is that limit minus one
            // screen height, and Resize recomputes it.
            MaxCamDown = (int)planets[planets.Length - 1].Position.Y + 140;
            maxCamY = MaxCamDown - Game1.ScreenHeight;


            planetLines = new Line[planets.Length - 1];

            Texture2D tex = game.Square;

            Color col = new Color(127, 127, 127, 127);

            // This builds one half-transparent grey line between each pair of neighbouring
            // planets, so there are planets.Length - 1 lines.
            for (int i = 0; i < planetLines.Length; i = i + 1)
                planetLines[i] = new Line(tex, col, planets[i].Position, planets[i + 1].Position, 50);

            infoMenu = new DataMenu(this);
            infoMenu.SetEnabledPlanets(planetsEnabled);

            missionMenu = new MissionMenu(this);
            Mission.SetMissionMenu(missionMenu, this);

            cameraTransform = transformScale;

            particles = new ParticleArray();
        }

        private bool LoadPlanetEnabled(string planet)
        {
            string filePath = "unlocked/" + planet;
            // A planet counts as unlocked only if the saved entry exists and starts with '1'.
            return (Database.DoesDataExist(filePath) && Database.GetData(filePath)[0] == '1');
        }

        private void SavePlanetEnabled(string planet)
        {
            Database.SaveData("unlocked/" + planet, "1");
        }

        static string notEnoughEnergy = "Not enough energy!";
        static Color lightColor = new Color(176, 32, 32);

        public override void Update()
        {
            background.UpdateParticles();
            overParticles.UpdateParticles();
            particles.UpdateParticles();
            missionMenu.UpdateColor();

            // Parallax moves the background by the gap between the live and smoothed tilt. X and Y
            // take the difference in opposite orders, so the two axes move in opposite senses.
            float currAccY = Input.AccY();
            float currAccX = Input.AccX();

            background.TranslateX((accX - currAccX) * backAccMult);
            background.TranslateY((currAccY - accY) * backAccMult);

            // The smoothed value steps 0.01 toward the live one and is clamped so it never
            // overshoots. For example, with accX = 0 and a live reading of 0.035, the background
            // shifts by -0.6125 and accX becomes 0.01, then 0.02, and so on until the gap closes.
            if (accX != currAccX)
            {
                if (accX > currAccX)
                {
                    accX -= accSmoothStep;
                    if (accX < currAccX)
                        accX = currAccX;
                }
                else
                {
                    accX += accSmoothStep;
                    if (accX > currAccX)
                        accX = currAccX;
                }
            }

            if (accY != currAccY)
            {
                if (accY > currAccY)
                {
                    accY -= accSmoothStep;
                    if (accY < currAccY)
                        accY = currAccY;
                }
                else
                {
                    accY += accSmoothStep;
                    if (accY > currAccY)
                        accY = currAccY;
                }
            }

            for (int i = 0; i < planets.Length; i++)
                planets[i].Update();

            // The back arrow ping-pongs between minMenuX and maxMenuX, reversing direction as it
            // hits each end.
            if (menuGoingUp)
            {
                menuArrowPos.X += menuMoveSpeed;
                if (menuArrowPos.X > maxMenuX)
                {
                    menuArrowPos.X = maxMenuX;
                    menuGoingUp = false;
                }
            }
            else
            {
                menuArrowPos.X -= menuMoveSpeed;
                if (menuArrowPos.X < minMenuX)
                {
                    menuArrowPos.X = minMenuX;
                    menuGoingUp = true;
                }
            }

            // A drag keeps control until its pointer is gone, so menus and taps are not handled
            // while dragging.
            if (isDragging)
            {
                Vector2 dragCurrPos;
                if (Input.DoesPointerExist(dragIndex, out dragCurrPos))
                {
                    // The finger moving up by 50 pixels raises camY by 50. The result is clamped
                    // to [minCamY, maxCamY].
                    camY = dragStartPos.Y - dragCurrPos.Y;
                    if (camY < minCamY)
                        camY = minCamY;
                    else if (camY > maxCamY)
                        camY = maxCamY;
                    // The transform, the Input camera offset and the background parallax are all
                    // updated together, so drawing, hit tests and stars stay in step.
                    cameraTransform = Matrix.CreateTranslation(0, -camY, 0) * transformScale;
                    Input.SetCameraY(camY);
                    background.TranslateY((oldCamY - camY) * backTransMult);
                    oldCamY = camY;
                }
                else
                    isDragging = false;
            }
            else if (infoMenu.IsOpen)
                infoMenu.UpdateOpen();
            else if (missionMenu.IsOpen)
                missionMenu.UpdateOpen();
            else if (YesNoSign.IsOpen)
            {
                // The sign is handled only once YesNoSign.Update returns true; it is then closed
                // whatever the answer.
                if (YesNoSign.Update())
                {
                    YesNoSign.IsOpen = false;
                    if (YesNoSign.Result)
                    {
                        // Energy is checked again at confirmation time, and the cost is taken only
                        // if it can be paid.
                        if (Stuff.Energy >= planetToUnlock.GetEnergyCost())
                        {
                            Stuff.Energy -= planetToUnlock.GetEnergyCost();
                            SavePlanetEnabled(planetToUnlock.GetName());
                            particles.Add(new UnlockExplosionParticle(planetToUnlock, this));
                            unlockingNew = true;
                            // The pan target puts the planet 40% of a screen height below the top,
                            // clamped to [0, maxCamY]. For example, USA at Y 600 on an 800-high
                            // screen gives 600 - 320 = 280.
                            gotoCamY = planetToUnlock.Position.Y - Game1.ScreenHeight * 0.4f;
                            if (gotoCamY < 0)
                                gotoCamY = 0;
                            else if (gotoCamY > maxCamY)
                                gotoCamY = maxCamY;

                            infoMenu.UpdateKillAndEnergy();
                        }
                        else
                            particles.Add(new TextUpDisappear(notEnoughEnergy, new Vector2(Game1.HalfWidth, Game1.HalfHeigth + camY), notEnoughEnergyOrigin, 0.45f, Stuff.Random(0.25f) - 0.125f, lightColor, 3.5f + Stuff.Random(1.5f)));
                    }
                }
            }
            else if (unlockingNew)
            {
                // The camera eases at 1.5 pixels per frame, then snaps exactly to the target.
                // Input stays locked in this state until FinishUnlock clears unlockingNew.
                if (camY != gotoCamY)
                {
                    if (camY < gotoCamY)
                    {
                        camY += 1.5f;
                        if (camY > gotoCamY)
                            camY = gotoCamY;
                    }
                    else
                    {
                        camY -= 1.5f;
                        if (camY < gotoCamY)
                            camY = gotoCamY;
                    }
                    cameraTransform = Matrix.CreateTranslation(0, -camY, 0) * transformScale;
                    Input.SetCameraY(camY);
                    background.TranslateY((oldCamY - camY) * backTransMult);
                    oldCamY = camY;
                }
            }
            else
            {
                // wasPressed means the tap is still free for the back arrow or a drag. A moving
                // menu or a planet tap takes it.
                bool wasPressed = true;

                if (!YesNoSign.IsOpen)
                {
                    // Each menu takes input only while the other one is still, so the two never
                    // slide at once.
                    if(!infoMenu.IsMoving)
                        missionMenu.UpdateClosed();

                    if(!missionMenu.IsMoving)
                        infoMenu.UpdateClosed();

                    wasPressed = !infoMenu.IsMoving && !missionMenu.IsMoving;

                    if (wasPressed)
                    {
                        for (int i = 0; i < planets.Length; i++)
                        {
                            // A tap on an unlocked planet starts its level. A tap on a locked one
                            // fills the sign text and opens the confirmation.
                            if (planets[i].IsClicked())
                            {
                                wasPressed = false;
                                if (planets[i].IsEnabled())
                                    game.ChangeToLevelScreen(planets[i].GetScenario());
                                else
                                {
                                    planetToUnlock = planets[i];

                                    // Energy strings shorter than 8 characters go on the "You
                                    // have" line, for example "You have 1234" followed by
                                    // "Energy.". Longer ones move to the last line so the line
                                    // stays short.
                                    unlockStrings[1] = "for " + planetToUnlock.GetEnergyCost() + " Energy?";
                                    unlockStrings[2] = "You have";
                                    string stonks = Stuff.Energy.ToString();
                                    if (stonks.Length < 8)
                                    {
                                        unlockStrings[2] += " " + stonks;
                                        unlockStrings[3] = "Energy.";
                                    }
                                    else
                                        unlockStrings[3] = stonks + " Energy.";


                                    YesNoSign.SetText(unlockStrings); YesNoSign.IsOpen = true;
                                }
                            }
                        }
                    }
                }

                // Back-arrow taps and new drags are checked only when no menu or planet took the
                // tap.
                if (wasPressed)
                {
                    if (Input.IsPressed(menuArrowRect))
                        game.ChangeToMainMenuScreen();
                    else if (Input.JustTouched)
                    {
                        dragIndex = Input.GetJustTouchedPointer(out dragStartPos);
                        // Adding camY here lets the drag code subtract the current finger Y
                        // directly.
                        dragStartPos.Y += camY;
                        isDragging = true;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            // The stars are drawn with scale only, never scrolled by the camera; they move only
            // through the Translate calls.
            batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, transformScale);
            background.DrawParticles(batch);
            batch.End();

            // The lines, planets, back arrow and unlock particles are in map space, so they scroll
            // with camY.
            batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, cameraTransform);

            for (int i = 0; i < planetLines.Length; i++)
                planetLines[i].Draw(batch);
            for (int i = 0; i < planets.Length; i++)
                planets[i].Draw(batch);

            batch.Draw(menuArrow, menuArrowPos, white);
            
            particles.DrawParticles(batch);

            batch.End();

            // The draw order flips so that the info menu is on top while it is open or sliding.
            if (infoMenu.IsOpenOrMoving)
            {
                missionMenu.Draw(batch);
                infoMenu.Draw(batch);
            }
            else
            {
                infoMenu.Draw(batch);
                missionMenu.Draw(batch);
            }

            // Over-particles and the sign are drawn last, in screen space, above the menus.
            batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, transformScale);
            overParticles.DrawParticles(batch);

            if (YesNoSign.IsOpen)
                YesNoSign.Draw(batch);
            batch.End();
        }

        public override void OnOpen()
        {
            // After a won level (or while Z is held), the map resets to the top. The background is
            // moved back by the parallax that the old scroll had applied.
            if (LevelScreen.WonLastOne() || Keyboard.GetState().IsKeyDown(Keys.Z))
            {
                background.TranslateY(camY * backTransMult);
                camY = 0; oldCamY = 0;
                cameraTransform = transformScale;
            }
            Input.SetCameraY(camY);

            infoMenu.UpdateInformation();

            // The smoothing baseline is taken from the fresh readings, so reopening the screen
            // causes no sudden parallax jump.
            Input.StartAcc();
            accX = Input.AccX();
            accY = Input.AccY();

            Mission.Update();
            missionMenu.OnOpen();

            Stuff.PlaySong(song);
        }

        public override void OnClose()
        {
            Input.StopAcc();
            Stuff.FadeOutSong();

            // Unlock particles are cleared on leaving the screen; over-particles are not.
            particles.Clear();
        }
        
        public override void Resize()
        {
            base.Resize();
            // A new screen height changes the scroll limit, so camY is clamped down to fit it.
            maxCamY = MaxCamDown - Game1.ScreenHeight;
            if (camY > maxCamY)
                camY = maxCamY;
            // Input's camera offset is updated only while this screen is showing, so another
            // screen's offset is not overwritten.
            if (game.GetCurrentScreen() == this)
                Input.SetCameraY(camY);

            cameraTransform = Matrix.CreateTranslation(0, -camY, 0) * transformScale;

            infoMenu.Resize();
            missionMenu.Resize();
        }
        
        public void FinishUnlock()
        {
            // This ends the pan state and raises the unlocked count shown by the info menu.
            unlockingNew = false;
            planetsEnabled++;
            infoMenu.SetEnabledPlanets(planetsEnabled);
        }

        public void OnMissionDone()
        {
            infoMenu.UpdateKillAndEnergy();
        }

        /// <summary>
        /// planetNumber indexes the array order: 0 is Earth, 1 Mars, 2 Memeland, 3 USA and 4
        /// Dungeon.
        /// </summary>
        public bool IsPlanetEnabled(int planetNumber)
        {
            return planets[planetNumber].IsEnabled();
        }

        /// <summary>
        /// These particles are drawn in screen space above both menus.
        /// </summary>
        public void AddOverParticle(Particle p)
        {
            overParticles.Add(p);
        }
    }
}
