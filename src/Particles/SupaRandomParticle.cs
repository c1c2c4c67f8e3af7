/*
 * Spawns a tinted square that drifts and shrinks each update. On a random schedule it jumps to a
 * new spot near its centre with a new colour, a smaller size and lower alpha, and after four jumps
 * the next deadline removes it. The colour source is static, so all instances take successive
 * colours from one shared sequence.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class SupaRandomParticle : Particle
    {
        static Texture2D square;
        static Vector2 origin;
        
        static RainbowChangingColor sharedColor = new RainbowChangingColor(8);
        float nextChange, scale, actualScale;
        Color color;
        byte timesLeft;
        Vector2 dir, center;

        public static void Load1()
        {
            square = Game1.game.Square;
            origin = new Vector2(0.5f, 0.5f);
        }

        public SupaRandomParticle(Vector2 center, float scale)
        {
            this.center = center;
            color = sharedColor.GetNextColor();
            color.A = 214;
            position = center;
            this.scale = scale;
            actualScale = scale;
            nextChange = Game1.Time + 300 + Stuff.RandomInt(400);
            // The four jumps set alpha to 204, 153, 102 and 51 in turn, because alpha uses
            // timesLeft before it is decremented.
            timesLeft = 4;
            dir = new Vector2(Stuff.Random(6) - 3, Stuff.Random(6) - 3);
        }

        public override void Update()
        {
            if (Game1.Time > nextChange)
            {
                if (timesLeft == 0)
                    GetRekkt();
                else
                {
                    color = sharedColor.GetNextColor();
                    color.A = (byte)(51 * timesLeft);
                    scale *= 0.8f;
                    actualScale = scale;
                    // The gaps get shorter as timesLeft falls: the first jump waits 4 × (100 +
                    // RandomInt(100)) and the last waits 1 × that amount.
                    nextChange = Game1.Time + timesLeft * (100 + Stuff.RandomInt(100));
                    --timesLeft;
                    // Each jump sets the position relative to the original centre, so the particle
                    // does not wander off across jumps.
                    position.X = center.X + Stuff.Random(40) - 20;
                    position.Y = center.Y + Stuff.Random(40) - 20;
                    dir.X = Stuff.Random(6) - 3;
                    dir.Y = Stuff.Random(6) - 3;
                }
            }

            position.X += dir.X;
            position.Y += dir.Y;

            // actualScale decays by 0.93 per update between jumps and is reset to the reduced
            // scale at each jump. After 10 updates it is about 48% of that scale.
            actualScale *= 0.93f;
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(square, position, null, color, 0, origin, actualScale, SpriteEffects.None, 0);
        }
    }
}
