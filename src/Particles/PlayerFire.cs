/*
 * Keeps a fire effect pinned to a player's centre. Its Update replaces the inherited one and only
 * copies that position each frame, and SetScale lets the caller resize it.
 */
using Faller_4;
using Faller_4.Players;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Faller_4.Particles
{
    class PlayerFire : FireStill
    {
        Player follow;

        public PlayerFire(Player follow) : base(follow.GetCenterPos(), 1, 0)
        {
            this.follow = follow;
        }

        public override void Update()
        {
            position = follow.GetCenterPos();
        }

        public void SetScale(float value)
        {
            scale = value;
        }
    }
}
