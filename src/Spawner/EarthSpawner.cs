/*
 * Earth variant of the shared spawner. Next draws 0..12: Cow, Satellite, Astronaut and Train each
 * take three values (3/13), and Ship takes only the last value (1/13).
 */
using Faller_4.Obstacles;

namespace Faller_4.Spawner
{
    class EarthSpawner : CommonSpawner
    {
        public EarthSpawner()
        {
            SetObstacleAndEnergyValues(165, 80, 180, 50);
        }

        public override Faller_4.Obstacles.Obstacle Next(float camY)
        {
            int i = Stuff.RandomInt(13);
            if (i < 3)
            {
                return new Cow(spawnX, spawnY);
            }
            else if (i < 6)
            {
                return new Satellite(spawnX, spawnY);
            }
            else if (i < 9)
            {
                return new Astronaut(spawnX, spawnY);
            }
            else if (i < 12)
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
