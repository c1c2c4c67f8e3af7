/*
 * Defines a train car obstacle that hangs with a slight, drifting tilt and dissolves into
 * scattered chunks when the player hits it. Load1 must run first to set the texture and the
 * collision size shared by all cars.
 */
using Faller_4.Players;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.Particles;

namespace Faller_4.Obstacles
{
    class Train : Obstacle
    {
        private static Texture2D texture;
        private static Vector2 halfSize;
        private Rectangle bounds;

        private static int xtraX;
        private static int width;
        private static int height;
        private static int halfWidth;
        private static int boundsWidth;

        private float rotation;
        private float rotChange;

        private SpriteEffects effect;

        public static void Load1(ContentManager Content)
        {
            texture = Content.Load<Texture2D>("Obstacles/Train");
            halfSize = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);

            xtraX = 12;
            // Bounds width is the texture width minus three insets of 12, so a 200-wide texture
            // gives width 188 and bounds 164 wide. The height is half the texture's.
            width = texture.Width - xtraX;
            height = texture.Height / 2;
            halfWidth = width / 2;
            boundsWidth = width - xtraX - xtraX;
        }

        public Train(float x, float y)
        {
            position = new Vector2(x, y + halfSize.Y);
            // The rectangle starts 18 pixels below the top edge y and is shifted 12 right of the
            // sprite's left edge. It does not follow the tilt.
            bounds = new Rectangle((int)(x - halfSize.X), (int)y + 18, boundsWidth, height);
            bounds.X += xtraX;

            rotation = Stuff.Random(0.2f) - 0.1f;
            rotChange = Stuff.Random(0.004f) - 0.002f;
            effect = Stuff.RandomBool() ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
        }

        public override void Update()
        {
            rotation += rotChange;
        }

        public override bool Collides(Player player)
        {
            return player.Collides(bounds);
        }

        public override void OnCollide()
        {
            // Converts position from the drawn centre to the sprite's top-left.
            position -= halfSize;
            // One random chunk size is used for the whole break. The loops tile every chunk of the
            // texture once, but each piece starts at a random point inside the sprite's area
            // rather than at its own place.
            Rectangle src = new Rectangle(0, 0, Stuff.RandomInt(7) + 7, Stuff.RandomInt(7) + 7);
            Vector2 ptcOrigin = new Vector2(src.Width * 0.5f, src.Height * 0.5f);
            src.X = 0;

            while (src.X < texture.Width)
            {
                src.Y = 0;
                while (src.Y < texture.Height)
                {
                    level.AddParticle(new StraigthMovingParticle(texture, new Vector2(position.X + Stuff.RandomInt(texture.Width), position.Y + Stuff.RandomInt(texture.Height)), new Vector2(Stuff.Random(6) - 3, Stuff.Random(6) - 3), ptcOrigin, Stuff.RandomRot(), 1, 0.03f, src));
                    src.Y += src.Height;
                }
                src.X += src.Width;
            }
            GetRekkt();
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, white, rotation, halfSize, 1, effect, 0.0f);
        }

        public override ObsType GetObstacleType()
        {
            return ObsType.Train;
        }
    }
}
