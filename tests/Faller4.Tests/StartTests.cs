/*
 * Tests the game's start-up. They check that it reaches the main menu with the current version
 * saved and that a version change opens a what's-new popup until its close button is tapped. They
 * also check that the load-error screen wraps its message to the screen width. The last test
 * starts the built game as a separate dotnet process with its own data folder and waits for it to
 * save settings and keep running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Faller_4;
using Faller_4.Screens;
using Xunit;

namespace Faller4.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture fixture) { game = fixture; }

        [Fact]
        public void GameLoadsAllContentAndOpensTheMainMenu()
        {
            Assert.IsType<MainMenuScreen>(game.Game.GetCurrentScreen());
            // ReadSaved returns the file's content after its check, so the exact version can be
            // compared here.
            Assert.Equal("v1.3.2", GameFixture.ReadSaved("version", s => s.StartsWith("v")));
        }

        [Fact]
        public void ANewVersionShowsWhatsNewUntilItsCloseButtonIsTapped()
        {
            game.ToMainMenu();
            // Any stored version other than the current one makes Initialize mark a new version,
            // so a fresh main menu opens the popup.
            File.WriteAllText(Path.Combine(GameFixture.DataFolder, "version"), "v1.0");
            Stuff.Initialize(game.Game.Content);
            var menu = new MainMenuScreen();
            menu.Resize();
            game.Game.InstantChangeScreen(menu);
            Assert.True(GameFixture.Field<bool>(menu, "showingVersionMenu"));

            // A tap away from the close button must be taken by the popup and start no screen
            // transition.
            game.Tap(108, 205);
            Assert.False(GameFixture.Field<bool>(game.Game, "isTransition"));
            // The close button sits 93 pixels below the middle of the screen; tapping it also
            // saves the current version.
            game.Tap(108, Game1.HalfHeigth - 125 + 218);
            Assert.False(GameFixture.Field<bool>(menu, "showingVersionMenu"));
            GameFixture.ReadSaved("version", s => s == "v1.3.2");
        }

        [Fact]
        public void TheLoadErrorScreenShowsTheErrorWrappedToTheScreen()
        {
            game.Settle();
            Screen before = game.Game.GetCurrentScreen();
            var screen = new LoadErrorScreen(new Exception(new string('x', 200)));
            game.Game.InstantChangeScreen(screen);
            // One frame is drawn so the screen builds its wrapped text.
            game.Frames(1);
            string text = GameFixture.Field<string>(screen, "text");
            Assert.Contains("ERROR LOADING", text);
            // Wrapping only adds line breaks, so all 200 characters of the message must remain.
            Assert.Equal(200, text.Count(c => c == 'x'));
            float charWidth = Game1.game.PressStartFont.MeasureString("0").X * 0.275f;
            // Each line may reach one character past the screen width less the 20-pixel margin.
            Assert.All(text.Split('\n'), line => Assert.True(line.Length * charWidth <= Game1.ScreenWidth - 20 + charWidth));
            game.Game.InstantChangeScreen(before);
        }

        [Fact]
        public void TheLauncherActivityStartsTheGame()
        {
            // A new temporary folder per run keeps the started game's saves apart from the
            // fixture's data folder.
            string home = Path.Combine(Path.GetTempPath(), "faller4-start-" + System.Guid.NewGuid().ToString("N"));
            var start = new ProcessStartInfo("dotnet", "Faller4.dll") { WorkingDirectory = System.AppContext.BaseDirectory };
            start.Environment["XDG_DATA_HOME"] = home;
            // OpenAL Soft then uses its null output, so sound can load without an audio device.
            start.Environment["ALSOFT_DRIVERS"] = "null";
            using Process process = Process.Start(start);
            try
            {
                // The last file the start writes is the wall-speed setting, saved by SettingsMenu.Load
                // after the font, the sounds and most of the textures have loaded.
                string walls = Path.Combine(home, "Faller4", "files", "settings", "walls");
                // Polls every 100 ms for up to 300 rounds, about 30 seconds, and stops early if
                // the file appears or the process exits.
                for (int i = 0; i < 300 && !File.Exists(walls) && !process.HasExited; i++) System.Threading.Thread.Sleep(100);
                Assert.True(File.Exists(walls), "the started game saved no settings");
                // The extra wait catches a game that crashes soon after saving its settings.
                System.Threading.Thread.Sleep(1500);
                Assert.False(process.HasExited, "the started game stopped");
            }
            finally
            {
                // Kill(true) also ends any child processes so none outlive the test.
                if (!process.HasExited) process.Kill(true);
            }
        }
    }
}
