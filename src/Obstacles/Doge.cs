/*
 * Builds an obstacle whose texture is rescaled so it is always drawn 90 px wide; the hit box and
 * particles use that same scale. Load1 must run before construction. On collision the texture is
 * cut into large tiles, and each tile starts as a particle at its own place in the drawn sprite,
 * so the image appears to break apart.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Faller_4.Players;
using Faller_4.Particles;

namespace Faller_4.Obstacles {
	class Doge : Obstacle {
		static Texture2D texture;
		static Vector2 origin;
		static Vector2 halfSize;
		static float scale;
		static int xtraY = 10;
		static int xtraX = 10;
		static int boundsWidth;
		static int boundsHeigth;

		public static void Load1(ContentManager Content) {
			texture = Content.Load<Texture2D>("Obstacles/doge_bread");
			origin = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);
			// The scale makes the drawn width 90 px whatever the texture size. halfSize is the
			// drawn half size, while origin stays in texture pixels, which is what
			// SpriteBatch.Draw expects for its origin.
			scale = 90f / texture.Width;
			halfSize = origin * scale;

			// Bounds are measured in drawn pixels; for example, a 180x120 texture gives scale 0.5
			// and a 70x40 box.
			boundsHeigth = (int)(texture.Height * scale) - xtraY - 10;
			boundsWidth = (int)(texture.Width * scale) - xtraX - xtraX;
		}


		Rectangle bounds;
		float rotation;
		float rotChange;
		SpriteEffects effect;

		public Doge(float x, float y) {
			position = new Vector2(x, y + halfSize.Y);
			bounds = new Rectangle((int)(x - halfSize.X) + xtraX, (int)y + xtraY,
				boundsWidth, boundsHeigth);
			rotation = Stuff.Random(0.2f) - 0.1f;
			rotChange =
				Stuff.Random(0.004f) - 0.002f;

			effect = Stuff.RandomBool() ?
					SpriteEffects.None : SpriteEffects.FlipHorizontally;
		}
		public override void Update() {
			rotation += rotChange;
		}
		public override void Draw(SpriteBatch batch) {
			batch.Draw(texture, position, null, white, rotation,
				origin, scale, effect, 0f);
		}

		public override bool Collides(Player player) {
			return player.Collides(bounds);
		}

		public override void OnCollide() {
			// Removal is only queued here, so calling it first still lets the burst below use this
			// instance's position.
			GetRekkt();
			// Tile sizes are in texture pixels; each particle is drawn with the same scale as the
			// sprite.
			Rectangle source = new Rectangle(0, 0, 
				Stuff.RandomInt(26) + 22,
				Stuff.RandomInt(26) + 19);

			Vector2 helperP = new Vector2(source.Width * 0.5f,
				source.Height * 0.5f);

			source.X = 0;
			while(source.X < texture.Width) {
				source.Y = 0;
				while(source.Y < texture.Height) {
					level.AddParticle(new StraigthMovingParticle(texture,
						new Vector2(position.X + source.X * scale, position.Y + source.Y * scale) - halfSize,
						new Vector2(Stuff.Random(5) - 2.5f, Stuff.Random(5) - 2.5f),
						helperP, Stuff.RandomRot(), scale, 0.03f, source));
					source.Y += source.Height;
				}
				source.X += source.Width;
			}
		}
		public override ObsType GetObstacleType() {
			return ObsType.Doge;
		}
	}
}
