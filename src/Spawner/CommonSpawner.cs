/*
 * Spawns obstacles and energy pickups ahead of a falling camera; subclasses differ only in the
 * obstacle types they pick. Each Update compares camY with two thresholds, nextSpawn and
 * nextEnergy. When one is passed, an item is placed one spawn-screen below the camera and the
 * threshold moves on by a random interval. Subclass constructors set the interval ranges through
 * SetObstacleAndEnergyValues, Initialize scales them by difficulty, and Next builds the obstacle
 * at spawnX, spawnY.
 */
using System;
using Microsoft.Xna.Framework;
using Faller_4.Obstacles;
using Faller_4.Powerups;

namespace Faller_4.Spawner
{
    abstract class CommonSpawner : Spawner
    {
        protected float nextSpawn;
        protected float nextEnergy;

        protected float spawnX;
        protected float spawnY;
        protected float oldSpawnY;
        protected float OldSpawnX;

        float obsdelta;
        float obsstart;
        float enedelta;
        float enestart;
        int startX;
        int deltaX;

        public override void Update(float camY)
        {
            if (enabled)
            {
                if (camY > nextSpawn)
                {
                    // The offset from startX is 30 up to 30+deltaX, on a random side; with
                    // HalfWidth 240 that gives x in 20..210 or 270..460.
                    spawnX = (Stuff.Random(deltaX) + 30) * (Stuff.RandomInt(2) * 2 - 1) + startX;
                    // Rejects the spot if its sideways jump from the last obstacle exceeds
                    // two-thirds of the vertical gap since it: a gap of 100 and a jump of 80 gives
                    // 120 > 100, so it waits a shorter random step and keeps the old x.
                    if (camY + Spawner.ScreenHeight - spawnY < Math.Abs(OldSpawnX - spawnX) * 1.5f)
                    {
                        nextSpawn += Stuff.Random(obsdelta);
                        spawnX = OldSpawnX;
                    }
                    else
                    {
                        oldSpawnY = spawnY;
                        spawnY = camY + Spawner.ScreenHeight;
                        obstacles.Add(Next(camY));
                        nextSpawn += Stuff.Random(obsdelta) + obsstart;
                        if (spawnY > disableAt)
                        {
                            Disable();
                        }
                        OldSpawnX = spawnX;
                    }
                }
                if (camY > nextEnergy)
                {
                    nextEnergy += Stuff.Random(enedelta) + enestart;
                    float X;
                    // Energy goes to the opposite half: midway between spawnX and the right edge,
                    // or between the left edge and spawnX.
                    if (spawnX < Level.HalfWidth)
                    {
                        X = (spawnX + Level.Width) * 0.5f;
                    }
                    else
                    {
                        X = spawnX * 0.5f;
                    }
                    X += Stuff.Random(20) - 10;
                    powerups.AddEnergy(new Energy(X,
                        camY + Spawner.ScreenHeight + Stuff.Random(15) - 7.5f));
                }
            }
        }

        /// <summary>
        /// The intervals are scaled in place, so SetObstacleAndEnergyValues must run first, and
        /// each further call scales them again.
        /// </summary>
        public override void Initialize(ObstacleArray array, EnergyArray energyarr, float disableAt)
        {
            base.Initialize(array, energyarr, disableAt);
            startX = Level.HalfWidth;
            deltaX = Level.HalfWidth - 50;

            float c = Stuff.ThirdDifficulty;
            if (c > 1) c = 1;
            enedelta *= c;
            enestart *= c;

            // 0 planets gives 1.3, so obstacles are sparser; 18 gives 0.8, and the factor tends
            // toward 0.55.
            c = 6.75f / (Stuff.PlanetsDestroyed + 9) + 0.55f;
            obsdelta *= c;
            obsstart *= c;
        }

        protected void SetObstacleAndEnergyValues(float ObstacleStart, float ObstacleDelta, float EnergyStart, float EnergyDelta)
        {
            obsstart = ObstacleStart;
            obsdelta = ObstacleDelta;
            enestart = EnergyStart;
            enedelta = EnergyDelta;
        }
    }
}
