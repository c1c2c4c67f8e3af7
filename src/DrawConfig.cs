/*
 * Holds the position, scale, rotation and tint for one sprite draw.
 */
using Microsoft.Xna.Framework;

namespace Faller_4
{
    struct DrawConfig
    {
        public Vector2 pos;
        public float scale, rot;
        public Color color;
    }
}
