/*
 * Base for level spawners: it holds the obstacle and energy arrays and the height at which
 * spawning stops, and leaves Update and Next to subclasses.
 */
using Faller_4.Powerups;

namespace Faller_4.Spawner
{
    public abstract class Spawner
    {
        protected static int ScreenHeight;
        /// <summary>
        /// Must run before any spawner update, since ScreenHeight stays 0 until then.
        /// </summary>
        public static void Resize()
        {
            ScreenHeight = Game1.ScreenHeight + 50;
        }

        protected bool enabled = true;
        protected float disableAt;
        protected Obstacles.ObstacleArray obstacles;
        protected EnergyArray powerups;

        public abstract void Update(float camY);
        public abstract Faller_4.Obstacles.Obstacle Next(float camY);

        public virtual void Initialize(Obstacles.ObstacleArray array, EnergyArray energyarr, float disableAt)
        {
            obstacles = array;
            // Stored one screen higher, because CommonSpawner compares it with spawnY, which
            // already adds a screen height.
            this.disableAt = disableAt - Game1.ScreenHeight;
            powerups = energyarr;
        }

        public void Disable()
        {
            enabled = false;
        }
    }
}
