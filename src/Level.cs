/*
 * Runs one descent of a scenario down a walled shaft toward a planet, with obstacles, energy
 * pickups, particles and a card shown before the start. Update has three phases. Before start, it
 * handles the card, the tap to start and the start animation. While falling, it handles the
 * player, energy, shrinking, camera follow and collisions. After a collision, the camera eases to
 * a target, and a tap after a delay ends the level. An obstacle crash scrolls back up and loses. A
 * player collision wins, unless the player was shrinking, which loses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.Obstacles;
using Faller_4.Powerups;
using Faller_4.Particles;
using Faller_4.Spawner;
using Faller_4.Screens;
using Faller_4.Players;
using Faller_4.Scenarios;
using Faller_4.Cards;
using Faller_4.Missions;
using Microsoft.Xna.Framework.Media;


namespace Faller_4{
	public class Level{
		/// <summary>
		/// CameraCenter is the x offset that centers the 250-wide level on the 216-wide screen: 108
		/// - 125 = -17.
		/// </summary>
		public static int Width = 250, HalfWidth = Width/2, CameraCenter = Game1.HalfWidth - HalfWidth;
		private static SpriteFont font;
		/// <summary>
		/// lowCamY trails camY by this many units and is handed to the obstacle and energy updates
		/// each frame.
		/// </summary>
		private static int lowYAmount = 200;
		private static Color white = Color.White;

		
		private float wallLeftX;
		private static float wallRightX;
		private float wallMinY;
		
		private ObstacleArray obstacles;
		private ParticleArray particles;
		private ParticleArray overParticles;
		private TapAnywhereToStart tapAnywhere;
		private EnergyArray energyArray;
		private Matrix scaleTransform;
		private Matrix transform;
		
		private Color lightColor, darkColor;
		
		private int height;
		private int playerDie;
		
		private float maxY;
		private float currentY;
		private float dieTime;
		private float wallY;
		private float nextWallAdjust;
		private float camX;
		private float camY;
		private float lowCamY;
		
		bool dead, hasCollided;
		bool hasStarted, isAnimating;
		private bool GotoCenterX = true, ScrollToGotoY; // This is for collisions, useful for spikes and tapcollide
		bool isShrinking;
		float gotoY; // This is for collisions
		
		private Texture2D auraTexture;
		private Texture2D wallTexture, wallRigthTexture;
		private Texture2D planetTexture;
		private Color auraColor;
		private Vector2 auraPos;
		private Vector2 planetPos;
		
		private Player player;
		private Spawner.Spawner spawner;
		private LevelScreen screen;
		private Scenario scenario;
		
		private static string endText = "Tap to continue";
		private static Vector2 endTextOrigin; // Is set on load
		private Card card;
		private Song music;
		
		
		public static void Load(Microsoft.Xna.Framework.Content.ContentManager Content){
			font = Game1.game.PressStartFont;
			wallRightX = Width;
			endTextOrigin = new Vector2(font.MeasureString(endText).X * 0.5f, 0f);
		}
		public Vector2 GetPlanetPos(){ return planetPos; }
		
		public Level(Scenario scenario, LevelScreen screen){
			this.scenario = scenario;
			this.screen = screen;
			
			this.wallTexture = scenario.Wall;
			this.wallRigthTexture = scenario.WallRigth;
			wallLeftX = -wallTexture.Width;
			wallMinY = -wallTexture.Height;
			
			this.auraTexture = scenario.Aura;
			this.planetTexture = scenario.Planet;
			this.height = scenario.Height;
			
			this.lightColor = scenario.LightColor;
			this.darkColor = scenario.DarkColor;
			screen.SetColors(lightColor, darkColor);
			screen.SetMinPowerBar(scenario.MinEnergy);
			this.tapAnywhere = new TapAnywhereToStart(scenario.TapHeight, lightColor);
			
			this.obstacles = new ObstacleArray(this);
			this.energyArray = new EnergyArray(screen);
			this.particles = new ParticleArray();
			this.overParticles = new ParticleArray();
			overParticles.Add(tapAnywhere);
			scenario.SetLevel(this);
			
			this.spawner = scenario.Spawner;
			spawner.Initialize(obstacles, energyArray, height - Game1.ScreenHeight);
			this.player = scenario.Player;
			player.SetLevel(this, screen);
			card = player.GetCard();
			
			// The world y where the player dies is the planet's top (height minus planet height)
			// plus the scenario's collision offset.
			this.playerDie = height - planetTexture.Height + scenario.CollisionPoint;
			player.SetDiePoint(playerDie);
			
			this.music = scenario.Music;
			
			//The Aura
			this.auraPos = new Vector2(HalfWidth - auraTexture.Width / 2, height - auraTexture.Height - 75);
			this.auraColor = scenario.AuraColor;
			
			//The Planet
			this.planetPos = new Vector2(HalfWidth - planetTexture.Width / 2, height - planetTexture.Height);
			
			currentY = 0;
			wallY = Stuff.Random(wallMinY);
			nextWallAdjust = wallY + wallTexture.Height;
			
			// Resize sets maxY and scaleTransform, which the transform below needs. It also
			// overwrites camY, which is why camY is reset to 0 afterwards.
			Resize();
			camX = -player.GetCamX();
			
			transform = Matrix.CreateTranslation(camX, -currentY, 0f) * scaleTransform;
			camY = 0;
			lowCamY = -100;
			screen.SetLevelTime(0);
		}
		public void Update(){
			scenario.Update();
			obstacles.UpdateObstacles(lowCamY);
			energyArray.UpdateEnergy(lowCamY);
			
			if (hasCollided){
				// Game1.Time accumulates scaled milliseconds, so dieTime, set 3500 ahead, is about
				// 3.5 seconds at time scale 1.
				if (!dead && Game1.Time > dieTime && Faller_4.Input.JustTouched) SetDead();
				
				if (GotoCenterX){
					if (camX != CameraCenter){
						if (camX < CameraCenter){
							// Moves 2.25 units per frame and clamps on overshoot. For example, a
							// camX of -30 reaches -17 after six frames, since -16.5 clamps to -17.
							camX += 2.25f;
							if (camX > CameraCenter){
								camX = CameraCenter;
							}
						}else if (camX > CameraCenter){
							camX -= 2.25f;
							if (camX < CameraCenter){
								camX = CameraCenter;
							}
						}
					}
				}
				// The scroll stops at gotoY. The flag stays set, because SetDead reads it to tell an
				// obstacle loss from a win.
				if (ScrollToGotoY){
					if (camY < gotoY){
						camY += 3;
						if (camY > gotoY){
							camY = gotoY;
						}
					}else if (camY > gotoY){
						camY -= 3;
						if (camY < gotoY){
							camY = gotoY;
						}
					}
				}
				transform = Matrix.CreateTranslation(camX, -camY, 0f) * scaleTransform;
			}else if (hasStarted){
					
				// Once the view passes the bottom of the first wall tile, the strip start drops
				// one tile, so drawing does not begin far above the screen.
				if (currentY > nextWallAdjust){
					wallY += wallTexture.Height;
					nextWallAdjust = wallY + wallTexture.Height;
				}
				
				player.Update();
				
				if (isShrinking){
					player.UpdateShrinking();
				}else{
					// Shrinking begins when energy is short and the player reaches its shrink
					// point. From then on, UpdateShrinking runs every frame.
					if (!screen.HasEnoughEnergy() && player.HasReachedShrinkPoint()) isShrinking = true;
				}
				
				energyArray.CheckCollision(player);
				currentY = player.GetCamY();
				camY = currentY;
				// At the bottom, the camera stops at maxY and nextWallAdjust is pushed out to the
				// level height. lowCamY keeps its last value.
				if (camY > maxY){
					camY = maxY;
					nextWallAdjust = height;
				}else if (!hasCollided) lowCamY = camY - lowYAmount;
				
				// Obstacle hits are checked first. A player collision while shrinking is a loss
				// that centers the camera; otherwise it is a win.
				if (obstacles.CheckCollision(player)){
					KillPlayer();
				}else if (player.HasCollided()){
					if (isShrinking){
						overParticles.Add(new SmokeParticle(player.GetExplosionPos(), 0.4f, 0f));
						hasCollided = true;
						ScrollToGotoY = false;
						GotoCenterX = true;
						screen.DisablePause();
						dieTime = Game1.Time + 3500;
						scenario.OnCollideLose();
						// GotoCenterX was just set true, so the text sits at the level's center x,
						// 65 units above the bottom, in the dark color.
						overParticles.Add(new CenteredBlinkingText(endText, new Vector2(GotoCenterX ? Level.HalfWidth : player.GetCamX() + Game1.HalfWidth, GotoCenterX ? height - 65 : gotoY + Game1.ScreenHeight - 65f), endTextOrigin,
							GotoCenterX ? darkColor : lightColor, 0.55f, 300f, dieTime));
					}else WinPlayer();
				}
				// The level time is a progress fraction; for example, a camY of 500 with a maxY of
				// 1000 gives 0.5.
				screen.SetLevelTime(camY / maxY);
				camX = -player.GetCamX();
				transform = Matrix.CreateTranslation(camX, -camY, 0f) * scaleTransform;
				spawner.Update(camY);
			}else{
				if (isAnimating){
					player.UpdateAnimation();
				}else{
					if (card.IsOpen){
						card.Update();
					}else{
						// A tap opens the card when WasOpened returns true and otherwise starts
						// the animation. While the card is open, only the card updates.
						if (!screen.IsPaused() && Faller_4.Input.JustTouched)
							if (card.WasOpened())
								card.Open();
							else
								isAnimating = true;
					}
					// Runs on the frame the animation begins, so the play count and music start
					// once per level.
					if (isAnimating){
						player.StartAnimation();
						card.MoveAway();
						tapAnywhere.GetRekkt();
						scenario.OnStart();
						Stuff.TimesPlayed++;
						Stuff.PlaySong(music);
					} else
						player.UpdatePreAnimation();
				}
			}
			particles.UpdateParticles();
			overParticles.UpdateParticles();
		}
		public void Draw(SpriteBatch batch){
			scenario.DrawBackground(batch);
			
			batch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, null, null, null, transform);
			
			//The Aura
			batch.Draw(auraTexture, auraPos, auraColor);

			//The Planet
			batch.Draw(planetTexture, planetPos, white);

			obstacles.DrawObstacles(batch);
			energyArray.DrawEnergy(batch);

			if (!hasCollided){
				// hasStarted is set by EndPlayerAnimation, so DrawAnimation covers the pre-start
				// and animation phases.
				if (isAnimating && hasStarted)
					player.Draw(batch);
				else
					player.DrawAnimation(batch);
			}
			particles.DrawParticles(batch);
			
			// A do-while loop draws tile rows from wallY down to the bottom of the view (camY plus
			// screen height), so at least one row is always drawn.
			float y = wallY;
			float curr = camY + Game1.ScreenHeight;
			do{
				batch.Draw(wallTexture, new Vector2(wallLeftX, y), white);
				batch.Draw(wallRigthTexture, new Vector2(wallRightX, y), white);
				y += wallTexture.Height;
			}while(y < curr);
			
			overParticles.DrawParticles(batch);
			batch.End();
			
			// The card is drawn after End, outside the world transform.
			if (!hasStarted) card.Draw(batch);
		}
		public void Resize(){
			// maxY is the lowest camera top that keeps the screen inside the level; for example, a
			// height of 3000 with a screen height of 384 gives 2616.
			maxY = height - Game1.ScreenHeight;
			scaleTransform = Game1.game.transform;
			float y = currentY;
			if (y > maxY){
				y = maxY;
			}
			transform = Matrix.CreateTranslation(0f, -y, 0f) * scaleTransform;
			camY = -height + planetTexture.Height / 2;
		}
		/// <summary>
		/// ScrollToGotoY remains true after an obstacle crash, so it decides here between loss and
		/// win.
		/// </summary>
		public void SetDead(){
			isAnimating = true;
			hasCollided = true;
			dead = true;
			hasStarted = true;
			if (ScrollToGotoY) screen.OnLoseLevel();
			else screen.OnWinLevel();
		}
		public void OnClose(){
			scenario.OnQuit();
			player.OnQuit();
		}
		public void OnOpen(){
			player.OnOpen();
			scenario.OnOpen();
		}
		public void OnPause(){
			if (hasStarted || isAnimating) Stuff.PauseSong();
			scenario.OnPause();
		}
		public void OnUnpause(){
			if (hasStarted || isAnimating) Stuff.ResumeSong();
			scenario.OnUnpause();
		}
		public void KillPlayer(){
			hasCollided = true;
			ScrollToGotoY = true;
			GotoCenterX = false;
			// The camera target sits 225 units above the crash, and the wall strip moves up whole
			// tiles until it starts at or above that target.
			gotoY = player.GetCamY() - 225;
			while(wallY > gotoY) wallY -= wallTexture.Height;
			screen.DisablePause();
			screen.KillPowerBar();
			dieTime = Game1.Time + 3500;
			particles.Add(new ExplosionOne(player.GetExplosionPos(), 0f, 2f));
			scenario.OnCollideLose();
			lowCamY = gotoY - lowYAmount;
			overParticles.Add(new CenteredBlinkingText(endText, new Vector2(GotoCenterX ? Level.HalfWidth : player.GetCamX() + Game1.HalfWidth, GotoCenterX ? height - 65 : gotoY + Game1.ScreenHeight - 65f), endTextOrigin,
							GotoCenterX ? darkColor : lightColor, 0.55f, 300f, dieTime));
		}
		public void WinPlayer(){
			hasCollided = true;
			screen.DisablePause();
			dieTime = Game1.Time + 3500;
			Stuff.PlanetsDestroyed++;
			ScrollToGotoY = false;
			GotoCenterX = true;
			scenario.OnCollideWin();
			particles.Add(new ExplosionOne(player.GetExplosionPos(), 0f, 2f));
			// The kill count is 30000 plus Stuff.RandomInt(15000). The energy reward is
			// player.EnergyAmount times (17 plus RandomInt(8)), truncated to an int.
			int killed = Stuff.RandomInt(15000) + 30000;
			Mission.OnWin(killed);
			Stuff.HumansKilled += killed;
			Stuff.Energy += (int)(player.EnergyAmount * (Stuff.RandomInt(8) + 17));
			overParticles.Add(new HumansKilledCounterParticle(new Vector2(Level.HalfWidth - 2, player.GetCenterPos().Y), killed));
			// The next Draw shows the destroyed planet in place of the intact one.
			planetTexture = scenario.PlanetDestroyed;
			overParticles.Add(new CenteredBlinkingText(endText, new Vector2(GotoCenterX ? Level.HalfWidth : player.GetCamX() + Game1.HalfWidth, GotoCenterX ? height - 65 : gotoY + Game1.ScreenHeight - 65f), endTextOrigin,
							GotoCenterX ? darkColor : lightColor, 0.55f, 300f, dieTime));
		}
		public void AddParticle(Particle p){
			particles.Add(p);
		}
		public void AddFrontParticle(Particle p){
			overParticles.Add(p);
		}
		public void EndPlayerAnimation(){ hasStarted = true; }

		public float GetCamX(){ return camX; }
		public float GetCamY(){ return camY; }
		public float GetLowerCamY(){ return lowCamY; }
		public bool HasCollidedObstacle(){ return ScrollToGotoY; }
		public bool HasGameStarted(){ return hasStarted; }
		public Player GetPlayer(){ return player; }
		
		/// <summary>
		/// Shifts the wall strip and its next advance point together, so the trigger stays one tile
		/// below the strip start.
		/// </summary>
		public void MoveWallAdjust(float val){
			wallY += val;
			nextWallAdjust += val;
		}
	}
}
