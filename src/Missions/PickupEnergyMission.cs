/*
 * A mission to pick up a number of energy modules. OnGainEnergy1 counts one pickup per call, and
 * the state round-trips as "left:reward".
 */
using System;
using System.Text;

namespace Faller_4.Missions
{
    class PickupEnergyMission : Mission
    {
        public static int number = 1;
        private int energyLeft;

        public PickupEnergyMission()
        {
            // With no missions done: 8 × 0.7 = 5.6 truncates to give Stuff.RandomInt(5), plus a
            // base of (int)7.0 = 7.
            energyLeft = Stuff.RandomInt((int)(8 * thirdDifficulty)) + (int)(10 * difficulty);
            reward = Stuff.RandomInt((int)(50 * thirdDifficulty)) + (int)(75 * thirdDifficulty);
        }

        public PickupEnergyMission(string savedData)
        {
            try
            {
                // Only the first colon splits the string; with no colon, both fields stay 0 and
                // the mission is not done.
                for (int i = 0; i < savedData.Length; i++)
                {
                    if (savedData[i] == ':')
                    {
                        energyLeft = Convert.ToInt32(savedData.Substring(0, i));
                        reward = Convert.ToInt32(savedData.Substring(i + 1));
                        isDone = energyLeft < 1;
                        break;
                    }
                }
            }
            catch
            {
                energyLeft = Stuff.RandomInt((int)(8 * thirdDifficulty)) + (int)(10 * difficulty);
                reward = Stuff.RandomInt((int)(50 * thirdDifficulty)) + (int)(75 * thirdDifficulty);
            }
        }

        protected override void OnGainEnergy1(int amount)
        {
            if (!isDone)
            {
                // Counts calls, not the amount passed in.
                energyLeft--;
                // Only the exact step to 0 marks it done; the string constructor already marks a
                // saved value below 1 as done.
                isDone = energyLeft == 0;
            }
        }

        protected override string GetText()
        {
            StringBuilder stuff = new StringBuilder("Mission: Pick up ", 35);

            stuff.Append(energyLeft);
            stuff.Append(" Energy module");

            if (energyLeft != 1)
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
            return (energyLeft).ToString()+':'+(reward);
        }

        public override int GetInt()
        {
            return number;
        }
    }
}
