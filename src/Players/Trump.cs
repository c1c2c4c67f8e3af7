/*
 * A player steered by touch: while the screen is touched it moves right 3 per update, otherwise
 * left, and it falls by defaultDownSpeed each update. Pressing against a wall raises a redness
 * counter that tints the sprite. Past 50 the counter shakes the sprite, past 80 it calls AddEnergy
 * with EnergyLossOnWall each update, and past 230 it calls KillPlayer. Away from walls the counter
 * drops by 1 per update. The instance owns an Obama particle that SetLevel adds to the level and
 * StartAnimation sets off. When the intro fall ends, GetRekkt is called on it and explosions are
 * spawned. Load1 sets the static sizes and must run first.
 */
using Faller_4.Cards;
using Faller_4.Particles;
using Faller_4.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Faller_4.Players
{
    internal class Trump : Player
    {
        private static float xtraY = 10f;
        private static Vector2 halfSize;
        private static Vector2 origin;
        private static Texture2D texture;
        private static float trumpMovementSpeed = 3f;

        private static float x;

        private static float camX;
        private static float maxX;
        
        private static float initialScale;

        private static int height;
        private static Color exclColor = Color.Firebrick;

        private Color overColor;

        private float rotation;
        private PlayerFire fire;
        private float scale;
        private Obama obama;

        private byte redity;

        public static void Load1(ContentManager Content)
        {
            texture = Content.Load<Texture2D>("Players/Trump");
            initialScale = 50f / texture.Width;

            origin = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);

            halfSize = origin * initialScale;

            // The drawn height is truncated to whole pixels and used for the explosion position.
            height = (int)(texture.Height * initialScale);

            x = Level.HalfWidth;
            xtraY += halfSize.Y;
            camX = Level.HalfWidth - halfSize.X;
            maxX = Level.Width - halfSize.X;
        }

        public Trump()
        {
            // Starts 65 above xtraY, the point where UpdateAnimation ends the intro.
            position = new Vector2(x, xtraY - 65f);
            overColor = Color.White;
            bounds = new Circle(position, halfSize.X);
            rotation = Stuff.RandomRot();
            fire = new PlayerFire(this);
            scale = initialScale;
            obama = new Obama();
        }

        public override void SetLevel(Level level, LevelScreen screen)
        {
            base.SetLevel(level, screen);
            level.AddParticle(obama);
        }
        public override void StartAnimation()
        {
            isAnimating = true;
            obama.GoNuts();
        }

        #region UPDATES!
        public override void Update()
        {
            position.Y += defaultDownSpeed;
            fire.Update();


            bool shouldIncreaseRed = false;
            // There is no speed ramp: the direction depends only on whether Input.IsTouched is set
            // during this update.
            if (Input.IsTouched)
            {
                position.X += trumpMovementSpeed;
                if (position.X > maxX)
                {
                    position.X = maxX;
                    shouldIncreaseRed = true;
                }
            } else
            {
                position.X -= trumpMovementSpeed;
                if (position.X < halfSize.X)
                {
                    position.X = halfSize.X;
                    shouldIncreaseRed = true;
                }
            }

            if (shouldIncreaseRed)
            {
                // Redness rises 2 per update at a wall and falls 1 away from it. Holding a wall
                // for 41 updates reaches 82 and starts the energy loss; 116 updates reach 232 and
                // call KillPlayer.
                redity += 2;
                if (redity > 80)
                {
                    AddEnergy(EnergyLossOnWall);
                    if (redity > 230)
                    {
                        level.KillPlayer();
                    }
                }

                // Lowering green and blue together shifts white toward red, so redity 100 gives
                // (255, 155, 155).
                overColor.G = (byte)(255 - redity);
                overColor.B = overColor.G;
            } else if (redity != 0)
            {
                // Cooling is half the heating rate, so the tint fades twice as slowly as it
                // builds.
                redity--;
                overColor.G = (byte)(255 - redity);
                overColor.B = overColor.G;
            }

            bounds.X = position.X;
            bounds.Y = position.Y;
            rotation += 0.15f;
        }


        public override void UpdateAnimation()
        {
            rotation += 0.15f;
            position.Y += defaultDownSpeed;
            if (position.Y > xtraY)
            {
                level.EndPlayerAnimation();

                // The big explosion is placed 25 below the Obama particle's center, in front, with
                // a small random tilt around zero and scale 2.33.
                obama.GetRekkt();
                Vector2 center = obama.GetCenter();
                center.Y += 25;
                level.AddFrontParticle(new ExplosionTwo(center,
                    Stuff.Random(0.6f) - 0.3f, 2.33f));

                // Six more explosions are spread across the level width, each 80 plus a random
                // amount below the player, with random tilt and size.
                for (int i = 0; i < 6; i++) {
                    level.AddParticle(new ExplosionThree(
                    new Vector2(Stuff.Random(Level.Width), position.Y + Stuff.Random(200f) + 80), Stuff.Random(0.6f) - 0.3f,
                    Stuff.Random(1.33f) + 0.7f));
                }
            }

            fire.Update();
        }
        public override void UpdateShrinking()
        {
            scale = (diePoint - position.Y) / shrinkStartHeight;
            fire.SetScale(scale);
            scale *= initialScale;
        }

        public override void SetDiePoint(int point)
        {
            diePoint = point - halfSize.Y;
            shrinkPoint = diePoint - shrinkStartHeight;
        }
        #endregion

        public override float GetCamY()
        {
            return position.Y - xtraY;
        }

        #region DRAWS
        public override void Draw(SpriteBatch batch)
        {

            Vector2 actualPos = position;
            if (redity > 50)
            {
                // The shake grows with redity above 50 and is divided by 120 plus a random amount.
                // For example, redity 150 over 170 gives about 0.59, applied on each axis with a
                // random sign.
                float valueX = (redity - 50) / (Stuff.Random(50f) + 120f);

                actualPos.X += valueX * (Stuff.RandomInt(2) * 2 - 1);
                actualPos.Y += valueX * (Stuff.RandomInt(2) * 2 - 1);
            }

            // The shake changes only the drawn position; bounds and the fire keep the real
            // position.
            batch.Draw(texture, actualPos, null, overColor, rotation, origin, scale, SpriteEffects.None, 0f);
            fire.Draw(batch);
        }

        public override void DrawAnimation(SpriteBatch batch)
        {
            Draw(batch);

        }
        #endregion

        public override Vector2 GetExplosionPos()
        {
            // The explosion point is one truncated drawn height below the sprite's center.
            return new Vector2(position.X, position.Y + height);
        }

        public override Card GetCard()
        {
            return new DefaultCard();
        }
    }
}
