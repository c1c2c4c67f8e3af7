/*
 * Shared-spawner variant whose obstacle and energy base gaps are both 170. Next draws 0..6: Cow,
 * Doge and Train get 2/7 each, and Ship gets 1/7.
 */
using Faller_4.Obstacles;

namespace Faller_4.Spawner
{
    class MemeSpawner : CommonSpawner
    {
        public MemeSpawner()
        {
            SetObstacleAndEnergyValues(170, 70, 170, 50);
        }

        public override Faller_4.Obstacles.Obstacle Next(float camY)
        {
            int i = Stuff.RandomInt(7);
            if (i < 2)
            {
                return new Cow(spawnX, spawnY);
            }
            else if (i < 4)
            {
                return new Doge(spawnX, spawnY);
            }
            else if (i < 6)
            {
                return new Train(spawnX, spawnY);
            }
            else
            {
                return new Ship(spawnX, spawnY);
            }
        }
    }
}
