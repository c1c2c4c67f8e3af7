/*
 * Runs the Mars ship player: it falls at a fixed speed, accelerates sideways toward the touch
 * direction, and rocks back and forth through RotAnimate both in play and in the intro. Wall
 * contact heats it through redity, drains energy and finally kills it. The intro ends once the
 * ship has fallen past xtraY.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.Particles;
using Faller_4.Cards;
using Faller_4.Screens;

namespace Faller_4.Players {
	internal class MarsShip : Player {
		private static float xtraY = 10f, maxSpeed = 3.25f, minSpeed = -maxSpeed, speedX = 0.2f;
		private static Vector2 halfSize;
		private static Texture2D texture;
		private static float x, camX, maxX;

		private float scale = 1f;

		private Color overColor;
		private float rotation, rotGoto;
		private PlayerFire fire;
		private byte redity;
		private bool rotUp;
		private float dirX;

		public static void Load1(ContentManager Content) {
			texture = Content.Load<Texture2D>("Players/mars_player");
			// Half the unscaled texture size; it serves as the draw origin, the bounds radius and
			// the margin for the wall clamp.
			halfSize = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);
			
			x = Level.HalfWidth;
			xtraY += halfSize.Y;
			camX = Level.HalfWidth - halfSize.X;
			maxX = Level.Width - halfSize.X;
		}

		public MarsShip() {
			// Starts 65 above xtraY and drops into place during the intro.
			position = new Vector2(x, xtraY - 65f);
			overColor = Color.White;
			bounds = new Circle(position, halfSize.X);
			rotation = 0f;
			fire = new PlayerFire(this);
			rotUp = Stuff.RandomBool();
			rotGoto = 0f;
		}

		public override void SetLevel(Level level, LevelScreen screen) {
			base.SetLevel(level, screen);
		}

		public override void StartAnimation() {
			isAnimating = true;
		}

		public override void Update() {
			//move vertically
			position.Y += defaultDownSpeed;
			fire.Update();

			//control horizontal movement
			if (Input.IsTouched) {
				// Speed changes by 0.2 per frame up to 3.25 either way, so reaching full speed
				// from rest takes 17 frames.
				dirX += speedX;
				if (dirX > maxSpeed) dirX = maxSpeed;
			} else {
				dirX -= speedX;
				if (dirX < minSpeed) dirX = minSpeed;
			}

			bool reduceSp = false;
			position.X += dirX;
			if (position.X < halfSize.X) {
				position.X = halfSize.X;
				reduceSp = true;
			} else if (position.X > maxX) {
				position.X = maxX;
				reduceSp = true;
			}
			// Same heat rule as the other players: 41 pinned frames start the energy drain and 116
			// pinned frames kill the ship.
			if (reduceSp) {
				redity += 2;
				if (redity > 80) {
					AddEnergy(EnergyLossOnWall);
					if (redity > 230) {
						level.KillPlayer();
					}
				}
				overColor.G = (byte) (255 - redity);
				overColor.B = overColor.G;
			} else if (redity != 0) {
				redity--;
				overColor.G = (byte) (255 - redity);
				overColor.B = overColor.G;
			}

			//update pos of bounds
			bounds.X = position.X;
			bounds.Y = position.Y;

			RotAnimate();
		}

		public override void UpdateAnimation() {
			RotAnimate();
			position.Y += defaultDownSpeed;
			//this is here to just get to win the level
			if (position.Y > xtraY) {
				level.EndPlayerAnimation();
			}
			fire.Update();
		}

		/// <summary>
		/// Swings rotation by 0.05 per frame toward rotGoto and, once past it, picks a new target
		/// on the other side of zero, about 0.3 plus a random part, which produces the rocking. The
		/// first target is 0, so a swing that starts upward turns around on its first step.
		/// </summary>
		private void RotAnimate() {
			if (rotUp) {
				rotation += 0.05f;
				if (rotation > rotGoto) {
					rotUp = false;
					rotGoto = Stuff.Random(-0.15f) - 0.3f;
				}
			} else {
				rotation -= 0.05f;
				if (rotation < rotGoto) {
					rotUp = true;
					rotGoto = Stuff.Random(0.15f) + 0.3f;
				}
			}
		}

		public override void UpdateShrinking() {
			// Scale falls from 1 at shrinkPoint to 0 at diePoint, and the exhaust fire is scaled
			// with it.
			scale = (diePoint - position.Y) / shrinkStartHeight;
			fire.SetScale(scale);
		}

		public override void SetDiePoint(int point) {
			diePoint = point - halfSize.Y;
			shrinkPoint = diePoint - shrinkStartHeight;
		}

		public override float GetCamY() {
			return position.Y - xtraY;
		}

		public override void Draw(SpriteBatch batch) {
			Vector2 realPos = position;
			if (redity > 50) {
				float change = (redity - 50) / (Stuff.Random(50f) + 120f);
				realPos.X += change * (Stuff.RandomInt(2) * 2 - 1);
				realPos.Y += change * (Stuff.RandomInt(2) * 2 - 1);
			}
			batch.Draw(texture, realPos, null, overColor, rotation, halfSize, scale, SpriteEffects.None, 0f);
			fire.Draw(batch);
		}

		public override void DrawAnimation(SpriteBatch batch) {
			Draw(batch);
		}

		public override Vector2 GetExplosionPos() {
			return new Vector2(position.X, position.Y + halfSize.Y);
		}

		public override Card GetCard() {
			return new SpeedCard();
		}
	}
}
