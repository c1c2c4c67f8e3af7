/*
 * A mission to win a number of games, shown to the player as crashing planets. OnWin1 counts one
 * per won game, and the state round-trips as "left:reward".
 */
using System;
using System.Text;

namespace Faller_4.Missions
{ 
    class WinGamesMission : Mission
    {
        public static int number = 2;
        private int gamesLeft;

        public WinGamesMission()
        {
            // With no missions done: 2 × 0.7 = 1.4 plus a Stuff.Random(1.7) term, truncated by the
            // cast.
            gamesLeft = (int)(Stuff.Random(1 + thirdDifficulty) + 2 * difficulty);
            reward = Stuff.RandomInt((int)(50 * thirdDifficulty)) + (int)(75 * thirdDifficulty);
        }

        public WinGamesMission(string savedData)
        {
            try
            {
                // Only the first colon splits the string; with no colon, both fields stay 0 and
                // the mission is not done.
                for (int i = 0; i < savedData.Length; i++)
                {
                    if (savedData[i] == ':')
                    {
                        gamesLeft = Convert.ToInt32(savedData.Substring(0, i));
                        reward = Convert.ToInt32(savedData.Substring(i + 1));
                        isDone = gamesLeft < 1;

                        break;
                    }
                }
            }
            catch
            {
                gamesLeft = (int)(Stuff.Random(1 + thirdDifficulty) + 2 * difficulty);
                reward = Stuff.RandomInt((int)(50 * thirdDifficulty)) + (int)(75 * thirdDifficulty);
            }
        }

        protected override void OnWin1(int killed)
        {
            if (!isDone)
            {
                // The killed count is ignored; each call counts as one game.
                gamesLeft--;
                isDone = gamesLeft < 1;
            }
        }

        protected override string GetText()
        {
            StringBuilder stuff = new StringBuilder("Mission: Crash ", 35);

            stuff.Append(gamesLeft);
            stuff.Append(" planet");

            if (gamesLeft != 1)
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
            return gamesLeft.ToString() + ':' + reward;
        }

        public override int GetInt()
        {
            return number;
        }
    }
}
