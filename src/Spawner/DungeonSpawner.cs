/*
 * Dungeon variant of the shared spawner with tighter obstacle intervals; Next picks Zombie,
 * Skeleton or Troll, with odds of one in three each.
 */
using Faller_4.Obstacles.Dungeon;
using Faller_4.Obstacles;

namespace Faller_4.Spawner
{
    class DungeonSpawner : CommonSpawner
    {
        public DungeonSpawner()
        {
            SetObstacleAndEnergyValues(150, 70, 180, 50);
        }

        public override Obstacle Next(float camY)
        {
            int i = Stuff.RandomInt(3);
            if (i == 0)
            {
                return new Zombie(spawnX, spawnY);
            }
            else if (i == 1)
            {
                return new Skeleton(spawnX, spawnY);
            }
            else
            {
                return new Troll(spawnX, spawnY);
            }
        }
    } 
}
