using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Faller_4;
using Faller_4.Scenarios;
using Faller_4.Screens;
using Microsoft.Xna.Framework;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCaseOrderer("Faller4.Tests.ByName", "Faller4.Tests")]

namespace Faller4.Tests
{
    /// <summary>
    /// One game for the whole test run, started as Activity1.OnCreate starts it (the activity
    /// becomes Game.Activity, then Game1 is created), stepped a frame at a time instead of Run.
    /// Saved progress goes to a fresh per-user data folder.
    /// </summary>
    public sealed class GameFixture
    {
        public static readonly string DataHome = Path.Combine(Path.GetTempPath(), "faller4-tests-" + Guid.NewGuid().ToString("N"));

        public Game1 Game { get; }

        public GameFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            Microsoft.Xna.Framework.Game.Activity = new Faller4_Android.Activity1();
            Game = new Game1();
            Game.RunOneFrame();
        }

        public static string DataFolder => Path.Combine(DataHome, "Faller4", "files");

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++) Game.RunOneFrame();
        }

        /// <summary> Presses and releases the finger at a point given in the game's virtual units. </summary>
        public void Tap(float x, float y)
        {
            Faller_4.TouchPanel.Press(new Vector2(x, y) * Game.transform.M11);
            Frames(1);
            Faller_4.TouchPanel.Release();
            Frames(1);
        }

        /// <summary> Drags the finger from one point to another, in the game's virtual units, and lifts it. </summary>
        public void Drag(float fromX, float fromY, float toX, float toY)
        {
            Faller_4.TouchPanel.Press(new Vector2(fromX, fromY) * Game.transform.M11);
            Frames(2);
            Faller_4.TouchPanel.Press(new Vector2(toX, toY) * Game.transform.M11);
            Frames(2);
            Faller_4.TouchPanel.Release();
            Frames(2);
        }

        /// <summary> Taps and releases the finger on alternate frames, which keeps a touch-steered player in place. </summary>
        public void Hover(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                if (i % 2 == 0) Faller_4.TouchPanel.Press(new Vector2(108, 300) * Game.transform.M11);
                else Faller_4.TouchPanel.Release();
                Frames(1);
            }
            Faller_4.TouchPanel.Release();
        }

        /// <summary> Reads a field the game keeps to itself, to look at what a screen shows. </summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public void Settle() { FramesUntil(() => !Field<bool>(Game, "isTransition")); }

        public void ToMainMenu()
        {
            Settle();
            if (SettingsMenu.IsOpen) SettingsMenu.Close();
            YesNoSign.IsOpen = false;
            Game.InstantChangeScreen(Game.GetMainMenu());
            Frames(1);
        }

        /// <summary> A select screen as built after a reset, scrolled to the top, reached from the main menu. </summary>
        internal SelectScreen ToFreshSelectScreen()
        {
            ToMainMenu();
            Game.RecreateScreens();
            Game.ChangeToSelectScreen();
            FramesUntil(() => Game.GetCurrentScreen() is SelectScreen);
            Settle();
            return (SelectScreen)Game.GetCurrentScreen();
        }

        /// <summary> Opens a planet's level, as tapping an unlocked planet does. </summary>
        public Level StartLevel(Scenario scenario)
        {
            Settle();
            YesNoSign.IsOpen = false;
            Game.ChangeToLevelScreen(scenario);
            FramesUntil(() => Game.GetCurrentScreen() is LevelScreen);
            Settle();
            return ((LevelScreen)Game.GetCurrentScreen()).GetLevel();
        }

        /// <summary> Taps to start the level and waits for the player's entry animation to end. </summary>
        public void StartFalling(Level level)
        {
            Tap(108, 300);
            FramesUntil(level.HasGameStarted);
        }

        /// <summary> Runs frames until the condition holds, failing after the given number. </summary>
        public void FramesUntil(Func<bool> condition, int max = 600)
        {
            for (int i = 0; i < max && !condition(); i++) Game.RunOneFrame();
            Assert.True(condition(), "the game did not get there in " + max + " frames");
        }

        /// <summary> Makes the given mission the current one, as a saved mission is loaded. </summary>
        public static void LoadMission(int type, string data)
        {
            File.WriteAllText(Path.Combine(DataFolder, "missions/type"), type.ToString());
            File.WriteAllText(Path.Combine(DataFolder, "missions/data"), data);
            Faller_4.Missions.Mission.LoadMission();
        }

        /// <summary> Reads a saved file and checks that it holds the text. </summary>
        public static string ReadSaved(string name, Func<string, bool> holds)
        {
            string file = Path.Combine(DataFolder, name);
            string text = File.Exists(file) ? File.ReadAllText(file) : null;
            Assert.True(text != null && holds(text), name + " was not saved as expected; it holds: " + (text ?? "nothing"));
            return text;
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    public class ByName : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.TestClass.Class.Name).ThenBy(t => t.TestMethod.Method.Name);
        }
    }
}
