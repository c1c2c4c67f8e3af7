/*
 * Static hub for the single active mission. Screens call the static On* methods, which forward to
 * the current mission's virtual handlers; subclasses count down and set isDone. SetMissionMenu
 * must run first, because it stores the menu and screen and LoadMission sets current, which every
 * other static call dereferences. Progress lives in the Database under three keys: the mission's
 * own save string, its type number, and the count of finished missions. That count also sets the
 * difficulty used for new missions.
 */
using Faller_4.Obstacles;
using Faller_4.Screens;
using System;

namespace Faller_4.Missions
{
    abstract class Mission
    {
        private static int amountDone;
        private const string databaseData = "missions/data", databaseType = "missions/type",
                             databaseAmount = "missions/amount";

        protected static MissionMenu menu;
        protected static Mission current;
        protected static SelectScreen screen;

        protected static float difficulty;
        protected static float thirdDifficulty;

        protected bool isDone;
        protected const string completeText = " (Mission complete, tap button for reward)";
        protected int reward;

        public static int AmountDone { get { return amountDone; } }

        protected abstract string GetSaveData();
        public abstract int GetInt();

        public static void SetDifficulty(int missionsDone)
        {
            // Example: 4 missions done gives sqrt 2 × 0.275 = 0.55, so difficulty is 1.25 and
            // thirdDifficulty is 0.70 + 0.183 ≈ 0.883. With 0 done, both are 0.70.
            float sqrt = (float)Math.Sqrt(missionsDone) * 0.275f;

            difficulty = 0.70f + sqrt;
            thirdDifficulty = 0.70f + sqrt/3;
        }

        public static void SetMissionMenu(MissionMenu menu, SelectScreen screen1)
        {
            screen = screen1;
            Mission.menu = menu;
            LoadMission();
        }

        public static void OnWin(int killed)
        {
            current.OnWin1(killed);
        }

        public static void OnGainEnergy(int amount)
        {
            current.OnGainEnergy1(amount);
        }

        public static void OnCollide(Obstacle obstacle)
        {
            current.OnCollide1(obstacle);
        }

        public static void OnObstacleEvade(Obstacle obstacle)
        {
            current.OnObstacleEvade1(obstacle);
        }

        public static bool IsDone { get { return current.isDone; } }

        public static string GetMissionText()
        {
            return current.GetText();
        }

        public static void Update()
        {
            menu.SetMissionText(current.GetText());
            // Saves on every call, so progress is stored before the mission finishes.
            SaveMission();
        }

        public static void ChangeMission()
        {
            // With no current mission, the sentinel -1 lets the first roll through; otherwise it
            // rerolls until the type differs from the current one.
            int mission = current == null? -1 : current.GetInt(), theMission = mission;
            
            while ( theMission == mission)
                theMission = Stuff.RandomInt(4);

            // Matches each subclass's static number: 0 kill humans, 1 pick up energy, 2 win games,
            // 3 crash against.
            if (theMission == KillHumansMission.number)
                current = new KillHumansMission();
            else if (theMission == PickupEnergyMission.number)
                current = new PickupEnergyMission();
            else if (theMission == WinGamesMission.number)
                current = new WinGamesMission();
            else if (theMission == CrashAgainstMission.number)
                current = new CrashAgainstMission();

            menu.SetMissionText(current.GetText());
            SaveMission();
        }

        public static void LoadMission()
        {
            if (Database.DoesDataExist(databaseAmount))
            {
                try
                {
                    // A stored count that is not an integer resets to 0 instead of failing.
                    amountDone = Convert.ToInt32(Database.GetData(databaseAmount));
                }
                catch { amountDone = 0; }
            }
            else amountDone = 0;

            SetDifficulty(amountDone);
            menu.SetMissionsDone(amountDone);

            if (Database.DoesDataExist(databaseData) && Database.DoesDataExist(databaseType))
            {
                int type;

                // An unreadable type falls back to a fresh random mission; an unreadable data
                // string is handled inside each subclass constructor.
                try { type = Convert.ToInt32(Database.GetData(databaseType)); }
                catch
                {
                    ChangeMission();
                    return;
                }

                string data = Database.GetData(databaseData);

                if (type == KillHumansMission.number) current = new KillHumansMission(data);
                else if (type == PickupEnergyMission.number) current = new PickupEnergyMission(data);
                else if (type == WinGamesMission.number) current = new WinGamesMission(data);
                else if (type == CrashAgainstMission.number) current = new CrashAgainstMission(data);

                menu.SetMissionText(current.GetText());
                // Writes the loaded mission back, so values rolled by a subclass's fallback
                // replace the bad save.
                SaveMission();
            }
            else ChangeMission();
        }

        public static void SaveMission()
        {
            Database.SaveData(databaseData, current.GetSaveData());
            Database.SaveData(databaseType, current.GetInt().ToString());
        }

        public static bool FinishDoneMission()
        {
            if (current.isDone)
            {
                amountDone++;
                // The count is saved and the difficulty recomputed before ChangeMission, so the
                // replacement mission is rolled at the new difficulty.
                Database.SaveData(databaseAmount, amountDone.ToString());
                Stuff.Energy += current.MissionReward;
                menu.SetMissionsDone(amountDone);
                SetDifficulty(amountDone);
                screen.OnMissionDone();
                ChangeMission();

                return true;
            }

            return false;
        }

        protected abstract string GetText();

        public bool IsMissionDone { get { return isDone; } }
        public int MissionReward { get { return reward; } }

        protected virtual void OnWin1(int killed) { }
        protected virtual void OnGainEnergy1(int amount) { }
        protected virtual void OnCollide1(Obstacle obstacle) { }
        protected virtual void OnObstacleEvade1(Obstacle obstacle) { }
    }
}
