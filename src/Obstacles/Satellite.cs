/*
 * Defines a space obstacle that hangs in place with a drifting tilt and shatters when the player
 * touches it. Load1 sets the shared texture and the inset collision size and must run before any
 * instance is built. On collision it spawns three large pieces cut from fixed areas of the
 * texture, plus three passes of small random chunks from its middle.
 */
using Faller_4.Particles;
using Faller_4.Players;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Faller_4.Obstacles
{
    class Satellite : Obstacle
    {
        private static Texture2D texture;
        private static Vector2 halfSize;
        private Rectangle bounds;

        private float rotation;
        private float rotChange;

        private static int xtraY = 10;
        private static int xtraX = 10;
        private static int boundsWidth;
        private static int boundsHeigth;
        private static int width;

        public static void Load1(ContentManager Content)
        {
            texture = Content.Load<Texture2D>("Obstacles/Satellite");
            halfSize = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);
            width = texture.Width;
            // The hit rectangle is inset 10 pixels on each side, so a 100x50 texture gives a
            // rectangle 80 wide and 30 tall.
            boundsHeigth = texture.Height - xtraY - 10;
            boundsWidth = width - xtraX - xtraX;
        }

        public Satellite(float x, float y)
        {
            // x is the horizontal centre and y the top edge. position moves down to the centre
            // because Draw uses halfSize as its origin.
            position = new Vector2(x, y + halfSize.Y);
            // The bounds ignore rotation, so the hit area stays the unrotated inset rectangle
            // however far the sprite tilts.
            bounds = new Rectangle((int)(x - halfSize.X) + xtraX, (int)y + xtraY, boundsWidth , boundsHeigth);
            rotation = Stuff.Random(0.2f) - 0.1f;
            rotChange = Stuff.Random(0.004f) - 0.002f;
        }

        public override void Update()
        {
            rotation += rotChange;
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, white, rotation, halfSize, 1, SpriteEffects.None, 0.0f);
        }

        public override bool Collides(Player player)
        {
            return player.Collides(bounds);
        }

        public override void OnCollide()
        {
            GetRekkt();

            // Three large pieces come from fixed rectangles of the texture, all starting at the
            // centre with the current tilt. The middle piece's vertical velocity is offset by -2
            // against a span of 2.5, which leans it upward.
            level.AddParticle(new StraigthMovingParticle(texture, position, new Vector2(Stuff.Random(6) - 3, Stuff.Random(6) - 3), rotation, 1, 0.03f, new Rectangle(0, 19, 34, 19)));
            level.AddParticle(new StraigthMovingParticle(texture, position, new Vector2(Stuff.Random(2.5f) - 1.25f, Stuff.Random(2.5f) - 2), rotation, 1, 0.03f, new Rectangle(33, 0, 26, 43)));
            level.AddParticle(new StraigthMovingParticle(texture, position, new Vector2(Stuff.Random(6) - 3, Stuff.Random(6) - 3), rotation, 1, 0.03f, new Rectangle(59, 10, 33, 19)));

            // Three passes cut the region from x 34 to 59 and y 11 to 39 into small chunks of
            // random size, each sent off in a random direction.
            for (int i = 0; i < 3; i++)
            {
                int size;
                int sizeY;

                for (int x = 34; x < 59; x += size)
                {
                    size = Stuff.RandomInt(4) + 2;
                    for (int y = 11; y < 39; y += sizeY)
                    {
                        sizeY = Stuff.RandomInt(4) + 2;
                        level.AddParticle(new StraigthMovingParticle(texture, position, new Vector2(Stuff.Random(6) - 3, Stuff.Random(6) - 3), rotation, 1, 0.03f, new Rectangle(x, y, size, sizeY)));
                        y += sizeY;
                    }
                }
            }
        }
        public override ObsType GetObstacleType()
        {
            return ObsType.Satellite;
        }
    }
}
