/*
 * A dungeon obstacle drawn as a slowly spinning two-frame sprite, picked from three textures, with
 * a rotated-rectangle collision test against the player's circle. Load1 must run before any Zombie
 * is built, because the constructor and Collides read its sizes. Update spins the sprite and
 * switches the animation frame on a per-zombie timer. On a hit, OnCollide scatters particles into
 * the level, plays the neck snap sound and calls GetRekkt. GetObstacleType reports DungeonMob, the
 * value CrashAgainstMission compares against.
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
    class Zombie : Obstacle
    {
        public static SoundEffect neckSnap;

        private static Texture2D[] textures;
        private static Texture2D[] particles;

        private static float minDistance;
        private static float scale = 1.75f;

        private static Vector2 size;
        private static Vector2 halfSize;

        private static Vector2 origin;
        private static Vector2 boundsOrigin;

        private static int textureHeigth;

        private static int BoundsWidth;
        private static int BoundsHeight;

        private Texture2D texture;
        
        private Rectangle bounds;
        private Rectangle source;

        private float rotation;
        
        private float frameDelay;
        private float nextFrame;
        private float rotChange;

        private SpriteEffects effect;

        public static void Load1(ContentManager Content)
        {
            textures = new Texture2D[3];
            for (int i = 0; i < textures.Length; )
                textures[i] = Content.Load<Texture2D>("Obstacles/Dungeon/Zombie" + (++i));

            particles = new Texture2D[9];
            for (int i = 0; i < particles.Length; )
                particles[i] = Content.Load<Texture2D>("Obstacles/Dungeon/ZPtc/" + (++i));

            neckSnap = Content.Load<SoundEffect>("Sounds/SFX/NeckSnap");

            // Each texture holds two frames stacked vertically, so one frame is half the texture's
            // height.
            textureHeigth = textures[0].Height / 2;

            origin = new Vector2(textures[0].Width * 0.5f, textureHeigth * 0.5f);
            size = new Vector2(textures[0].Width * scale, textureHeigth * scale);
            halfSize = size * 0.5f;

            // 16 pixels narrower than the scaled sprite; the constructor adds 8 to X so the box
            // stays centred.
            BoundsWidth = (int)(size.X)-16;
            BoundsHeight = (int)(size.Y);

            boundsOrigin = new Vector2(0.5f, 0.5f);

            // The bounds' diagonal plus 50 pixels, used as a quick reject distance in Collides
            // before any trigonometry.
            minDistance = (Vector2.Distance(Vector2.Zero, new Vector2(BoundsWidth, BoundsHeight)) + 50); 
        }

        public Zombie(float x, float y)
        {
            position = new Vector2(x, y);
            texture = textures[Stuff.RandomInt(textures.Length)];

            // Centred on position: X runs from position - halfSize.X + 8 to position + halfSize.X
            // - 8.
            bounds = new Rectangle((int)(position.X - halfSize.X)+8, (int)(position.Y - halfSize.Y), BoundsWidth, BoundsHeight);
            source = new Rectangle(0, 0, texture.Width, textureHeigth);

            rotation = Stuff.RandomRot();
            // The per-zombie frame delay and spin rate keep zombies from animating in step.
            frameDelay = Stuff.RandomInt(175) + 150;
            nextFrame = Game1.Time + frameDelay;
            rotChange = Stuff.Random(0.02f) - 0.01f;

            effect = Stuff.RandomBool()? SpriteEffects.None : SpriteEffects.FlipHorizontally;
        }

        public override void Update()
        {
            rotation += rotChange;
            
            if (Game1.Time > nextFrame)
            {
                // Advances from the scheduled time rather than from Game1.Time, which keeps a
                // steady frame rate; after a long pause, several frames pass in quick succession.
                nextFrame += frameDelay;
                source.Y += textureHeigth;

                // Tests exact equality: Y goes 0, then textureHeigth, then 2 × textureHeigth,
                // which wraps to 0. This needs every texture to have the first texture's height.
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
            Circle tmPlayer = player.GetBounds();
            float dist = Vector2.Distance(position, new Vector2(tmPlayer.X, tmPlayer.Y));

            if (dist > minDistance) return false;

            // Rotates the player's centre by -rotation about position, undoing the sprite's
            // rotation so the unrotated bounds can be tested. Atan2 is taken from player to
            // zombie, so the point lands on the opposite side of position; since bounds is centred
            // on position, the result is the same.
            float angle = (float)Math.Atan2(position.Y - tmPlayer.Y, position.X - tmPlayer.X) - rotation;

            tmPlayer.X = position.X + (float)Math.Cos(angle) * dist;
            tmPlayer.Y = position.Y + (float)Math.Sin(angle) * dist;

            return tmPlayer.Collides(bounds);
        }

        public override void OnCollide()
        {
            // A single random piece uses one of the first three particle textures.
            Texture2D pTexture = particles[ Stuff.RandomInt(3) ];
            
            level.AddParticle(new StraigthMovingParticle(pTexture,
                                                         new Vector2(position.X + Stuff.Random(20) - 10,
                                                                     position.Y + Stuff.Random(20) - 10)
                                                         , new Vector2( Stuff.Random(3) - 1.5f,
                                                                        Stuff.Random(3) - 1.5f ),
                                                         Stuff.RandomRot(),
                                                         Stuff.Random(0.2f) + scale - 0.1f,
                                                         Stuff.Random(0.05f),
                                                         new Rectangle(0, 0, pTexture.Width, pTexture.Height)));

            // Three rounds over textures 3 to 8 add 18 more, 19 particles in all. Each starts
            // within 10 pixels of position, with velocity components offset by -1.5.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 3; j < particles.Length; j++)
                {
                    pTexture = particles[j];

                    level.AddParticle(new StraigthMovingParticle(pTexture,
                                                         new Vector2(position.X + Stuff.Random(20) - 10,
                                                                     position.Y + Stuff.Random(20) - 10)
                                                         , new Vector2(Stuff.Random(3) - 1.5f,
                                                                        Stuff.Random(3) - 1.5f),
                                                         Stuff.RandomRot(),
                                                         Stuff.Random(0.2f) + scale - 0.1f,
                                                         Stuff.Random(0.05f),
                                                         new Rectangle(0, 0, pTexture.Width, pTexture.Height)));
                }
            }

            neckSnap.Play();
            GetRekkt();
        }

        public override ObsType GetObstacleType()
        {
            return ObsType.DungeonMob;
        }
    }
}
