/*
 * Builds a slowly turning obstacle with a box trimmed hard at the bottom. Load1 must run first,
 * since the constructor reads the shared half size and box sizes. On collision it spawns one grid
 * of texture-tile particles at random points over the sprite's area, then queues its own removal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Faller_4.Players;
using Faller_4.Particles;

namespace Faller_4.Obstacles {
	class Gun1 : Obstacle {
		static Texture2D texture;
		static Vector2 halfSize;
		static int xtraY = 8;
		static int xtraX = 10;
		static int boundsWidth;
		static int boundsHeigth;
		static int width;

		public static void Load1(ContentManager Content) {
			texture = Content.Load<Texture2D>("Obstacles/Gun1");
			halfSize = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);
			width = texture.Width;

			// The box is inset 10 px on each side, 8 px at the top and 30 px at the bottom, so an
			// 80x60 texture gives a 60x22 box.
			boundsHeigth = texture.Height - xtraY - 30;
			boundsWidth = width - xtraX - xtraX;
		}

		Rectangle bounds;
		float rotation;
		float rotChange;
		SpriteEffects effect;

		public Gun1(float x, float y) {
			// Position is the sprite centre, which Draw rotates around; the axis-aligned box does
			// not follow the rotation.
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
				halfSize, 1f, effect, 0f);
		}

		public override bool Collides(Player player) {
			return player.Collides(bounds);
		}

		public override void OnCollide() {
			// Moves position to the top-left corner so random spawn points land within the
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
		/// <summary>
		/// Gun2 returns this same ObsType, so any code keyed on the type treats both gun sprites
		/// alike.
		/// </summary>
		public override ObsType GetObstacleType() {
			return ObsType.Gun;
		}
	}
}
