/*
 * USA variant of the shared spawner. Next draws 0..99 and splits it into bands: Gun1 and Gun2 13%
 * each, Train, Satellite and AC 20% each, and Ship the last 14%.
 */
using Faller_4.Obstacles;

namespace Faller_4.Spawner
{
    class USASpawner : CommonSpawner
    {
        public USASpawner()
        {
            SetObstacleAndEnergyValues(165, 80, 180, 50);
        }

        public override Faller_4.Obstacles.Obstacle Next(float camY)
        {
            int i = Stuff.RandomInt(100); //Chance

            if (i < 13)
            {
                return new Gun1(spawnX, spawnY);
            }
            else if (i < 26)
            {
                return new Gun2(spawnX, spawnY);
            }
            else if (i < 46)
            {
                return new Train(spawnX, spawnY);
            }
            else if (i < 66)
            {
                return new Satellite(spawnX, spawnY);
            }
            else if (i < 86)
            {
                return new AC(spawnX, spawnY);
            }
            else
            {
                return new Ship(spawnX, spawnY);
            }
        }
    }
}
