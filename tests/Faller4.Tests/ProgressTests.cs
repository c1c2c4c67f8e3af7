/*
 * Tests that game progress survives a restart, using the shared game fixture and the saved files
 * under its data folder. Setting a counter on Stuff, finishing a mission step or calling
 * Database.SaveData writes a file, which GameFixture.ReadSaved checks by content. A later start is
 * imitated by clearing state in memory and calling the load methods again in start-up order. The
 * mission tests load a saved mission from an "amount:reward" string (with an extra kind field for
 * collisions), feed it game events and read back its text, done flag and saved form.
 */
using System.IO;
using System.Reflection;
using Faller_4;
using Faller_4.Missions;
using Faller_4.Obstacles;
using Faller_4.Screens;
using Xunit;

namespace Faller4.Tests
{
    [Collection("Game")]
    public class ProgressTests
    {
        readonly GameFixture game;

        public ProgressTests(GameFixture fixture) { game = fixture; }

        /// <summary>
        /// Keys such as "unlocked/usa" keep their slash, so the path points into a subfolder of the
        /// data folder.
        /// </summary>
        static string Saved(string name) { return Path.Combine(GameFixture.DataFolder, name); }

        [Fact]
        public void ProgressIsWrittenToTheFilesFolderAndReadBackOnTheNextStart()
        {
            game.ToMainMenu();
            // A counter saved twice in a row holds the second value on file at once.
            for (int i = 1; i <= 5; i++)
            {
                Stuff.Energy = i;
                Stuff.Energy = i * 10;
                // The file is read right after the second assignment, so for i = 3 it must already
                // hold "30" and not "3".
                Assert.Equal((i * 10).ToString(), File.ReadAllText(Saved("energy")));
            }
            Stuff.Energy = 321;
            Stuff.HumansKilled = 45678;
            Stuff.PlanetsDestroyed = 6;
            Stuff.TimesPlayed = 9;
            // "2:60" means two wins are still needed; one OnWin brings it to "1:60", which is
            // saved below and shows as "Crash 1 planet." after the restart.
            GameFixture.LoadMission(WinGamesMission.number, "2:60");
            Mission.OnWin(40000);
            Mission.SaveMission();
            Database.SaveData("unlocked/dunge", "1");
            GameFixture.ReadSaved("energy", s => s == "321");
            GameFixture.ReadSaved("killed", s => s == "45678");
            GameFixture.ReadSaved("destroyed", s => s == "6");
            GameFixture.ReadSaved("played", s => s == "9");
            GameFixture.ReadSaved("missions/data", s => s == "1:60");
            GameFixture.ReadSaved("unlocked/dunge", s => s == "1");
            // Any music value is accepted; it is kept to compare with the volume loaded after the
            // restart.
            string music = GameFixture.ReadSaved("settings/music", s => true);
            GameFixture.ReadSaved("version", s => s == "v1.3.2");

            // The next start begins with nothing in memory.
            foreach (string counter in new[] { "killed", "energy", "timesPlayed", "destroyed" })
            {
                // The private fields are cleared directly because setting the public properties
                // would also write 0 to the saved files. The field names differ from the file
                // names, for example timesPlayed against "played".
                FieldInfo field = typeof(Stuff).GetField(counter, BindingFlags.Static | BindingFlags.NonPublic);
                // ChangeType turns the int 0 into the field's own type, so SetValue does not fail
                // on a non-int field.
                field.SetValue(null, System.Convert.ChangeType(0, field.FieldType));
            }
            Stuff.Initialize(game.Game.Content);
            SettingsMenu.Load(game.Game.Content);
            SettingsMenu.Resize();
            // The screens are rebuilt so the select screen reads the saved unlock when it is
            // created.
            game.Game.RecreateScreens();

            // The stored "v1.3.2" matches the running version, so nothing is wiped.
            Assert.False(Stuff.IsNewVersion);
            Assert.Equal(321, Stuff.Energy);
            Assert.Equal(45678, Stuff.HumansKilled);
            Assert.Equal(6, Stuff.PlanetsDestroyed);
            Assert.Equal(9, Stuff.TimesPlayed);
            Assert.StartsWith("Mission: Crash 1 planet.", Mission.GetMissionText());
            Assert.True(GameFixture.Field<SelectScreen>(game.Game, "selectScreen").IsPlanetEnabled(4));
            Assert.Equal(float.Parse(music), SettingsMenu.MusicVolume);
        }

        [Fact]
        public void DifficultyGrowsWithPlanetsDestroyedAndStopsAtThree()
        {
            Stuff.PlanetsDestroyed = 4;
            Assert.Equal(1.32f, Stuff.Difficulty, 3);
            Assert.Equal(0.84f, Stuff.ThirdDifficulty, 3);
            // 100 planets lies far past the cap, so Difficulty stops at 3 and ThirdDifficulty at
            // 1.4.
            Stuff.PlanetsDestroyed = 100;
            Assert.Equal(3f, Stuff.Difficulty, 3);
            Assert.Equal(1.4f, Stuff.ThirdDifficulty, 3);
        }

        [Fact]
        public void MissingOrUnreadableSavedCountersLoadAsZero()
        {
            game.ToMainMenu();
            Stuff.TimesPlayed = 3;
            Stuff.HumansKilled = 77;
            // These reads confirm the files exist before one is spoiled and another is deleted.
            GameFixture.ReadSaved("killed", s => s == "77");
            GameFixture.ReadSaved("played", s => s == "3");
            File.WriteAllText(Saved("energy"), "lots");
            File.Delete(Saved("played"));

            // "lots" cannot be parsed and "played" is gone, so both load as 0. "killed" was not
            // touched and still loads as 77.
            Stuff.Initialize(game.Game.Content);
            Assert.Equal(0, Stuff.Energy);
            Assert.Equal(0, Stuff.TimesPlayed);
            Assert.Equal(77, Stuff.HumansKilled);
        }

        [Fact]
        public void AStoredVersionNotStartingWithVWipesSavedProgressButNotSettings()
        {
            game.ToMainMenu();
            // A stored version without a leading "v" counts as unreadable and triggers the wipe.
            File.WriteAllText(Saved("version"), "1.2");
            File.WriteAllText(Saved("energy"), "40");
            File.WriteAllText(Saved("unlocked/usa"), "1");
            File.WriteAllText(Saved("missions/amount"), "4");

            Stuff.Initialize(game.Game.Content);
            Assert.True(Stuff.IsNewVersion);
            Assert.Equal(0, Stuff.Energy);
            Assert.False(File.Exists(Saved("unlocked/usa")));
            Assert.False(File.Exists(Saved("missions/amount")));
            // A missing key reads back as "DATABASE_ERROR: " followed by the key, not as null.
            Assert.Equal("DATABASE_ERROR: missions/amount", Database.GetData("missions/amount"));
            // Only the files inside "unlocked" are deleted; the folder itself stays.
            Assert.True(Directory.Exists(Saved("unlocked")));
            Assert.True(File.Exists(Saved("settings/sound")));
            GameFixture.ReadSaved("version", s => s == "v1.3.2");
            GameFixture.ReadSaved("energy", s => s == "0");
        }

        [Fact]
        public void EachMissionCountsItsOwnEventAndIsDoneAtItsTarget()
        {
            GameFixture.LoadMission(KillHumansMission.number, "100:50");
            Mission.OnGainEnergy(1000);
            // OnGainEnergy is ignored by this mission, and OnWin(60) counts 60 humans, so 100
            // drops to 40. The next OnWin(50) goes past the remaining 40.
            Mission.OnWin(60);
            Assert.StartsWith("Mission: Kill 40 humans.", Mission.GetMissionText());
            Mission.OnWin(50);
            Assert.True(Mission.IsDone);
            Assert.EndsWith("(Mission complete, tap button for reward)", Mission.GetMissionText());

            GameFixture.LoadMission(PickupEnergyMission.number, "2:50");
            // This mission ignores wins and counts each energy pickup once, whatever its amount.
            Mission.OnWin(100000);
            Mission.OnGainEnergy(1000);
            Assert.False(Mission.IsDone);
            Mission.OnGainEnergy(1000);
            Assert.True(Mission.IsDone);

            GameFixture.LoadMission(WinGamesMission.number, "2:50");
            Mission.OnGainEnergy(1000);
            Mission.OnWin(1);
            Assert.False(Mission.IsDone);
            Mission.OnWin(1);
            Assert.True(Mission.IsDone);

            // The third field selects the obstacle kind; with 0, a Satellite does not count but a
            // Cow does.
            GameFixture.LoadMission(CrashAgainstMission.number, "1:50:0");
            Mission.OnCollide(new Satellite(0, 0));
            Assert.False(Mission.IsDone);
            Mission.OnCollide(new Cow(0, 0));
            Assert.True(Mission.IsDone);
        }

        [Fact]
        public void ASavedMissionLoadsBackAsTheSameTypeWithItsProgress()
        {
            GameFixture.LoadMission(CrashAgainstMission.number, "3:70:2");
            // One Astronaut collision lowers 3 to 2, and the reward and kind stay the same in the
            // saved "2:70:2".
            Mission.OnCollide(new Astronaut(0, 0));
            string text = Mission.GetMissionText();
            Assert.StartsWith("Mission: collide against 2 Astronauts.", text);
            Mission.SaveMission();
            GameFixture.ReadSaved("missions/data", s => s == "2:70:2");
            Mission.LoadMission();
            Assert.Equal(text, Mission.GetMissionText());
        }

        [Fact]
        public void AnUnreadableSavedMissionStartsAFreshOne()
        {
            // Neither number parses, so a new mission is made; its target must not be 0.
            GameFixture.LoadMission(KillHumansMission.number, "many:some");
            Assert.StartsWith("Mission: Kill ", Mission.GetMissionText());
            Assert.False(Mission.IsDone);
            Assert.DoesNotContain("Kill 0 ", Mission.GetMissionText());

            File.WriteAllText(Saved("missions/type"), "kill");
            Mission.LoadMission();
            Assert.StartsWith("Mission: ", Mission.GetMissionText());
            // After an unreadable type, the saved type is written again as a number.
            GameFixture.ReadSaved("missions/type", s => int.TryParse(s, out _));
        }

        [Fact]
        public void FinishDoneMissionNeitherPaysNorMovesOnBeforeTheMissionIsDone()
        {
            GameFixture.LoadMission(PickupEnergyMission.number, "1:40");
            int energy = Stuff.Energy, done = Mission.AmountDone;
            // With one pickup still open, FinishDoneMission returns false and changes neither the
            // energy, the count done nor the mission.
            Assert.False(Mission.FinishDoneMission());
            Assert.Equal(energy, Stuff.Energy);
            Assert.Equal(done, Mission.AmountDone);
            Assert.StartsWith("Mission: Pick up 1 Energy module.", Mission.GetMissionText());
        }
    }
}
