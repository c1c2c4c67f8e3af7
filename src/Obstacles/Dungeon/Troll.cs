/*
 * Defines a dungeon enemy that sits fixed, spins slowly, flips between two stacked frames and
 * breaks into particles when hit, while also owning a separate rotating particle placed near it.
 * Load1 must run first; it loads the shared textures and derives frame size, bounds and the
 * centres of the first two particle textures. The constructor picks a frame index that selects
 * both the body texture and its matching companion particle, and SetLevel hands that companion to
 * the level. GetRekkt removes the companion along with the troll unless OnCollide has run first.
 */
using Faller_4.Particles;
using Faller_4.Players;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Faller_4.Obstacles.Dungeon
{
    class Troll : Obstacle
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
        private static Vector2[] ptcOrigins;


        private static int textureHeigth;
        private static int BoundsWidth;
        private static int BoundsHeight;

        private float rotation;
        private float frameDelay;
        private float nextFrame;
        private float rotChange;

        private int frame;

        private SpriteEffects effect;
        private RotatingParticle rot;
        /// <summary>
        /// Pre-increment indexing fills particles[0..6] from the paths ending in 1 to 7. Entries 0
        /// and 1 are the companion particles and entries 2 to 6 are the break debris.
        /// </summary>
        public static void Load1(ContentManager Content)
        {
            textures = new Texture2D[2];
            for (int i = 0; i < textures.Length;)
            {
                textures[i] = Content.Load<Texture2D>("Obstacles/Dungeon/Troll" + ++i);
            }

            particles = new Texture2D[7];
            for (int i = 0; i < particles.Length;)
            {
                particles[i] = Content.Load<Texture2D>("Obstacles/Dungeon/TPtc/" + ++i);
            }

            textureHeigth = textures[0].Height / 2;
            origin = new Vector2(textures[0].Width * 0.5f, textureHeigth * 0.5f);

            size = new Vector2(textures[0].Width * scale, textureHeigth * scale);
            halfSize = size * 0.5f;
            BoundsWidth = (int)size.X - 4;
            BoundsHeight = (int)size.Y;
            
            boundsOrigin = new Vector2(0.5f, 0.5f);
            minDistance = Vector2.Distance(Vector2.Zero, new Vector2(BoundsWidth, BoundsHeight)) + 50;

            // Only the first two particle textures get centre origins, one per body texture,
            // because frame indexes both arrays.
            ptcOrigins = new Vector2[2];
            for (int i = 0; i < ptcOrigins.Length; i++)
            {
                ptcOrigins[i] = new Vector2(particles[i].Width * 0.5f, particles[i].Height * 0.5f);
            }
        }
        private bool deleteRot = true;
        public Troll(float x, float y)
        {
            position = new Vector2(x, y);
            // frame indexes textures and is reused for particles and ptcOrigins, so those arrays
            // must cover every index textures.Length allows.
            frame = Stuff.RandomInt(textures.Length);
            texture = textures[frame];
            bounds = new Rectangle((int)(position.X - halfSize.X) + 8, (int)(position.Y - halfSize.Y), BoundsWidth, BoundsHeight);
            source = new Rectangle(0, 0, texture.Width, textureHeigth);

            rotation = Stuff.RandomRot();
            frameDelay = Stuff.RandomInt(175) + 150;
            nextFrame = Game1.Time + frameDelay;

            rotChange = Stuff.Random(0.02f) - 0.01f;

            effect = Stuff.RandomBool() ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            // The companion is built here but only added in SetLevel, which supplies the level. It
            // starts within 30 pixels of the troll and spins at its own random speed.
            rot = new RotatingParticle(particles[frame], new Vector2(position.X + Stuff.Random(60) - 30, position.Y + Stuff.Random(60) - 30),
                ptcOrigins[frame], Stuff.RandomRot(), scale, Stuff.Random(0.02f) - 0.01f);
        }

        public override void Update()
        {
            rotation += rotChange;
            if (Game1.Time > nextFrame)
            {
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

            // Moves the player's centre into the sprite's unrotated frame by turning it by
            // -rotation and reflecting it through the troll's position at the same distance, then
            // tests it against the axis-aligned bounds.
            float dir = (float)Math.Atan2(position.Y - plrBounds.Y, position.X - plrBounds.X) - rotation;
            plrBounds.X = position.X + (float)Math.Cos(dir) * distance;
            plrBounds.Y = position.Y + (float)Math.Sin(dir) * distance;
            
            return plrBounds.Collides(bounds);
        }

        public override void OnCollide()
        {
            // Cleared before GetRekkt so the companion particle stays in the level after the troll
            // breaks.
            deleteRot = false;

            // Three rounds over particles[2..6] give 15 debris pieces, skipping the two companion
            // textures.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 2; j < particles.Length; j++)
                {
                    Texture2D texture = particles[j];

                    level.AddParticle(new StraigthMovingParticle(texture, new Vector2(position.X + Stuff.Random(20) - 10, position.Y + Stuff.Random(20) - 10), new Vector2(Stuff.Random(3) - 1.5f, Stuff.Random(3) - 1.5f),
                    Stuff.RandomRot(), Stuff.Random(0.2f) + scale - 0.1f, Stuff.Random(0.05f), new Rectangle(0, 0, texture.Width, texture.Height)));
                }
            }

            // Plays the sound stored on Zombie, so Zombie's content must be loaded before a troll
            // can break.
            Zombie.neckSnap.Play();
            GetRekkt();
        }

        public override void SetLevel(Level belongTo)
        {
            base.SetLevel(belongTo);
            // The companion is added only after base.SetLevel, because level comes from that call.
            level.AddParticle(rot);
        }

        public override void GetRekkt()
        {
            base.GetRekkt();
            // While deleteRot is still true, any call also removes the companion.
            if (deleteRot)
                rot.GetRekkt();
        }

        public override ObsType GetObstacleType()
        {
            return ObsType.DungeonMob;
        }
    }
}
