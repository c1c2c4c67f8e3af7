/*
 * A mission to collide with a set number of obstacles of one randomly chosen ObsType. Mission
 * forwards each collision to OnCollide1, which counts down only on a matching type. GetSaveData
 * writes the state as "left:reward:type" and the string constructor reads it back; if parsing
 * throws, that constructor rolls fresh values with its own formulas.
 */
using Faller_4.Obstacles;
using System;
using System.Text;

namespace Faller_4.Missions
{ 
    class CrashAgainstMission : Mission
    {
        public static int number = 3;
        
        private int left;
        private Obstacle.ObsType type;

        public CrashAgainstMission()
        {
            int min = 4;

            // Nested, so a planet widens the pool only if the previous one is enabled: the bound
            // passed to Stuff.RandomInt goes 4, 6, 8, 9.
            if (screen.IsPlanetEnabled(2))
            {
                min = 6;

                if (screen.IsPlanetEnabled(3))
                {
                    min = 8;

                    if (screen.IsPlanetEnabled(4))
                        min = 9;
                }
            }

            type = (Obstacle.ObsType)Stuff.RandomInt(min);
            left = (int)(Stuff.Random(0.4f + thirdDifficulty) + 1.4f * difficulty);
            // With no missions done, thirdDifficulty is 0.7: the base is (int)66.5 = 66, plus
            // Stuff.RandomInt(45).
            reward = Stuff.RandomInt((int)(65 * thirdDifficulty)) + (int)(95 * thirdDifficulty);
        }

        public CrashAgainstMission(string savedData)
        {
            try
            {
                bool foundOne = false;
                int start = 0;

                // The first colon ends left, the second ends reward, and the rest is the type
                // number. With fewer colons no exception is thrown, and fields not reached keep
                // their defaults.
                for (int i = 0; i < savedData.Length; i++)
                {
                    if (savedData[i] == ':')
                    {
                        //Switch from one to two
                        if (foundOne)
                        {
                            type = (Obstacle.ObsType)Convert.ToInt32(savedData.Substring(i + 1));
                            reward = Convert.ToInt32(savedData.Substring(start, i-start));
                            // Uses the left value parsed at the first colon, so a saved count of 0
                            // or less loads as done.
                            isDone = left < 1;

                            break;
                        }
                        else
                        {
                            left = Convert.ToInt32(savedData.Substring(0, i));
                            start = i + 1;
                            foundOne = true;
                        }
                    }
                }
            }
            catch
            {
                // Reached on any exception, such as a part that is not an integer or a null
                // savedData.
                type = (Obstacle.ObsType)Stuff.RandomInt(3);
                left = (int)(Stuff.Random(1 + thirdDifficulty) + 2 * difficulty);
                reward = Stuff.RandomInt((int)(50 * thirdDifficulty)) + (int)(75 * thirdDifficulty);
            }
        }

        protected override void OnCollide1(Obstacle obstacle)
        {
            if ( (!isDone) && (obstacle.GetObstacleType() == type) )
            {
                left--;
                isDone = (left < 1);
            }
        }

        protected override string GetText()
        {
            StringBuilder stuff = new StringBuilder("Mission: collide against ", 35);

            stuff.Append(left);
            stuff.Append(' ');
            stuff.Append(type.ToString());

            // Pluralises by appending 's' to the enum name, including for a count of 0.
            if (left != 1)
                stuff.Append('s');

            stuff.Append(". Reward: ");
            stuff.Append(reward);
            stuff.Append(" Energy.");

            if (isDone)
                stuff.Append(completeText);
            
            return stuff.ToString();
        }

        protected override string GetSaveData()
        {
            // Same order the string constructor parses: count, reward, then the enum's integer
            // value.
            return left.ToString() + ':' + reward + ':' + (int)type;
        }

        public override int GetInt()
        {
            return number;
        }
    }
}
