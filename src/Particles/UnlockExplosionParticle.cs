/*
 * Plays a timed unlock effect over a selection planet. Five glowing textures start one after
 * another, then a pause, then a boom that enables the planet. The textures then fade out in the
 * same order while the planet darkens. When the last one has faded, the effect stops its fire
 * sound, tells the screen the unlock is finished and removes itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using Faller_4.Screens;
using Faller_4.Scenarios;

namespace Faller_4.Particles {
	class UnlockExplosionParticle : Particle {
		static Texture2D[] textures;
		static Vector2 origin; 
		static SoundEffect boomSound;
		SoundEffectInstance fire;

		public static void Load1(ContentManager Content) {
			textures = UIEnergyParticle.GetTextures();
			origin = new Vector2(textures[0].Width * 0.5f, textures[0].Height * 0.5f);

			boomSound = Content.Load<SoundEffect>("Sounds/SFX/planetExplode");
		}


		ExplosionDrawStruct[] arr;
		float next;
		float delay;
		int nextIndex;
		int max;
		bool ending = false;
		bool staph = false;

		SelectPlanet planet;
		SelectScreen screen;
		byte darkness;

		public UnlockExplosionParticle(SelectPlanet planet, SelectScreen screen) {
			this.planet = planet;
			this.screen = screen;
			// The delay starts at nextDelay for the build-up and is cut to 150 once the fade-out
			// begins.
			delay = nextDelay;

			position = planet.Position;
			arr = new ExplosionDrawStruct[5];

			for(int i = 0; i < arr.Length; i++) {
				arr[i] = new ExplosionDrawStruct(textures[Stuff.RandomInt(textures.Length)],
					position, origin);
			}

			arr[0].Start();
			next = Game1.Time + nextDelay;
			nextIndex = 1;
			// max is the index of the last item, whose fade-out ends the effect.
			max = arr.Length - 1;

			fire = Scenario.fireSoundEffect.CreateInstance();
			fire.Play();
		}
		bool continueNext = true;
		public override void Update() {

			// With nextDelay 400 and times in Game1.Time units, items start at 0, 400, 800, 1200
			// and 1600; the boom comes at 4100; fades start at 4500, 4650, 4800, 4950 and 5100,
			// after which staph is set.
			if(!staph && Game1.Time > next) {
				if(continueNext) {
					arr[nextIndex++].Start();
					continueNext = nextIndex != arr.Length;
					if(continueNext)
						next += delay;
					else if(ending)
						staph = true;
					else
						next += 2500;

				} else {
					boomSound.Play();
					ending = true;
					// Resetting nextIndex makes the branch above begin the fades in order; while
					// ending, items below nextIndex run UpdateEnd.
					nextIndex = 0;
					next += nextDelay;
					continueNext = true;
					delay = 150f;
					planet.Enable();
				}
			}
			if(ending) {
				// Saturates at 255, because adding 4 to a byte of 252 or more would wrap around to
				// a small value.
				if(darkness > 251)
					darkness = 255;
				else
					darkness += 4;
				planet.SetDark(darkness);

				for(int i = 0; i < nextIndex; i++)
					arr[i].UpdateEnd();
				for(int i = nextIndex; i < arr.Length; i++)
					arr[i].Update();

				// arr[max] is the last item to begin fading, so its alpha reaching 0 marks the end
				// of the effect.
				if(staph && arr[max].HasDied()) {
					Stuff.achivementSound.Play();
					fire.Stop();
					screen.FinishUnlock();
					GetRekkt();
				}
			} else {
				for(int i = 0; i < nextIndex; i++)
					arr[i].Update();
			}
		}
		public override void Draw(SpriteBatch batch) {
			for(int i = 0; i < arr.Length; i++)
				arr[i].Draw(batch);
		}

		/// <summary>
		/// Because this field is static, its initializer has run before any constructor reads it,
		/// even though it is declared last.
		/// </summary>
		static float nextDelay = 400f;
	}
	struct ExplosionDrawStruct {
		Texture2D texture;
		Vector2 pos;
		Vector2 origin;
		float scale;
		float rotation;
		float rotChange;
		float maxScale;
		Color overColor;
		byte maxA;

		public ExplosionDrawStruct(Texture2D texture, Vector2 center, 
			Vector2 origin) {
			this.texture = texture;
			this.origin = origin;
			pos = center;
			scale = 0.1f;
			rotation = Stuff.RandomRot();
			// The magnitude is 0.0005..0.0008 per unit of deltaTime, with a random sign;
			// RandomInt(2)*2-1 is ±1 when RandomInt(2) yields 0 or 1.
			rotChange = (Stuff.Random(0.0003f) + 0.0005f) *
				(Stuff.RandomInt(2) * 2 - 1);
			// Alpha starts at 0 and only rises once Start sets a nonzero maxA.
			overColor = new Color(255, 255,
				120 + Stuff.RandomInt(40),
				0);
			maxScale = Stuff.Random(0.6f) + 2.25f;
			maxA = 0;
		}

		public void Update() {
			// Steps of 4 can overshoot maxA by up to 3; Math.Min keeps the sum within a byte.
			if(overColor.A < maxA) overColor.A = (byte)Math.Min(overColor.A + 4, 255);

			rotation += rotChange * Game1.deltaTime;
			if(scale < maxScale) {
				// Growing by 10% per call, going from 0.1 to a maxScale near 2.25 takes about 33
				// calls.
				scale *= 1.1f;
				if(scale > maxScale) scale = maxScale;
			}
		}
		public void UpdateEnd() {
			rotation += rotChange * Game1.deltaTime;
			// The guard stops byte underflow; from an alpha of 200 it takes 50 calls to reach the
			// 0 that HasDied tests.
			if(overColor.A < 4) overColor.A = 0;
			else
				overColor.A -= 4;

			scale += 0.04f;
		}

		public void Start() {
			// maxA is set between 185 and 254 when RandomInt(70) yields 0..69.
			maxA = (byte)(Stuff.RandomInt(70) + 185);
		}

		public bool HasDied() { return overColor.A == 0; }
		public void Draw(SpriteBatch batch) {
			batch.Draw(texture, pos, null, overColor, rotation, origin, scale, SpriteEffects.None, 0);
		}
	}
}
