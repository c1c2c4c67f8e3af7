/*
 * Builds an obstacle that hangs at a fixed position while its tilt drifts by a random step on
 * every Update. Load1 must run first, since the constructor reads the shared half size and box
 * sizes. On collision it cuts its texture into one grid of tiles, spawns each tile as a particle
 * at a random point over its area, then queues its own removal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Faller_4.Players;
using Faller_4.Particles;

namespace Faller_4.Obstacles {
	class Astronaut : Obstacle {
		static Texture2D texture;
		static Vector2 halfSize;
		static int xtraX;
		static int width;
		static int height;
		static int halfWidth;
		static int boundsWidth;

		public static void Load1(ContentManager Content) {
			texture = Content.Load<Texture2D>("Obstacles/Astronaut");
			halfSize = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);

			xtraX = 12;
			// With a 100 px wide texture, width is 88 and boundsWidth 64, so the box runs from 12
			// px right of the sprite's left edge to 24 px left of its right edge.
			width = texture.Width - xtraX;
			// The box covers only half the texture height and starts 10 px below the top edge (see
			// the constructor).
			height = texture.Height / 2;
			halfWidth = width / 2;
			boundsWidth = width - xtraX - xtraX;
		}

		Rectangle bounds;
		float rotation;
		float rotChange;
		SpriteEffects effect;

		public Astronaut(float x, float y) {
			position = new Vector2(x, y + halfSize.Y);
			bounds = new Rectangle((int)(x - halfSize.X), (int)y + 10,
				boundsWidth, height);
			bounds.X += xtraX;
			// Update only ever adds rotChange, so the tilt keeps turning in one direction for as
			// long as the obstacle lives.
			rotation = Stuff.Random(0.2f) - 0.1f;
			rotChange =
				Stuff.Random(0.004f) - 0.002f;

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
			position -= halfSize;
			// One tile size serves the whole burst; the nested loops step it across the texture,
			// giving ceil(W/w)*ceil(H/h) particles.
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
			return ObsType.Astronaut;
		}
	}
}
