/*
 * Builds a rotating obstacle that a player can hit. Load1 must run before any instance is
 * constructed, because it computes the shared texture, half size and hit-box sizes that the
 * constructor reads. Each instance picks a random tilt, spin and flip. On collision it breaks its
 * texture into particles and queues itself for removal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using Faller_4.Players;
using Faller_4.Particles;

namespace Faller_4.Obstacles {
	class AC : Obstacle {
		static Texture2D texture;
		static Vector2 halfSize;
		static int xtraY = 5;
		static int xtraX = 5;
		static int boundsWidth;
		static int boundsHeigth;
		static int width;

		public static void Load1(ContentManager Content) {
			texture = Content.Load<Texture2D>("Obstacles/AC");
			halfSize = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);
			width = texture.Width;

			// The hit box is inset 5 px on the left, right and top and 10 px at the bottom, so a
			// 60x40 texture gives a 50x25 box.
			boundsHeigth = texture.Height - xtraY - 10;
			boundsWidth = width - xtraX - xtraX;
		}

		Rectangle bounds;
		float rotation;
		float rotChange;
		SpriteEffects effect;

		public AC(float x, float y) {
			// x is the horizontal centre and y the top edge, which makes position the sprite
			// centre that Draw rotates around; the hit box stays axis-aligned and ignores
			// rotation.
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
			// Moves position to the top-left corner so the random spawn points below fall inside
			// the sprite's unrotated area.
			position -= halfSize;

			// Runs three passes, each with its own random tile size; a 60x40 texture cut into
			// 15x10 tiles gives 4x4 = 16 particles in that pass.
			for(int i = 0; i < 3; i++) {
				Rectangle source = new Rectangle(0, 0, Stuff.RandomInt(10) + 10,
					Stuff.RandomInt(10) + 10);

				Vector2 helperP = new Vector2(source.Width * 0.5f,
					source.Height * 0.5f);

				source.X = 0;
				while(source.X < texture.Width) {
					source.Y = 0;
					while(source.Y < texture.Height) {
						level.AddParticle(new StraigthMovingParticle(texture,
							new Vector2(position.X + Stuff.RandomInt(texture.Width), position.Y + Stuff.RandomInt(texture.Height)),
							new Vector2(Stuff.Random(10) - 5, Stuff.Random(10) - 5),
							helperP, Stuff.RandomRot(), 1f, 0.03f, source));
						source.Y += source.Height;
					}
					source.X += source.Width;
				}
			}
			GetRekkt();
		}
		public override ObsType GetObstacleType() {
			return ObsType.AC;
		}
	}
}
