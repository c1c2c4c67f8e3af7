/*
 * Mars variant of the shared spawner, with the same interval values as Earth. Next draws 0..10,
 * giving Satellite, Astronaut and Satellite2 3/11 each and Ship the remaining 2/11.
 */
using Faller_4.Obstacles;

namespace Faller_4.Spawner
{
    class MarsSpawner : CommonSpawner
    {
        public MarsSpawner()
        {
            SetObstacleAndEnergyValues(165, 80, 180, 50);
        }

        public override Faller_4.Obstacles.Obstacle Next(float camY)
        {
            int i = Stuff.RandomInt(11);
            if (i < 3)
            {
                return new Satellite(spawnX, spawnY);
            }
            else if (i < 6)
            {
                return new Astronaut(spawnX, spawnY);
            }
            else if (i < 9)
            {
                return new Satellite2(spawnX, spawnY);
            }
            else
            {
                return new Ship(spawnX, spawnY);
            }
        }
    }
}
