/*
 * Runs the asteroid player: it falls at a fixed speed, slides right while the screen is touched
 * and left otherwise, and reddens, shakes, drains energy and dies while held against a side wall.
 * Load1 sets the static layout that the constructor reads, so it must run first. The intro
 * animation ends by splitting the marcianito into two flying halves.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.Particles;
using Faller_4.Cards;
using Faller_4.Screens;

namespace Faller_4.Players {
	internal class Asteroid : Player {
		private static float xtraY = 10f;
		private static Vector2 origin, halfSize;
		private static Vector2 marciPos, marciHalf, exclPos;
		private static Color exclColor = Color.Firebrick;
		public static Texture2D texture, exclamation;
		private static Rectangle marciRect1, marciRect2;
		private static float x, camX, maxX, drawScale;

		private float scale = 1f;

		private Color overColor;
		private float rotation;
		private PlayerFire fire;
		private byte redity;
		private RotatingMarcianito marci;

		public static void Load1(ContentManager Content) {
			texture = Content.Load<Texture2D>("Players/Asteroid");
			exclamation = Content.Load<Texture2D>("Generic/exclamation");
			origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
			halfSize = new Vector2(25f, 25f);
			// Draws the sprite 50 pixels wide, which matches the 25-pixel half size used for the
			// bounds.
			drawScale = 50.0f / texture.Width;
			
			x = Level.HalfWidth;
			// With the initial 10 this gives 35, the distance that GetCamY keeps the centre below
			// the camera top.
			xtraY += halfSize.Y;
			camX = Level.HalfWidth - halfSize.X;
			maxX = Level.Width - halfSize.X;

			Texture2D marciTex = DancingMarcianito.getMarci()[0];
			marciHalf = new Vector2(marciTex.Width * 0.5f, marciTex.Height * 0.5f);
			marciPos = new Vector2(Level.HalfWidth, Game1.HalfWidth - 10);
			exclPos = new Vector2(marciPos.X + 44f - exclamation.Width * 0.5f, marciPos.Y - 40f - exclamation.Height * 0.5f);
			
			marciRect1 = new Rectangle(0, 0, marciTex.Width, marciTex.Height / 2);
			marciRect2 = new Rectangle(0, marciRect1.Height, marciRect1.Width, marciRect1.Height);
		}

		public Asteroid() {
			// Starts 65 above xtraY: with xtraY at 35 that is -30, so at 1.75 per frame it passes
			// xtraY after 38 frames.
			position = new Vector2(x, xtraY - 65f);
			overColor = Color.White;
			bounds = new Circle(position, halfSize.X);
			rotation = Stuff.RandomRot();
			fire = new PlayerFire(this);
			marci = new RotatingMarcianito(marciPos, Stuff.RandomRot(), Stuff.Random(0.1f) + 0.45f, Stuff.Random(0.02f) - 0.01f);
		}

		public override void SetLevel(Level level, LevelScreen screen) {
			base.SetLevel(level, screen);
			level.AddParticle(marci);
		}

		public override void StartAnimation() {
			isAnimating = true;
			marci.AddRotChange(Stuff.Random(0.3f) - 0.15f);
		}

		public override void Update() {
			//move vertically
			position.Y += defaultDownSpeed;
			fire.Update();

			//control horizontal movement
			bool reduceSp = false;
			if (Input.IsTouched) {
				position.X += movementSpeed;
				if (position.X > maxX) {
					position.X = maxX;
					reduceSp = true;
				}
			} else {
				position.X -= movementSpeed;
				if (position.X < halfSize.X) {
					position.X = halfSize.X;
					reduceSp = true;
				}
			}
			// Each pinned frame adds 2 to redity: from 0 it passes 80 after 41 frames and then
			// drains energy every frame, and it passes 230 after 116 frames, which kills the
			// player. Off the wall it cools by 1 per frame.
			if (reduceSp) {
				redity += 2;
				if (redity > 80) {
					AddEnergy(EnergyLossOnWall);
					if (redity > 230) {
						level.KillPlayer();
					}
				}
				// Lowering green and blue by the same amount leaves red, and the tint deepens as
				// redity grows.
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

			rotation += 0.15f;
		}

		public override void UpdateAnimation() {
			rotation += 0.15f;

			position.Y += defaultDownSpeed;
			//this is here to just get to win the level
			if (position.Y > xtraY) {
				marci.GetRekkt();
				level.EndPlayerAnimation();
				// The halves keep the marcianito's current angle and scale but spin half as fast.
				float cRotChange = marci.GetRotChange() * 0.5f;
				float cRotation = marci.GetRotation();
				float cScale = marci.GetScale();
				Texture2D cTexture = marci.GetCurrent();

				Rectangle topRect = marciRect1;
				Rectangle bottomRect = marciRect2;

				// The current frame can be smaller than the first frame the rectangles came from,
				// so the widths are clipped to it and the bottom height is cut to what lies below
				// the split; a 40-tall frame split at 25 keeps 15.
				if (topRect.Width > cTexture.Width) topRect.Width = cTexture.Width;
				bottomRect.Width = topRect.Width;

				int diff = cTexture.Height - bottomRect.Y;
				if (bottomRect.Height > diff) bottomRect.Height = diff;
				level.AddParticle(new StraigthMovingParticle(cTexture, marciPos, new Vector2(-2.5f, 3f), marciHalf, cRotation, cScale, cRotChange, topRect));
				level.AddParticle(new StraigthMovingParticle(cTexture, marciPos, new Vector2(2.5f, 3f), marciHalf, cRotation, cScale, cRotChange, bottomRect));
			}
			fire.Update();
		}

		public override void UpdateShrinking() {
			// Scale is 1 at shrinkPoint, 300 above diePoint, and 0 at diePoint; 150 short of
			// diePoint the sprite and fire are half size.
			scale = (diePoint - position.Y) / shrinkStartHeight;
			fire.SetScale(scale);
		}

		public override void SetDiePoint(int point) {
			// The player dies when its bottom edge, not its centre, reaches the given point.
			diePoint = point - halfSize.Y;
			shrinkPoint = diePoint - shrinkStartHeight;
		}

		public override float GetCamY() {
			return position.Y - xtraY;
		}

		public override void Draw(SpriteBatch batch) {
			Vector2 realPos = position;
			// Jitters the drawn position by (redity - 50) divided by 120 plus a random term, with
			// RandomInt(2) * 2 - 1 turning 0 or 1 into -1 or +1 for each axis.
			if (redity > 50) {
				float change = (redity - 50) / (Stuff.Random(50f) + 120f);
				realPos.X += change * (Stuff.RandomInt(2) * 2 - 1);
				realPos.Y += change * (Stuff.RandomInt(2) * 2 - 1);
			}
			batch.Draw(texture, realPos, null, overColor, rotation, origin, scale * drawScale, SpriteEffects.None, 0f);
			fire.Draw(batch);
		}

		public override void DrawAnimation(SpriteBatch batch) {
			Draw(batch);
			marci.Draw(batch);
			if (isAnimating) batch.Draw(exclamation, exclPos, exclColor);
		}

		public override Vector2 GetExplosionPos() {
			return new Vector2(position.X, position.Y + halfSize.Y);
		}

		public override Card GetCard() {
			return new DefaultCard();
		}
	}
}
