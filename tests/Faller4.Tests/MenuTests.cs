/*
 * These tests cover the main menu, settings, reset, select screen, stats and mission menus through
 * the shared GameFixture. They tap and drag at points in virtual units, then check static game
 * state (Stuff, SettingsMenu, YesNoSign, Mission), private fields read by reflection, and the
 * files saved under the fixture's data folder. Because the game is shared, most tests begin with
 * ToMainMenu or ToFreshSelectScreen to start from a known screen.
 */
using System.IO;
using System.Linq;
using Faller_4;
using Faller_4.Missions;
using Faller_4.Particles;
using Faller_4.Scenarios;
using Faller_4.Screens;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace Faller4.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        // Places in the game's virtual units, as the screens lay them out on a 216 x 384 view.
        const float yesX = 146, noX = 70, signY = 227;

        readonly GameFixture game;

        public MenuTests(GameFixture fixture) { game = fixture; }

        static T Field<T>(object owner, string name) { return GameFixture.Field<T>(owner, name); }

        static string Saved(string name) { return Path.Combine(GameFixture.DataFolder, name); }

        [Fact]
        public void SettingsSlidersApplyWhileDraggedAndAreSavedAndLoadedAgain()
        {
            game.ToMainMenu();
            // (110, 286) on the main menu opens the settings.
            game.Tap(110, 286);
            Assert.True(SettingsMenu.IsOpen);

            // The sound slider is at Y 126, music at 144 and the third slider at 162. The asserted
            // values are the values at each drag's end point.
            game.Drag(100, 126, 119, 126);
            Assert.Equal(0.5f, SoundEffect.MasterVolume, 2);
            // While the music slider is dragged sounds follow it; once it is let go they are back
            // at the sound slider's value.
            game.Drag(100, 144, 87.5f, 144);
            Assert.Equal(0.25f, SettingsMenu.MusicVolume, 2);
            Assert.Equal(0.5f, SoundEffect.MasterVolume, 2);
            // Dragging the third slider to X 182 sets the game's transitionSpeed to 5. It is saved
            // as 1 in settings/walls.
            game.Drag(100, 162, 182, 162);
            Assert.Equal(5f, Field<float>(game.Game, "transitionSpeed"), 2);

            game.Tap(108, 279);
            Assert.False(SettingsMenu.IsOpen);
            // The expected texts use float.ToString, so they match however the current culture
            // formats the saved floats.
            GameFixture.ReadSaved("settings/sound", s => s == 0.5f.ToString());
            GameFixture.ReadSaved("settings/music", s => s == 0.25f.ToString());
            GameFixture.ReadSaved("settings/walls", s => s == 1f.ToString());

            // Load and then Resize read the saved files back. Music stays 0.25 and sounds stay
            // 0.5, which shows the dragged music value did not overwrite the sound volume.
            SettingsMenu.Load(game.Game.Content);
            SettingsMenu.Resize();
            Assert.Equal(0.25f, SettingsMenu.MusicVolume, 2);
            Assert.Equal(0.5f, SoundEffect.MasterVolume, 2);
        }

        [Fact]
        public void SettingsMusicAtZeroTurnsSongsOffAndAMissingSettingIsSavedWithItsDefault()
        {
            game.ToMainMenu();
            game.Tap(110, 286);
            // Dragging the music slider far left, to X 30, turns songs off. Dragging it back to
            // 106.4 turns them on again.
            game.Drag(60, 144, 30, 144);
            Assert.False(Stuff.allowPlaySongs);
            game.Drag(60, 144, 106.4f, 144);
            Assert.True(Stuff.allowPlaySongs);
            game.Tap(108, 279);

            GameFixture.ReadSaved("settings/walls", s => true);
            // With the walls file deleted, Load writes it again with the default 0.7.
            File.Delete(Saved("settings/walls"));
            SettingsMenu.Load(game.Game.Content);
            SettingsMenu.Resize();
            GameFixture.ReadSaved("settings/walls", s => s == 0.7f.ToString());
        }

        [Fact]
        public void ResetAsksTwiceThenWipesProgressButNotSettings()
        {
            game.ToMainMenu();
            Stuff.Energy = 500;
            Stuff.HumansKilled = 99;
            // A made-up unlock file that a reset should remove.
            File.WriteAllText(Saved("unlocked/usa"), "1");
            object selectBefore = Field<object>(game.Game, "selectScreen");

            game.Tap(110, 286);
            // (108, 190) in the settings is reset, and it opens the yes/no sign. No closes the
            // sign and changes nothing.
            game.Tap(108, 190);
            Assert.True(YesNoSign.IsOpen);
            game.Tap(noX, signY);
            Assert.False(YesNoSign.IsOpen);
            Assert.Equal(500, Stuff.Energy);

            game.Tap(108, 190);
            // The first Yes only asks again: the sign stays open and energy is untouched. The
            // second Yes wipes the progress.
            game.Tap(yesX, signY);
            Assert.True(YesNoSign.IsOpen);
            Assert.Equal(500, Stuff.Energy);
            game.Tap(yesX, signY);
            Assert.False(YesNoSign.IsOpen);

            Assert.Equal(0, Stuff.Energy);
            Assert.Equal(0, Stuff.HumansKilled);
            Assert.False(File.Exists(Saved("unlocked/usa")));
            // The version file and the settings survive the reset, while the select screen is
            // rebuilt and the main menu is shown.
            Assert.True(File.Exists(Saved("version")));
            Assert.True(File.Exists(Saved("settings/sound")));
            Assert.NotSame(selectBefore, Field<object>(game.Game, "selectScreen"));
            Assert.IsType<MainMenuScreen>(game.Game.GetCurrentScreen());
            GameFixture.ReadSaved("energy", s => s == "0");
        }

        [Fact]
        public void SelectScreenOpensFromStartScrollsGoesBackAndStartsAnUnlockedPlanet()
        {
            game.ToMainMenu();
            game.Game.RecreateScreens();
            // (108, 205) on the main menu opens the select screen, and (20, 15) there goes back.
            game.Tap(108, 205);
            game.FramesUntil(() => game.Game.GetCurrentScreen() is SelectScreen);
            game.Settle();

            game.Tap(20, 15);
            game.FramesUntil(() => game.Game.GetCurrentScreen() is MainMenuScreen);
            game.Settle();
            game.Tap(108, 205);
            game.FramesUntil(() => game.Game.GetCurrentScreen() is SelectScreen);
            game.Settle();

            var select = (SelectScreen)game.Game.GetCurrentScreen();
            // Dragging the finger up 100 units scrolls the select screen's camY by 100.
            game.Drag(20, 300, 20, 200);
            Assert.Equal(100f, Field<float>(select, "camY"), 2);

            // At camY 100, this tap lands on Earth, which is unlocked, and it opens Earth's level.
            game.Tap(58, 20);
            game.FramesUntil(() => game.Game.GetCurrentScreen() is LevelScreen);
            Assert.IsType<Earth>(Field<Scenario>(((LevelScreen)game.Game.GetCurrentScreen()).GetLevel(), "scenario"));
        }

        [Fact]
        public void UnlockTakesTheEnergyOnlyWhenThereIsEnoughAndNoClosesTheSign()
        {
            // Deleting the saved unlock makes Mars, planet 1, locked again on the fresh select
            // screen.
            File.Delete(Saved("unlocked/mars"));
            var select = game.ToFreshSelectScreen();
            var particles = Field<System.Collections.Generic.List<Particle>>(Field<ParticleArray>(select, "particles"), "array");

            Stuff.Energy = 100;
            // (110, 275) is the locked Mars. Tapping it opens a sign offering the unlock for 250
            // Energy.
            game.Tap(110, 275);
            Assert.True(YesNoSign.IsOpen);
            var signTexts = (string[])typeof(YesNoSign).GetField("texts", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            Assert.Equal(new[] { "Unlock planet", "for 250 Energy?", "You have 100", "Energy." }, signTexts);
            game.Tap(yesX, signY);
            Assert.False(YesNoSign.IsOpen);
            // With 100 Energy, Yes closes the sign but takes nothing. It shows a TextUpDisappear
            // particle instead, and Mars stays locked.
            Assert.Equal(100, Stuff.Energy);
            Assert.Contains(particles, p => p is TextUpDisappear);
            Assert.False(select.IsPlanetEnabled(1));

            Stuff.Energy = 300;
            game.Tap(110, 275);
            game.Tap(yesX, signY);
            // With 300 Energy the unlock costs 250, leaving 50. It also saves unlocked/mars and
            // starts an explosion particle.
            Assert.Equal(50, Stuff.Energy);
            GameFixture.ReadSaved("unlocked/mars", s => s == "1");
            Assert.Contains(particles, p => p is UnlockExplosionParticle);
            // The unlock animation can take up to 1500 frames. The screen then scrolls so its camY
            // is 275 minus 0.4 of the screen height.
            game.FramesUntil(() => !Field<bool>(select, "unlockingNew"), 1500);
            Assert.True(select.IsPlanetEnabled(1));
            Assert.Equal(275 - Game1.ScreenHeight * 0.4f, Field<float>(select, "camY"), 1);

            float camY = Field<float>(select, "camY");
            // Subtracting camY turns planet 2's position, 430, into a screen point. No closes that
            // sign without a charge.
            game.Tap(70, 430 - camY);
            Assert.True(YesNoSign.IsOpen);
            game.Tap(noX, signY);
            Assert.False(YesNoSign.IsOpen);
            Assert.Equal(50, Stuff.Energy);
            Assert.False(select.IsPlanetEnabled(2));
        }

        [Fact]
        public void StatsMenuShowsTheSavedCounters()
        {
            Stuff.HumansKilled = 1234;
            Stuff.Energy = 56;
            Stuff.TimesPlayed = 10;
            Stuff.PlanetsDestroyed = 3;
            var select = game.ToFreshSelectScreen();
            // Counts which of planets 0 to 4 are enabled, to match the stats menu's "Unlocked
            // Planets" line.
            int unlocked = Enumerable.Range(0, 5).Count(select.IsPlanetEnabled);

            // The stats button sits 55 units above the bottom of the select screen, and (125, 320)
            // closes the menu again.
            game.Tap(170, Game1.ScreenHeight - 55);
            var stats = Field<DataMenu>(select, "infoMenu");
            game.FramesUntil(() => !stats.IsMoving);
            Assert.True(stats.IsOpen);
            Assert.Equal("Humans killed:\n1234", Field<string>(stats, "killText"));
            Assert.Equal("Energy gained:\n56", Field<string>(stats, "energyText"));
            Assert.Equal("Times Played:\n10", Field<string>(stats, "playText"));
            Assert.Equal("Planets boomed:\n3", Field<string>(stats, "destroyText"));
            // 3 planets destroyed out of 10 plays shows as 30%.
            Assert.Equal("You won: 30%", Field<string>(stats, "percentText"));
            Assert.Equal("Unlocked\nPlanets: " + unlocked, Field<string>(stats, "discoverText"));

            game.Tap(125, 320);
            game.FramesUntil(() => !stats.IsMoving);
            Assert.False(stats.IsOpen);
        }

        [Fact]
        public void MissionMenuPaysADoneMissionAndMovesOn()
        {
            game.ToMainMenu();
            // Mission type 1 with data "0:77" shows "Pick up 0 Energy modules" and counts as done,
            // so collecting it pays 77.
            File.WriteAllText(Saved("missions/type"), "1");
            File.WriteAllText(Saved("missions/data"), "0:77");
            var select = game.ToFreshSelectScreen();
            int energy = Stuff.Energy, done = Mission.AmountDone;
            Assert.True(Mission.IsDone);

            game.Tap(170, Game1.ScreenHeight - 105);
            var missions = Field<MissionMenu>(select, "missionMenu");
            game.FramesUntil(() => !missions.IsMoving);
            Assert.True(missions.IsOpen);
            Assert.StartsWith("Mission: Pick up 0 Energy modules.", Field<string>(missions, "missionsText").Replace('\n', ' '));

            // (117, 284) in the mission menu collects the done mission. It pays the reward, adds
            // one to the completed count, saves the count and replaces the saved mission type.
            game.Tap(117, 284);
            Assert.Equal(energy + 77, Stuff.Energy);
            Assert.Equal(done + 1, Mission.AmountDone);
            Assert.False(Mission.IsDone);
            Assert.Equal("Completed: " + (done + 1), Field<string>(missions, "doneText"));
            GameFixture.ReadSaved("missions/amount", s => s == (done + 1).ToString());
            GameFixture.ReadSaved("missions/type", s => s != "1");
        }
    }
}
