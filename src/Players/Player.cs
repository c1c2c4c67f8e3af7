/*
 * Base for every player type: it keeps the position, collision circle, die and shrink thresholds,
 * level links and energy that subclasses update. Load must run before any subclass is built,
 * because their constructors read static fields set by each Load1. SetLevel has to be called
 * before AddEnergy, since AddEnergy reports to the screen.
 */
using Microsoft.Xna.Framework;
using Faller_4.Cards;
using Faller_4.Screens;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Faller_4.Players {
	public abstract class Player {
		protected static float movementSpeed = 2.5f, defaultDownSpeed = 1.75f;
		protected static int MaxEnergy = 10000, EnergyLossOnWall = -15;
		/// <summary>
		/// Distance above diePoint over which subclasses shrink from full scale to zero.
		/// </summary>
		protected static float shrinkStartHeight = 300f;

		protected Vector2 position;
		protected Circle bounds;
		protected float diePoint, shrinkPoint;
		protected Level level;
		protected LevelScreen screen;
		protected bool isAnimating;
		protected int energy;

		public abstract void SetDiePoint(int point);
		public abstract void Draw(SpriteBatch batch);
		public abstract void DrawAnimation(SpriteBatch batch);
		public abstract void Update();
		public abstract void UpdateAnimation();
		public abstract void UpdateShrinking();
		public abstract Card GetCard();

		public static void Load(ContentManager Content) {
			Asteroid.Load1(Content);
			Sanic.Load1(Content);
			Trump.Load1(Content);
			DungeonFireball.Load1(Content);
			MarsShip.Load1(Content);
		}

		public bool Collides(Rectangle rect) {
			return bounds.Collides(rect);
		}

		public bool Collides(Circle circle) {
			return bounds.Collides(circle);
		}
		
		public bool HasCollided() {
			// Players move toward larger Y, so passing diePoint means impact.
			return position.Y > diePoint;
		}

		public bool HasReachedShrinkPoint() {
			return position.Y > shrinkPoint;
		}

		public bool IsPlaying {
			get {
				return isAnimating && !HasCollided();
			}
		}

		public virtual void UpdatePreAnimation() { }

		public virtual Vector2 GetExplosionPos() {
			return position;
		}

		public virtual Vector2 GetCenterPos() {
			return position;
		}

		public virtual float GetCamX() {
			// Keeps the player horizontally centred on the screen.
			return position.X - Game1.HalfWidth;
		}

		public virtual float GetCamY() {
			return position.Y;
		}

		public Circle GetBounds() {
			return bounds;
		}

		public virtual void SetLevel(Level level, LevelScreen screen) {
			this.level = level;
			this.screen = screen;
		}

		public virtual void OnQuit() { }

		public virtual void OnOpen() { }

		public virtual void StartAnimation() {
			isAnimating = true;
		}

		/// <summary>
		/// Clamps the total to 0..10000 and pushes the fraction to the power bar; for example, 9500
		/// plus a 1000 pickup stops at 10000, which is a full bar.
		/// </summary>
		public virtual void AddEnergy(int amount) {
			energy += amount;
			if (energy > MaxEnergy) {
				energy = MaxEnergy;
			} else if (energy < 0) {
				energy = 0;
			}
			screen.SetPowerBar((float) energy / MaxEnergy);
		}

		public float EnergyAmount => (float) energy / MaxEnergy;
	}
}
