/*
 * Defines a breakable dungeon enemy that sits at a fixed point, slowly spins and flips between two
 * stacked frames, then bursts into bone particles with a sound when hit. Load1 must run before any
 * Skeleton is built, since it sets the shared textures, frame size, bounds and sound. Collides
 * checks distance first, then tests the player's circle against an unrotated rectangle.
 */
using Faller_4.Particles;
using Faller_4.Players;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Faller_4.Obstacles.Dungeon
{
    class Skeleton : Obstacle
    {
        private static Texture2D[] textures;
        private static Texture2D[] particles;
        private Texture2D texture;
        private Rectangle bounds;
        private Rectangle source;

        private static float scale = 1.75f;
        private static float minDistance;

        private static Vector2 size;
        private static Vector2 halfSize;
        private static Vector2 origin;
        private static Vector2 boundsOrigin;

        private static int textureHeigth;
        private static int BoundsWidth;
        private static int BoundsHeight;

        private float rotation;
        private float frameDelay;
        private float nextFrame;
        private float rotChange;

        private SpriteEffects effect;

        private static SoundEffect breakEff;

        /// <summary>
        /// Neither loop has an increment clause. The index on the left is read before ++i on the
        /// right runs, so textures[0] gets the path ending in 1 and textures[1] the one ending in
        /// 2.
        /// </summary>
        public static void Load1(ContentManager Content)
        {
            textures = new Texture2D[2];
            for (int i = 0; i < textures.Length;)
            {
                textures[i] = Content.Load<Texture2D>("Obstacles/Dungeon/Skele" + ++i);
            }

            particles = new Texture2D[6];
            for (int i = 0; i < particles.Length;)
            {
                particles[i] = Content.Load<Texture2D>("Obstacles/Dungeon/SPtc/" + ++i);
            }

            breakEff = Content.Load<SoundEffect>("Sounds/SFX/SkeleBreak");

            // Two frames are stacked vertically, so a frame is half the height. It is taken from
            // textures[0] alone, so both textures need that height for Update's wrap to line up.
            textureHeigth = textures[0].Height / 2;
            origin = new Vector2(textures[0].Width * 0.5f, textureHeigth * 0.5f);

            size = new Vector2(textures[0].Width * scale, textureHeigth * scale);
            halfSize = size * 0.5f;
            BoundsWidth = (int)size.X - 4;
            BoundsHeight = (int)size.Y;

            boundsOrigin = new Vector2(0.5f, 0.5f);
            // This is the broad-phase cutoff for Collides: the bounds diagonal plus 50. A 40x60
            // texture gives a 40x30 frame, size 70x52.5, bounds 66x52 and a cutoff near 84 + 50 =
            // 134.
            minDistance = Vector2.Distance(Vector2.Zero, new Vector2(BoundsWidth, BoundsHeight)) + 50;
        }

        public Skeleton (float x, float y)
        {
            position = new Vector2(x, y);
            texture = textures[Stuff.RandomInt(textures.Length)];
            // The rectangle stays axis-aligned. Its left edge is 8 pixels inside the scaled
            // sprite's left edge, and because it is 4 narrower than the sprite, its right edge
            // lies 4 pixels past the sprite's right edge.
            bounds = new Rectangle((int)(position.X - halfSize.X) + 8, (int)(position.Y - halfSize.Y), BoundsWidth, BoundsHeight);
            source = new Rectangle(0, 0, texture.Width, textureHeigth);

            rotation = Stuff.RandomRot();
            frameDelay = Stuff.RandomInt(175) + 150;
            nextFrame = Game1.Time + frameDelay;

            rotChange = Stuff.Random(0.02f) - 0.01f;

            effect = Stuff.RandomBool() ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
        }

        public override void Update()
        {
            rotation += rotChange;
            if (Game1.Time > nextFrame)
            {
                // Adding the delay to the old deadline keeps a steady rhythm. After a lag, one
                // frame advances per call until the deadline catches up.
                nextFrame += frameDelay;
                source.Y += textureHeigth;
                if (source.Y == texture.Height)
                    source.Y = 0;
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, source, white, rotation, origin, scale, effect, 0);
        }

        public override bool Collides(Player player)
        {
            Circle plrBounds = player.GetBounds();
            float distance = Vector2.Distance(position, new Vector2(plrBounds.X, plrBounds.Y));
            if (distance > minDistance)
                return false;

            // Turns the player's centre by -rotation and reflects it through position at the same
            // distance, so the axis-aligned bounds stand in for the rotated sprite. With rotation
            // 0 and the player 10 pixels right, dir is pi and the test point lands 10 pixels left.
            float dir = (float)Math.Atan2(position.Y - plrBounds.Y, position.X - plrBounds.X) - rotation;
            plrBounds.X = position.X + (float)Math.Cos(dir) * distance;
            plrBounds.Y = position.Y + (float)Math.Sin(dir) * distance;

            
            return plrBounds.Collides(bounds);
        }

        public override void OnCollide()
        {
            // One piece from the first particle texture plus three rounds over the other five
            // gives 16 pieces, each starting within 10 pixels of the centre.
            Texture2D texture = particles[0];
            level.AddParticle(new StraigthMovingParticle(texture, new Vector2(position.X + Stuff.Random(20) - 10, position.Y + Stuff.Random(20) - 10), new Vector2(Stuff.Random(3) - 1.5f, Stuff.Random(3) - 1.5f),
                Stuff.RandomRot(), Stuff.Random(0.2f) + scale -0.1f, Stuff.Random(0.05f), new Rectangle(0, 0, texture.Width, texture.Height)));

            for (int i = 0; i < 3; i++)
            {
                for (int j = 1; j < particles.Length; j++)
                {
                    texture = particles[j];

                    level.AddParticle(new StraigthMovingParticle(texture, new Vector2(position.X + Stuff.Random(20) - 10, position.Y + Stuff.Random(20) - 10), new Vector2(Stuff.Random(3) - 1.5f, Stuff.Random(3) - 1.5f),
                    Stuff.RandomRot(), Stuff.Random(0.2f) + scale - 0.1f, Stuff.Random(0.05f), new Rectangle(0, 0, texture.Width, texture.Height)));
                }
            }

            breakEff.Play();
            GetRekkt();
        }

        public override ObsType GetObstacleType()
        {
            return ObsType.DungeonMob;
        }
    }
}
