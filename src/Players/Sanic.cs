/*
 * A player steered by the accelerometer. Each Update it falls by defaultDownSpeed, shifts sideways
 * with the device's X tilt, loses energy while pressed against a side wall, and spins. Load1
 * derives the static sizes and limits from the texture drawn 50 wide and must run before any
 * instance is built. Each instance owns a PlayerFire that it updates and draws, and a
 * GottaGoFaster banner that SetLevel adds to the level and StartAnimation activates. OnOpen and
 * OnQuit start and stop accelerometer input.
 */
using Faller_4.Particles;
using Faller_4.Screens;
using Faller_4.Cards;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Players
{
    internal class Sanic : Player
    {
        public static Texture2D sanicTexture;
        public static Texture2D goFaster;
        private static float Width;
        private static float Heigth;

        private static float initialScale;
        private static float minX;
        private static float maxX;
        private static float x;
        private static float xtraY = 10f;
        public static Vector2 halfSize;
        public static Vector2 origin;
        private static Vector2 halfGoFaster;
        private Color overColor;

        private float rotation;
        private float scale;
        private PlayerFire fire;
        private GottaGoFaster particle;
        
        public static void Load1(ContentManager Content)
        {
            sanicTexture = Content.Load<Texture2D>("Players/Sanic");
            // This scale draws the texture 50 wide, so a 200-wide texture gives 0.25.
            initialScale = 50f / sanicTexture.Width;

            goFaster = Content.Load<Texture2D>("Generic/GottaGoFaster");

            origin = new Vector2(sanicTexture.Width * 0.5f, sanicTexture.Height * 0.5f);
            halfGoFaster = new Vector2(goFaster.Width * 0.5f, goFaster.Height * 0.5f);

            // Half the drawn size is used for the collision radius and the side limits.
            halfSize = origin * initialScale;
            minX = halfSize.X;
            maxX = Level.Width - minX;
            x = Level.HalfWidth;
            // xtraY becomes 10 plus half the drawn height. GetCamY returns a camera Y that
            // distance less than the player's Y, and the intro ends once the player passes it.
            xtraY += halfSize.Y;
            Width = sanicTexture.Width * initialScale;
            Heigth = sanicTexture.Height * initialScale;
        }
        public Sanic()
        {
            scale = initialScale;
            // Starts 65 above the point where UpdateAnimation hands control back to the level.
            position = new Vector2(x, xtraY - 65f);
            overColor = Color.White;
            bounds = new Circle(position, halfSize.X);
            rotation = Stuff.RandomRot();
            fire = new PlayerFire(this);
            // The banner starts just past the left edge at Y 80 and ends just past the right edge.
            // At 0.00025 per deltaTime unit it takes 4000 units, sinking 1.333 per update.
            particle = new GottaGoFaster(goFaster, new Vector2(-halfGoFaster.X, 80f),
                Level.Width + halfGoFaster.X, 0.00025f, 1.333f);
        }

        public override void SetLevel(Level level, LevelScreen screen)
        {
            base.SetLevel(level, screen);
            level.AddParticle(particle);
        }

        public override void OnQuit()
        {
            Input.StopAcc();
        }
        public override void OnOpen()
        {
            Input.StartAcc();
        }
        public override void StartAnimation()
        {
            isAnimating = true;
            particle.Activate();
        }

        #region UPDATES!
        public override void Update()
        {
            position.Y += defaultDownSpeed;
            fire.Update();

            // Tilt is scaled by -10, so a positive reading moves left; AccX 0.3 moves 3 units
            // left.
            float valueAcc = Input.AccX() * -10f;

            position.X += valueAcc;
            // Only the wall being moved toward is checked: moving right tests maxX, otherwise the
            // left limit halfSize.X, which equals minX. Each update spent clamped against a wall
            // costs 10 energy.
            if (valueAcc > 0f)
            {
                if (position.X > maxX)
                {
                    position.X = maxX;
                    AddEnergy(-10);
                } 
            } else if (position.X < halfSize.X)
            {
                position.X = halfSize.X;
                AddEnergy(-10);
            } 

            // Keeps the collision circle on the sprite after the move.
            bounds.X = position.X;
            bounds.Y = position.Y;
            rotation += 0.15f;
        }


        public override void UpdateAnimation()
        {
            // Falls and spins like Update but without steering, and tells the level the intro is
            // over once past xtraY.
            rotation += 0.15f;
            position.Y += defaultDownSpeed;
            if (position.Y > xtraY)
            {
                level.EndPlayerAnimation();
            }

            fire.Update();
        }
        public override void UpdateShrinking()
        {
            // The ratio goes from 1 at shrinkPoint to 0 at diePoint. Halfway between, the fire
            // gets 0.5 and the sprite gets 0.5 * initialScale.
            scale = (diePoint - position.Y) / shrinkStartHeight;
            fire.SetScale(scale);
            scale *= initialScale;
        }

        public override void SetDiePoint(int point)
        {
            // Raises the die point by half the drawn height, and shrinking starts
            // shrinkStartHeight before it.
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
            batch.Draw(sanicTexture, position, null, overColor, rotation, origin, scale, SpriteEffects.None, 0f);
            fire.Draw(batch);
        }

        public override void DrawAnimation(SpriteBatch batch)
        {
            Draw(batch);
        }

        #endregion

        public override Vector2 GetExplosionPos()
        {
            // The explosion point is one full drawn height below the sprite's center.
            return new Vector2(position.X, position.Y + Heigth);
        }

        public override Card GetCard()
        {
            return new AccelCard();
        }
    }
}
