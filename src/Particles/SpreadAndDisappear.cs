/*
 * Throws a spinning sprite along a direction whose step slows geometrically. After a random delay
 * it fades out one alpha step per update and removes itself.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class SpreadAndDisappear : Particle
    {
        Texture2D texture;
        float scale, rotation, rotChange, timeStart, dirMult;
        bool alphaGoingDown;

        Color overColor;
        Vector2 dir, origin;

        public SpreadAndDisappear(Texture2D texture, Vector2 center, Vector2 origin, Vector2 dir, 
            float scale, Color overColor)
        {
            this.origin = origin;
            this.texture = texture;
            this.position = center;
            rotation = Stuff.RandomRot();
            rotChange = Stuff.Random(0.01f) - 0.005f;
            this.scale = scale;
            this.overColor = overColor;
            // Fading starts 1750 time units after creation, plus a further RandomInt(600).
            timeStart = Game1.Time + Stuff.RandomInt(600) + 1750;
            this.dir = dir;
            // A dirMult below 1 shrinks the step each update: with 0.97, a step of 10 becomes 9.7
            // and then about 9.41.
            dirMult = 0.96f + Stuff.Random(0.03f);
        }

        public override void Update()
        {
            if (alphaGoingDown)
            {
                overColor.A -= 1;
                // Fading from 255 to zero takes 255 updates. The fade flag is only set in the else
                // branch, so alpha starts dropping on the update after the delay passes.
                if (overColor.A == 0)
                    GetRekkt();
            }
            else
                alphaGoingDown = Game1.Time > timeStart;

            rotation += rotChange;
            position.X += dir.X;
            position.Y += dir.Y;
            dir.X *= dirMult;
            dir.Y *= dirMult;
        }

        public override void Draw(SpriteBatch batch)
        {
            batch.Draw(texture, position, null, overColor, rotation, origin, scale, SpriteEffects.None, 0);
        }
    }
}
