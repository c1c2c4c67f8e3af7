/*
 * Creates a small yellow particle that flies from a point to the level screen's power indicator.
 * It re-reads that target every frame, so it follows the indicator if the indicator moves, and it
 * spins at a random rate as it goes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Faller_4.Screens;
namespace Faller_4.Particles {
	class UIEnergyParticle : QuickToFromParticle {

		static Texture2D[] textures;
		static Vector2 origin;
		static float scaleDelta;
		static float minScale;
		LevelScreen screen;
		float rotChange;

		/// <summary>
		/// UnlockExplosionParticle reuses this array, so this Load1 must run before that one.
		/// </summary>
		public static Texture2D[] GetTextures() { return textures; }
		public static void Load1(ContentManager Content) {
			textures = new Texture2D[5];
			for(int i = 0; i < textures.Length; i++)
				textures[i] = Content.Load<Texture2D>("Particles/Fade" + i);

			origin = new Vector2(textures[0].Width * 0.5f, textures[0].Height * 0.5f);

			// If Stuff.Random spans 0..n, the drawn width is 15..25 px; a 50 px texture gives a
			// minScale of 0.3 and a delta of 0.2.
			minScale = 15f / textures[0].Width;
			scaleDelta = 25f / textures[0].Width - minScale;
		}

		public UIEnergyParticle(Vector2 center, LevelScreen screen) 
			: base(textures[Stuff.RandomInt(textures.Length)], origin, center, screen.GetPowerScreenPos(), 
				  Stuff.Random(scaleDelta) + minScale) {
			this.screen = screen;

			// Red and green are full and blue is 85 plus a random amount, which gives a yellow
			// tint.
			overColor = new Color(255, 255, 85 + Stuff.RandomInt(40));
			rotation = Stuff.RandomRot();
			rotChange = Stuff.Random(0.1f) - 0.05f;
		}
		public override void Update() {
			rotation += rotChange;
			to = screen.GetPowerScreenPos();
			base.Update();
		}
	}
}
