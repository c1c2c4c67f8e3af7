/*
 * Defines a small ship obstacle that drifts slowly down and sideways, alternates between two
 * frames laid side by side, and breaks into a grid of pieces when hit. Load1 must run first to set
 * the shared texture, frame size and scaled extents. Its circular hit area has the scaled half
 * width as its radius and is moved to the ship's position on every Update.
 */
using Faller_4.Players;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Faller_4.Particles;

namespace Faller_4.Obstacles
{
    class Ship : Obstacle
    {
        private static Texture2D texture;
        private static int textureWidth;
        private static int textureHeight;

        private static float scale = 1.5f;

        private static Vector2 size;
        private static Vector2 halfSize;
        private static Vector2 origin;

        private Color overColor;

        private Circle bounds;

        private Rectangle source;
        private float nextFrame;
        private static float frameDelay = 350;

        private float dir;

        public static void Load1(ContentManager Content)
        {
            texture = Content.Load<Texture2D>("Obstacles/Ship1");
            // The texture holds two frames side by side, so a frame is half its width.
            textureWidth = texture.Width / 2;
            textureHeight = texture.Height;
            origin = new Vector2(textureWidth * 0.5f, textureHeight * 0.5f);
            size = new Vector2(textureWidth * scale, textureHeight * scale);
            halfSize = new Vector2(size.X * 0.5f, size.Y * 0.5f);
        }

        public Ship (float x, float y)
        {
            position = new Vector2(x, y);
            bounds = new Circle(position, halfSize.X);

            overColor = Color.White;

            source = new Rectangle(0, 0, textureWidth, textureHeight);
            nextFrame = Game1.Time + frameDelay;

            // Horizontal speed is at least 0.25 per Update. A ship whose right edge starts past
            // the level's middle gets the negative value and heads left.
            dir = Stuff.Random(0.25f) + 0.25f;
            if (position.X + halfSize.X > Level.HalfWidth)
                dir = -dir;
        }

        public override void Update()
        {
            if (Game1.Time > nextFrame)
            {
                // Toggles between the two frames: textureWidth - 0 gives textureWidth, and
                // textureWidth - textureWidth gives 0.
                source.X = textureWidth - source.X;
                nextFrame += frameDelay;
            }

            position.Y += 0.15f;
            position.X += dir;

            bounds.X = position.X;
            bounds.Y = position.Y;
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, source, overColor, 0, origin, scale, SpriteEffects.None, 0);
        }

        public override bool Collides(Player player)
        {
            return player.Collides(bounds);
        }

        public override void OnCollide()
        {
            // Moves position from the drawn centre to the sprite's top-left, so each piece can be
            // placed at its own scaled offset from there.
            position -= halfSize;
            for (int i = 0; i < 3; i++)
            {
                // Each of the three passes picks a new chunk size and tiles the texture area from
                // x 0 up to 27 and y 0 up to 26.
                source = new Rectangle(0, 0, Stuff.RandomInt(6) + 5, Stuff.RandomInt(6) + 4);
                Vector2 ptcOrigin = new Vector2(source.Width * 0.5f, source.Height * 0.5f);
                source.X = 0;

                while (source.X < 27)
                {
                    source.Y = 0;
                    while (source.Y < 26)
                    {
                        level.AddParticle(new StraigthMovingParticle(texture, new Vector2(position.X + source.X * scale, position.Y + source.Y * scale), new Vector2(Stuff.Random(5) - 2.5f, Stuff.Random(5) - 2.5f), ptcOrigin, Stuff.RandomRot(), scale, 0.03f, source));
                        source.Y += source.Height;
                    }
                    source.X += source.Width;
                }
            }
            GetRekkt();
        }

        public override ObsType GetObstacleType()
        {
            return ObsType.Ship;
        }
    }
}
