using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Faller_4.Screens;
using Faller_4.Scenarios;
using Faller_4.Missions;
using Faller_4.BackgroundParticles;

namespace Faller_4
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public class Game1 : Game
	{
		// -----Stuff----- //
		public static Game1 game;
		public static int ScreenHeight;
		public static int HalfHeigth;
		public static float Time, deltaTime, RealTime;
		
		public static Color white = Color.White;
		/// <summary>
		/// Virtual width in game units. Everything is drawn and hit-tested at this width and scaled
		/// up to the device, e.g. a 1080 px wide screen gives a scale of 5.
		/// </summary>
		public static int ScreenWidth = 216;
		public static int HalfWidth = ScreenWidth / 2;
		/// <summary> The background color when no transitions are taking place. </summary>
		public Color BackColor { get { return backColor; } set { backColor = value; } }
		private static Color DefaultBackgroundColor = new Color(5,0,30);
		public bool ClearBufferOnDraw = true;
		GraphicsDeviceManager graphics;
		SpriteBatch batch;
		int bufferWidth, bufferHeight;
		float TransformScale;
		public Matrix transform;

		// -----Content----- //
		public SpriteFont PressStartFont;
		public Texture2D Square;
		public Texture2D wall;

        private Color backColor;
		private Screen currentScreen;
		private LevelScreen levelScreen;
		private SelectScreen selectScreen;
		private MainMenuScreen mainMenuScreen;
        public MainMenuScreen GetMainMenu(){ return mainMenuScreen; }

		/// <summary>
		/// The transition walls rest at ScreenWidth (fully off to the side) when no transition is
		/// running.
		/// </summary>
		private float transitionX = ScreenWidth;
        public float TimeScale{ get{ return timeScale; } set{ timeScale = value; } }
		private float transitionSpeed = 2.5f;
        private float timeScale = 1;
		private Screen transitionTo;
		private bool isTransition;
		private bool transitionInwards;

        public Game1(){
			graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";

			graphics.IsFullScreen = true;
			graphics.SupportedOrientations = DisplayOrientation.Portrait;
			graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
			graphics.PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
		}

		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
		}

		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent(){
			// The static instance is set here, not in the constructor, because Load methods such
			// as Level.Load read Game1.game.PressStartFont during this call.
			game = this;
			batch = new SpriteBatch(GraphicsDevice);
			backColor = DefaultBackgroundColor;
			PressStartFont = Content.Load<SpriteFont>("PressStart2p");

			try{
				MediaPlayer.IsRepeating = true;

				Database.Initialize();
				
				Square = Content.Load<Texture2D>("Generic/white");
				wall = Content.Load<Texture2D>("Generic/Wall");
				
				Stuff.Initialize(Content);
				Level.Load(Content);
				Faller_4.Obstacles.Obstacle.Load(Content);
				Faller_4.Particles.Particle.Load(Content);
				Faller_4.Players.Player.Load(Content);
				Faller_4.BackgroundParticles.BackgroundParticle.Load(Content);
				SettingsButton.Load(Content);
				SettingsMenu.Load(Content);
				Faller_4.Screens.SelectScreen.Load(Content);
				Faller_4.Screens.MainMenuScreen.Load(Content);
				Faller_4.Screens.LevelScreen.Load(Content);
                Scenario.Load(Content);
                YesNoSign.Load(Content);
				Faller_4.Cards.Card.Load(Content);
				
				Faller_4.Powerups.Energy.Load(Content);
			}catch(Exception e){
				bufferWidth = graphics.GraphicsDevice.Viewport.Width;
				bufferHeight = graphics.GraphicsDevice.Viewport.Height;
				graphics.ApplyChanges();
				TransformScale = (float)bufferWidth / (float)ScreenWidth;
				transform = Matrix.CreateScale(TransformScale);
				// Virtual height comes from the real height divided by the scale; the +0.9 nearly
				// rounds it up. For example, 1920 / 5 = 384.
				ScreenHeight = (int)(graphics.GraphicsDevice.Viewport.Height / TransformScale + 0.9f);
				HalfHeigth = ScreenHeight / 2;

				currentScreen = new LoadErrorScreen(e);
				return;
			}
			// The transform is not built here; Resize at the end of this method sets it, along
			// with the sizes of every subsystem.
			bufferWidth = graphics.GraphicsDevice.Viewport.Width;
			bufferHeight = graphics.GraphicsDevice.Viewport.Height;
			graphics.ApplyChanges();
			TransformScale = (float)bufferWidth / (float)ScreenWidth;
			ScreenHeight = (int)(graphics.GraphicsDevice.Viewport.Height / TransformScale + 0.9f);
			HalfHeigth = ScreenHeight / 2;
			
			// Background particles are sized before the screens are constructed, in case screen
			// constructors spawn them.
			Faller_4.BackgroundParticles.BackgroundParticle.Resize();
            
			levelScreen = new LevelScreen();
			selectScreen = new SelectScreen();
			mainMenuScreen = new MainMenuScreen();
			currentScreen = mainMenuScreen;
			currentScreen.OnOpen();
			
			// Resize needs levelScreen, selectScreen and mainMenuScreen to be non-null, so it has
			// to come after they are created.
			Resize();
		}

		/// <summary>
		/// UnloadContent will be called once per game and is the place to unload
		/// all content.
		/// </summary>
		protected override void UnloadContent(){
		}

		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update(GameTime gameTime)
		{
			// Both deltaTime and Time are in milliseconds and scaled by timeScale. RealTime
			// ignores timeScale, so it keeps advancing during slow motion.
			deltaTime = (float)gameTime.ElapsedGameTime.TotalMilliseconds * timeScale;
			Time += deltaTime;
			RealTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
			
			Input.Update();
			Stuff.UpdateMusicStuff();
			// A transition slides two walls in from the edges until they meet at HalfWidth, swaps
			// the screen at that midpoint, then slides them back out. At 2.5 units a frame each
			// half takes about 43 frames (108 / 2.5).
			if (isTransition){
				if (transitionInwards){
					transitionX -= transitionSpeed;
					if (transitionX < HalfWidth){
						transitionX = HalfWidth;
						transitionInwards = false;
						// The swap happens while the walls cover the whole view, so the screen
						// change is never visible.
						InstantChangeScreen(transitionTo);
					}
				}else{
					transitionX += transitionSpeed;
					if (transitionX > ScreenWidth){
						isTransition = false;
						transitionX = ScreenWidth;
					}
				}
			}
			// The current screen keeps updating under the walls in both halves of a transition.
			currentScreen.Update();

			base.Update(gameTime);
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw(GameTime gameTime){
			if (ClearBufferOnDraw) GraphicsDevice.Clear(backColor);
			
			currentScreen.Draw(batch);
			if (isTransition){
				// The walls are drawn last, in their own batch pass, so they cover whatever the
				// screen drew.
				batch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, transform);
				float y = 0;
				// This is a do-while, so at least one row of wall tiles is drawn even if
				// ScreenHeight is 0.
				do{
					batch.Draw(wall, new Vector2(transitionX, y), white);
					// The left wall mirrors the right one: as transitionX falls from 216 to 108,
					// its right edge moves from 0 to 108.
					batch.Draw(wall, new Vector2(ScreenWidth - transitionX - wall.Width, y), white);
					y += wall.Height;
				}while(y < ScreenHeight);
				batch.End();
			}
			
			base.Draw(gameTime);
		}
		private void Resize(){
			bufferWidth = graphics.GraphicsDevice.Viewport.Width;
			bufferHeight = graphics.GraphicsDevice.Viewport.Height;
			TransformScale = (float)bufferWidth / (float)ScreenWidth;
			ScreenHeight = (int)(graphics.GraphicsDevice.Viewport.Height / TransformScale + 0.9f);
			HalfHeigth = ScreenHeight / 2;
			transform = Matrix.CreateScale(TransformScale);

			Input.Resize(TransformScale);
			Spawner.Spawner.Resize();
			levelScreen.Resize();
			selectScreen.Resize();
			mainMenuScreen.Resize();
			SettingsMenu.Resize();
			YesNoSign.Resize();
			BackgroundParticle.Resize();
			Faller_4.Cards.Card.Resize();
		}
		public void ChangeToLevelScreen(Scenario scenario){
			StartTransition(levelScreen);
			levelScreen.Start(scenario);
		}
		public void ChangeToSelectScreen(){ StartTransition(selectScreen); }
		public void ChangeToMainMenuScreen(){ StartTransition(mainMenuScreen); }
		
		public Screen GetCurrentScreen(){ return currentScreen; }
		
		private void StartTransition(Screen screen){
			// Requests made while a transition is running are ignored, and the first target is
			// kept.
			if (!isTransition){
				transitionTo = screen;
				isTransition = true;
				transitionInwards = true;
			}
		}
		public void SetTransitionSpeed(float value){
			// Maps the setting to a speed of 1 to 5 units a frame for inputs 0 to 1. For example,
			// 0.5 gives 3.
			transitionSpeed = value * 4 + 1;
            InfoMenu.SetAnimationSpeed(value);
		}
		/// <summary>
		/// This method is used to transition between screens.
		/// </summary>
		/// <param name="screen">The screen to go to.</param>
		public void InstantChangeScreen(Screen screen){
			// The old screen is closed before the swap. The background colour and time scale are
			// reset so nothing a screen set carries over to the next one.
			currentScreen.OnClose();
			backColor = DefaultBackgroundColor;
			currentScreen = screen;
			// The camera offset is cleared so Input.IsPressed on the new screen does not use the
			// old screen's scroll.
			Input.SetCameraY(0);
			currentScreen.OnOpen();
			timeScale = 1;
		}
		/// <summary>
		/// The main menu is kept; only the level and select screens are rebuilt. Resize then sizes
		/// the new instances.
		/// </summary>
		public void RecreateScreens(){
			levelScreen = new LevelScreen();
			selectScreen = new SelectScreen();
			Resize();
		}
		
	}
}
