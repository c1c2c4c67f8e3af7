/*
 * Builds an obstacle with the same structure as the other sprite obstacles, but with a wider
 * random tilt and faster spin. Load1 must run first, since the constructor reads the shared half
 * size and box sizes. Each Update turns the sprite by a fixed random step. On collision it spawns
 * one grid of texture-tile particles at random points over its area and queues its own removal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Faller_4.Players;
using Faller_4.Particles;

namespace Faller_4.Obstacles {
	class Cow : Obstacle {
		static Texture2D texture;
		static Vector2 halfSize;
		static int xtraX;
		static int width;
		static int height;
		static int halfWidth;
		static int boundsWidth;

		public static void Load1(ContentManager Content) {
			texture = Content.Load<Texture2D>("Obstacles/Cow");
			halfSize = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);

			xtraX = 12;
			width = texture.Width - xtraX;
			height = texture.Height / 2;
			halfWidth = width / 2;
			// For a 100 px wide texture: width 88, boundsWidth 64, so the box starts 12 px in from
			// the left and ends 24 px short of the right edge.
			boundsWidth = width - xtraX - xtraX;
		}

		Rectangle bounds;
		float rotation;
		float rotChange;
		SpriteEffects effect;

		public Cow(float x, float y) {
			position = new Vector2(x, y + halfSize.Y);
			// This box starts right at the top edge y, with no vertical inset, and spans half the
			// texture height.
			bounds = new Rectangle((int)(x - halfSize.X), (int)y,
				boundsWidth, height);
			bounds.X += xtraX;
			// If Stuff.Random(n) spans 0..n, the tilt falls within ±0.5 rad and the spin within
			// ±0.00625 rad per Update.
			rotation = Stuff.Random(1f) - 0.5f;
			rotChange =
				Stuff.Random(0.0125f) - 0.00625f;

			effect = Stuff.RandomBool() ? 
					SpriteEffects.None : SpriteEffects.FlipHorizontally;
		}
		
		public override void Update() {
			rotation += rotChange;
		}

		public override bool Collides(Player player) {
			return player.Collides(bounds);
		}

		public override void OnCollide() {
			// Moves position to the top-left corner so the spawn points below lie within the
			// texture's unrotated area.
			position -= halfSize;
			Rectangle source = new Rectangle(0, 0, Stuff.RandomInt(7) + 7,
				Stuff.RandomInt(7) + 7);

			Vector2 helperP = new Vector2(source.Width * 0.5f,
				source.Height * 0.5f);

			source.X = 0;
			while(source.X < texture.Width) {
				source.Y = 0;
				while(source.Y < texture.Height) {
					level.AddParticle(new StraigthMovingParticle(texture,
						new Vector2(position.X + Stuff.RandomInt(texture.Width), position.Y + Stuff.RandomInt(texture.Height)),
						new Vector2(Stuff.Random(6) - 3, Stuff.Random(6) - 3),
						helperP, Stuff.RandomRot(), 1f, 0.03f, source));
					source.Y += source.Height;
				}
				source.X += source.Width;
			}
			GetRekkt();
		}
		public override void Draw(SpriteBatch batch) {
			batch.Draw(texture, position, null, white, rotation,
				halfSize, 1f, effect, 0f);
		}
		public override ObsType GetObstacleType() {
			return ObsType.Cow;
		}
	}
}
