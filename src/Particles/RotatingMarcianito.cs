/*
 * Adds steady spin on top of the inherited dancing behaviour. Update runs the base update first
 * and then advances rotation by rotChange, and AddRotChange can raise or lower that rate over
 * time.
 */
using Faller_4;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class RotatingMarcianito : DancingMarcianito
    {
        float rotChange;

        public RotatingMarcianito(Vector2 center, float rotation, float scale, float rotChange) : 
            base(center, rotation, scale)
        {
            this.rotChange = rotChange;
        }

        public override void Update()
        {
            base.Update();
            rotation += rotChange;
        }

        public void AddRotChange(float val)
        {
            rotChange += val;
        }

        public float GetRotChange()
        {
            return rotChange;
        }
    }
}
