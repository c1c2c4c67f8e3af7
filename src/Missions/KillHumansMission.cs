/*
 * A mission to kill a running total of humans over won games. OnWin1 subtracts each game's kill
 * count, and the state round-trips as "left:reward".
 */
using System;
using System.Text;

namespace Faller_4.Missions
{   
    class KillHumansMission : Mission
    {
        public static int number = 0;
        private int leftToKill;

        public KillHumansMission()
        {         
            // With no missions done: 24500 plus Stuff.RandomInt(24500).
            leftToKill = Stuff.RandomInt((int)(35000 * thirdDifficulty)) + (int)(35000 * difficulty);
            reward = Stuff.RandomInt((int)(50 * thirdDifficulty)) + (int)(75 * thirdDifficulty);
        }

        public KillHumansMission(string savedData)
        {
            try
            {
                // Only the first colon splits the string; with no colon, both fields stay 0 and
                // the mission is not done.
                for (int i = 0; i < savedData.Length; i++)
                {
                    if (savedData[i] == ':')
                    {
                        leftToKill = Convert.ToInt32(savedData.Substring(0, i));
                        reward = Convert.ToInt32(savedData.Substring(i + 1));
                        isDone = leftToKill < 1;

                        break;
                    }
                }
            }
            catch
            {
                // The fallback base uses 5000 instead of 35000 times difficulty, so a recovered
                // mission needs fewer kills.
                leftToKill = Stuff.RandomInt((int)(35000 * thirdDifficulty)) + (int)(5000 * difficulty);
                reward = Stuff.RandomInt((int)(50 * thirdDifficulty)) + (int)(75 * thirdDifficulty);
            }
        }

        protected override void OnWin1(int killed)
        {
            if (!isDone)
            {
                leftToKill -= killed;

                // Clamping to 0 keeps the text from showing a negative count after an overshoot.
                if (leftToKill < 1)
                {
                    leftToKill = 0;
                    isDone = true;
                }
            }
        }

        protected override string GetText()
        {
            StringBuilder stuff = new StringBuilder("Mission: Kill ", 35);

            stuff.Append(leftToKill);
            stuff.Append(" human");

            // Any count other than 1, including 0, gets the plural.
            if (leftToKill != 1)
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
            return leftToKill.ToString() + ':' + reward;
        }

        public override int GetInt()
        {
            return number;
        }
    }
}
