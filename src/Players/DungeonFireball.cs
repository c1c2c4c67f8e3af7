/*
 * Runs the fireball player: a three-frame animated sprite that accelerates sideways toward the
 * touch direction, tilts and flips with its speed, and leaves fire particles behind. Wall contact
 * uses the same redity heat, energy drain and kill rule as the other players. UpdatePreAnimation
 * advances the frame and spawns particles; it is called from Update and from UpdateAnimation,
 * which ends the intro on its first call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.Particles;
using Faller_4.Cards;

namespace Faller_4.Players {
	internal class DungeonFireball : Player {
		private static readonly float speedX = 0.225f, maxSpeed = 3.25f, minSpeed = -maxSpeed;
		private static readonly float timePerFrame = 100f;

		private static Texture2D texture;
		private static float initialScale, minX, maxX, xtraY;
		private static Vector2 initialSize, initialHalfSize, origin;
		private static int textureHeight;

		private Rectangle source;
		private Color overColor;
		private float dirX, nextFrame, nextParticle, scale;
		private byte redity;
		private Vector2 size;
		private Vector2 halfSize;
		private float particleDelay = 200f;

		public static void Load1(ContentManager Content) {
			texture = Content.Load<Texture2D>("Players/DungeonFireball");
			initialScale = 50.0f / texture.Width;
			// The texture holds three frames stacked vertically, and the frame loop wraps only
			// when source.Y equals the texture height exactly, so that height has to be a multiple
			// of three.
			textureHeight = texture.Height / 3;
			origin = new Vector2(texture.Width * 0.5f, textureHeight * 0.5f);

			initialSize = new Vector2(texture.Width * initialScale, textureHeight * initialScale);
			initialHalfSize = initialSize * 0.5f;
			minX = initialHalfSize.X;
			maxX = Level.Width - minX;
			// The start position and GetCamY both use xtraY, so the camera top begins at 0 and the
			// centre stays xtraY below it.
			xtraY = initialHalfSize.Y + 12.5f;
		}

		public DungeonFireball() {
			size = initialSize;
			halfSize = initialHalfSize;
			scale = initialScale;
			overColor = Color.White;
			dirX = 0;
			source = new Rectangle(0, 0, texture.Width, textureHeight);
			position = new Vector2(Level.HalfWidth, xtraY);
			bounds = new Circle(position, initialHalfSize.X);
			nextFrame = Game1.Time + timePerFrame;
			nextParticle = Game1.Time + particleDelay;
		}
		
		public override void Update() {
			position.Y += defaultDownSpeed;
			// nextFrame advances by a fixed step rather than from the current time, so late frames
			// catch up one per call.
			if (Game1.Time > nextFrame) {
				nextFrame += timePerFrame;
				source.Y += textureHeight;
				if (source.Y == texture.Height) source.Y = 0;
			}

			//control horizontal movement
			if (Input.IsTouched) {
				// Speed changes by 0.225 per frame and is capped at 3.25 either way, so going from
				// full speed one way to full speed the other way takes 29 frames.
				dirX += speedX;
				if (dirX > maxSpeed) dirX = maxSpeed;
			} else {
				dirX -= speedX;
				if (dirX < minSpeed) dirX = minSpeed;
			}

			bool reduceSp = false;
			position.X += dirX;
			if (position.X < minX) {
				position.X = minX;
				reduceSp = true;
			} else if (position.X > maxX) {
				position.X = maxX;
				reduceSp = true;
			}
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

			UpdatePreAnimation();
		}

		public override void UpdateAnimation() {
			UpdatePreAnimation();
			// This only changes the spacing after the particle that is already scheduled, because
			// nextParticle was set with the old 200 ms delay.
			particleDelay = 30f;
			level.EndPlayerAnimation();
		}

		public override void UpdateShrinking() {
			// Scale goes from initialScale at shrinkPoint to 0 at diePoint, and size follows it,
			// which narrows the particle spawn area; the bounds keep their initial radius.
			scale = (diePoint - position.Y) / shrinkStartHeight * initialScale;
			size = initialSize * (scale / initialScale);
			halfSize = size * 0.5f;
		}

		public override void UpdatePreAnimation() {
			if (Game1.Time > nextFrame) {
				nextFrame += timePerFrame;
				source.Y += textureHeight;
				if (source.Y == texture.Height) source.Y = 0;
			}

			if (Game1.Time > nextParticle) {
				nextParticle += particleDelay;
				// Spawns at a random x across the current width, shifted down by a random part of
				// halfSize.Y.
				level.AddParticle(new FireParticle(level,
					new Vector2(position.X + Stuff.Random(size.X) - halfSize.X, position.Y + Stuff.Random(halfSize.Y))));
			}
		}

		public override void Draw(SpriteBatch batch) {
			Vector2 realPos = position;
			if (redity > 50) {
				float change = (redity - 50) / (Stuff.Random(50f) + 120f);
				realPos.X += change * (Stuff.RandomInt(2) * 2 - 1);
				realPos.Y += change * (Stuff.RandomInt(2) * 2 - 1);
			}
			// Tilt is dirX * 0.075, about 0.24 radians at full speed, and the sprite is mirrored
			// while moving right.
			batch.Draw(texture, realPos, source, overColor, dirX * 0.075f, origin, scale, dirX > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
		}

		public override void DrawAnimation(SpriteBatch batch) {
			Draw(batch);
		}

		public override float GetCamY() {
			return position.Y - xtraY;
		}

		public override void SetDiePoint(int point) {
			diePoint = point - initialHalfSize.Y;
			shrinkPoint = diePoint - shrinkStartHeight;
		}

		public override Vector2 GetExplosionPos() {
			return new Vector2(position.X, position.Y + initialHalfSize.Y);
		}

		public override Card GetCard() {
			return new SpeedCard();
		}
	}
}
