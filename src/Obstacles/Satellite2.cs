/*
 * Defines a second satellite obstacle that hangs in place with a drifting tilt, may be drawn
 * mirrored, and shatters on contact with the player. Load1 sets the shared texture and the inset
 * collision size and must run before any instance is built. On collision it spawns four large
 * pieces cut from fixed areas of the texture, plus three passes of small random chunks from its
 * middle.
 */
using Faller_4.Particles;
using Faller_4.Players;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Obstacles
{
    class Satellite2 : Obstacle
    {
        private static Texture2D texture;
        private static Vector2 halfSize;
        private Rectangle bounds;

        private static int xtraY = 7;
        private static int xtraX = 8;

        private float rotation;
        private float rotChange;

        private SpriteEffects effect;

        private static int boundsWidth;
        private static int boundsHeigth;
        private static int width;

        public static void Load1(ContentManager Content)
        {
            texture = Content.Load<Texture2D>("Obstacles/Satellite2");
            halfSize = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);

            width = texture.Width;
            // The inset is 8 pixels left and right and 7 from the top, with 26 more taken off the
            // height. A 90x60 texture gives a rectangle 74 by 27.
            boundsHeigth = texture.Height - xtraY - 26;
            boundsWidth = width - xtraX - xtraX;
        }

        public Satellite2(float x, float y)
        {
            // x is the horizontal centre and y the top edge. position moves down to the centre
            // because Draw uses halfSize as its origin.
            position = new Vector2(x, y + halfSize.Y);
            // The rectangle is axis-aligned and does not follow the tilt.
            bounds = new Rectangle((int)(x - halfSize.X) + xtraX, (int)y + xtraY, boundsWidth, boundsHeigth);
            rotation = Stuff.Random(0.2f) - 0.1f;
            rotChange = Stuff.Random(0.004f) - 0.002f;

            // The flip only affects drawing; the bounds and the break pieces use the unflipped
            // texture coordinates.
            effect = Stuff.RandomBool() ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
        }

        public override void Update()
        {
            rotation += rotChange;
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, white, rotation, halfSize, 1, effect, 0.0f);
        }

        public override bool Collides(Player player)
        {
            return player.Collides(bounds);
        }

        public override void OnCollide()
        {
            GetRekkt();

            // Four fixed pieces are cut from the texture, all starting at the centre with the
            // current tilt. The two middle pieces use the smaller velocity that leans upward.
            level.AddParticle(new StraigthMovingParticle(texture, position, new Vector2(Stuff.Random(6) - 3, Stuff.Random(6) - 3), rotation, 1, 0.03f, new Rectangle(0, 7, 31, 23)));
            level.AddParticle(new StraigthMovingParticle(texture, position, new Vector2(Stuff.Random(2.5f) - 1.25f, Stuff.Random(2.5f) - 2), rotation, 1, 0.03f, new Rectangle(31, 0, 25, 35)));
            level.AddParticle(new StraigthMovingParticle(texture, position, new Vector2(Stuff.Random(2.5f) - 1.25f, Stuff.Random(2.5f) - 2), rotation, 1, 0.03f, new Rectangle(34, 34, 23, 21)));
            level.AddParticle(new StraigthMovingParticle(texture, position, new Vector2(Stuff.Random(6) - 3, Stuff.Random(6) - 3), rotation, 1, 0.03f, new Rectangle(56, 7, 31, 23)));

            // Three passes of small random chunks come from the region x 34 to 59 and y 11 to 39,
            // the same region Satellite uses.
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
