/*
 * Implements an energy pickup that sways in place until the player touches it. It then credits
 * 1000 energy, notifies missions, bursts UI particles, plays a sound, and arcs away while fading
 * out. It removes itself by queueing into its EnergyArray, so SetArray must be called first, which
 * EnergyArray.AddEnergy does.
 */
using System;
using System.Collections.Generic;
using Faller_4.Missions;
using Faller_4.Particles;
using Faller_4.Players;
using Faller_4.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Faller_4.Powerups {

	public class Energy {
		private static Texture2D energyTexture, aura;
		private static float scale, auraScale;
		private static float radius;
		private static Vector2 origin, auraOrigin;
		private static Vector2 size, halfSize;
		private static SoundEffect pickupSound;

		private static Color auraStartColor = new Color(255, 224, 160);

		private float rotation, rotDir, rotChange, dirX, nextPtcSpawn;
		private Color overColor, auraColor;
		private Vector2 position;
		private bool rotGoingUp, notCollided, allowPtc;
		private Circle bounds;
		private EnergyArray belongTo;
		private LevelScreen levelScreen;

		public static void Load(ContentManager Content) {
			energyTexture = Content.Load<Texture2D>("Generic/Energy");
			// Draws the pickup 50 pixels wide with a 70-pixel aura, and the collision radius comes
			// out as 25.
			scale = 50.0f / energyTexture.Width;
			origin = new Vector2(energyTexture.Width * 0.5f, energyTexture.Height * 0.5f);

			aura = Content.Load<Texture2D>("Generic/EnergyAura");
			auraOrigin = new Vector2(aura.Width * 0.5f, aura.Height * 0.5f);
			auraScale = 70.0f / aura.Width;

			radius = energyTexture.Width * 0.5f * scale;
			size = new Vector2(energyTexture.Width * scale, energyTexture.Height * scale);
			halfSize = size * 0.5f;

			pickupSound = Content.Load<SoundEffect>("Sounds/SFX/coin");
		}

		public void SetArray(EnergyArray arr, LevelScreen screen) {
			belongTo = arr;
			levelScreen = screen;
		}

		public Energy(float x, float y) {
			notCollided = true;
			overColor = Color.White;
			position = new Vector2(x, y);
			bounds = new Circle(position, radius);
			rotation = 0;
			rotDir = Stuff.Random(0.01f) - 0.005f;
			rotChange = 0.0035f;
			rotGoingUp = rotChange > 0;
			auraColor = auraStartColor;
		}

		public void Update() {
			if (notCollided) {
				// While untouched, rotChange acts as angular acceleration and flips sign past
				// ±0.35 radians. Spin against the new direction is damped by 0.9 per frame, which
				// produces a sway.
				if (rotGoingUp) {
					if (rotDir < 0) rotDir *= 0.9f;
					if (rotation > 0.35f) {
						rotChange = -rotChange;
						rotGoingUp = false;
					}
				} else {
					if (rotDir > 0) rotDir *= 0.9f;
					if (rotation < -0.35f) {
						rotChange = -rotChange;
						rotGoingUp = true;
					}
				}
				rotDir += rotChange;
			} else {
				// Alpha drops by 2 per frame from 255 through odd values; going below 1 wraps to
				// 255, which the comparison with the old value detects, so the pickup vanishes
				// after 128 frames.
				byte old = overColor.A;
				overColor.A -= 2;
				if (old < overColor.A) {
					overColor.A = 0;
					GetRekkt();
				}
				auraColor.A = overColor.A;

				// After pickup, rotChange is reused as vertical speed and falls by 0.08 per frame,
				// so a starting value of 1.4 reverses after 18 frames.
				position.Y += rotChange;
				position.X += dirX;
				rotChange -= 0.08f;

				if (allowPtc && Game1.Time > nextPtcSpawn) {
					Vector2 newPos = position;
					Level level = levelScreen.GetLevel();
					newPos.X += level.GetCamX();
					newPos.Y -= level.GetCamY();

					levelScreen.AddUIParticle(new UIEnergyParticle(newPos, levelScreen));
					nextPtcSpawn += 150f;
					// Trail particles stop once alpha is 160 or lower, about 48 frames into the
					// fade.
					allowPtc = overColor.A > 160;
				}
			}

			rotation += rotDir;
		}

		public void Draw(SpriteBatch batch) {
			batch.Draw(aura, position, null, auraColor, Game1.Time * 0.001f, auraOrigin, auraScale, SpriteEffects.None, 0);
			batch.Draw(energyTexture, position, null, overColor, rotation, origin, scale, SpriteEffects.None, 0);
		}

		public void CheckCollision(Player player) {
			// notCollided makes sure the reward is given only once per pickup.
			if (notCollided && player.Collides(bounds)) {
				rotChange = Stuff.Random(1f) + 1.4f;
				dirX = Stuff.Random(2f) - 1f;
				notCollided = false;
				Level level = levelScreen.GetLevel();
				level.GetPlayer().AddEnergy(1000);

				Mission.OnGainEnergy(1000);

				Vector2 newPos = position;
				newPos.X += level.GetCamX();
				newPos.Y -= level.GetCamY();

				for (int i = 0; i < 6; i++) {
					levelScreen.AddUIParticle(new UIEnergyParticle(newPos, levelScreen));
				}
				nextPtcSpawn = Game1.Time + 150;
				allowPtc = true;
				pickupSound.Play();
			}
		}

		public void CheckDead(float camY) {
			// The pickup is removed once it lies above the given camera line.
			if (position.Y < camY) GetRekkt();
		}

		private void GetRekkt() {
			belongTo.Remove(this);
		}
	}
}
