/*
 * These tests cover the level screen through the shared GameFixture. Two Earth subclasses shorten
 * the shaft or replace its spawner, so a fall can be steered into a known obstacle, energy module
 * or planet. Each test starts a level, steers by pressing and releasing the stub touch or by
 * setting the accelerometer's test tilt, and then checks private level state read by reflection,
 * static counters and saved files. All tests share one game and run one after another in name
 * order, so a test resets any static it changes, such as TestTilt or the accelerometer
 * calibration.
 */
using System;
using System.Collections.Generic;
using Faller_4;
using Faller_4.Cards;
using Faller_4.Missions;
using Faller_4.Obstacles;
using Faller_4.Particles;
using Faller_4.Players;
using Faller_4.Powerups;
using Faller_4.Scenarios;
using Faller_4.Screens;
using Microsoft.Devices.Sensors;
using Microsoft.Xna.Framework;
using Xunit;

namespace Faller4.Tests
{
    /// <summary> Earth with a shaft short enough to fall all the way down, and nothing spawned in it. </summary>
    internal class ShortEarth : Earth
    {
        public ShortEarth(int shaftHeight)
        {
            // This runs after Earth's constructor, so it overrides Earth's own shaft height.
            height = shaftHeight;
            // With the spawner disabled, nothing is placed in the shaft, and only the planet at
            // the bottom can end the fall.
            spawner.Disable();
        }
    }

    /// <summary> Earth whose spawner puts one thing a little under the player once the fall starts. </summary>
    internal class EarthWithOneAhead : Earth
    {
        public EarthWithOneAhead(bool energy, int shaftHeight = 0)
        {
            // This replaces the spawner that Earth's constructor set up.
            spawner = new OneAhead(energy);
            // A height of 0 keeps Earth's own shaft length.
            if (shaftHeight > 0) height = shaftHeight;
        }

        class OneAhead : Faller_4.Spawner.Spawner
        {
            readonly bool energy;

            public OneAhead(bool energy) { this.energy = energy; }

            /// <summary>
            /// The first update while enabled puts one Energy or one Cow at the level's centre X,
            /// 100 units under camY. It then disables itself, so each level gets exactly one such
            /// thing. A player held at the centre falls straight into it.
            /// </summary>
            public override void Update(float camY)
            {
                if (!enabled) return;
                if (energy) powerups.AddEnergy(new Energy(Level.HalfWidth, camY + 100));
                else obstacles.Add(new Cow(Level.HalfWidth, camY + 100));
                Disable();
            }

            /// <summary>
            /// Returning null means this spawner hands out no obstacles through Next.
            /// </summary>
            public override Obstacle Next(float camY) { return null; }
        }
    }

    [Collection("Game")]
    public class LevelTests
    {
        readonly GameFixture game;

        public LevelTests(GameFixture fixture) { game = fixture; }

        static T Field<T>(object owner, string name) { return GameFixture.Field<T>(owner, name); }

        LevelScreen Screen => (LevelScreen)game.Game.GetCurrentScreen();

        /// <summary>
        /// Reads the private list named "array" inside the ParticleArray field given by name, such
        /// as "overParticles".
        /// </summary>
        static List<Particle> Particles(Level level, string array) { return Field<List<Particle>>(Field<ParticleArray>(level, array), "array"); }

        /// <summary> Taps until the level gives way to the select screen (taps count after the end text's wait). </summary>
        SelectScreen TapThroughTheEnd()
        {
            // Each check taps once, which takes two frames. That gives at most 400 taps before
            // FramesUntil fails the test.
            game.FramesUntil(() =>
            {
                game.Tap(108, 300);
                return game.Game.GetCurrentScreen() is SelectScreen;
            }, 400);
            game.Settle();
            return (SelectScreen)game.Game.GetCurrentScreen();
        }

        /// <summary>
        /// Each row gives a planet name and every obstacle type that planet may spawn. The test
        /// then requires that all spawned obstacles come from that set.
        /// </summary>
        public static IEnumerable<object[]> Planets()
        {
            yield return new object[] { "Earth", new[] { Obstacle.ObsType.Cow, Obstacle.ObsType.Satellite, Obstacle.ObsType.Astronaut, Obstacle.ObsType.Train, Obstacle.ObsType.Ship } };
            yield return new object[] { "Mars", new[] { Obstacle.ObsType.Satellite, Obstacle.ObsType.Astronaut, Obstacle.ObsType.Ship } };
            yield return new object[] { "Memeland", new[] { Obstacle.ObsType.Cow, Obstacle.ObsType.Doge, Obstacle.ObsType.Train, Obstacle.ObsType.Ship } };
            yield return new object[] { "USA", new[] { Obstacle.ObsType.Gun, Obstacle.ObsType.Train, Obstacle.ObsType.Satellite, Obstacle.ObsType.AC, Obstacle.ObsType.Ship } };
            yield return new object[] { "Dungeon", new[] { Obstacle.ObsType.DungeonMob } };
        }

        [Theory]
        [MemberData(nameof(Planets))]
        public void ALevelOnEachPlanetStartsSteersSpawnsItsObstaclesAndRunsItsTimer(string planet, Obstacle.ObsType[] types)
        {
            // Any name not matched above, here "Dungeon", builds DungeonQuest.
            Scenario scenario = planet switch
            {
                "Earth" => new Earth(),
                "Mars" => new Mars(),
                "Memeland" => new MemeLand(),
                "USA" => new USA(),
                _ => new DungeonQuest()
            };
            Level level = game.StartLevel(scenario);
            // TimesPlayed is read before the fall starts, because starting the fall is what adds
            // one to it.
            int played = Stuff.TimesPlayed;
            game.StartFalling(level);
            Assert.Equal(played + 1, Stuff.TimesPlayed);

            // Holding the finger (or tilting the right edge down) goes right; letting go (or the
            // other tilt) goes left.
            Player player = level.GetPlayer();
            // Only Memeland is steered by tilt in this test; the other planets use the touch stub.
            bool tilt = planet == "Memeland";
            float x = player.GetCenterPos().X;
            // An X tilt of -0.3 matches holding the right arrow key in the accelerometer stub,
            // which reads as tilting the right edge down.
            if (tilt) Accelerometer.TestTilt = new Vector2(-0.3f, 0);
            else Faller_4.TouchPanel.Press(new Vector2(108, 300) * game.Game.transform.M11);
            game.Frames(30);
            Assert.True(player.GetCenterPos().X > x, "did not go right");
            x = player.GetCenterPos().X;
            if (tilt) Accelerometer.TestTilt = new Vector2(0.3f, 0);
            else Faller_4.TouchPanel.Release();
            game.Frames(40);
            Assert.True(player.GetCenterPos().X < x, "did not go left");
            // The tilt is reset so that later tests, which run in the same game, read no leftover
            // tilt.
            Accelerometer.TestTilt = Vector2.Zero;

            // Both lists are private fields reached through reflection. At this point the level
            // has fallen for 70 frames, and its spawner has placed obstacles and energy.
            var obstacles = Field<List<Obstacle>>(Field<ObstacleArray>(level, "obstacles"), "array");
            Assert.NotEmpty(obstacles);
            Assert.All(obstacles, o => Assert.Contains(o.GetObstacleType(), types));
            Assert.NotEmpty(Field<List<Energy>>(Field<EnergyArray>(level, "energyArray"), "array"));
            // A positive timer bar width shows the level's timer is running.
            Assert.True(Field<Vector2>(Screen, "timerBarSize").X > 0);
            Assert.True(level.GetCamY() > 100);
        }

        [Fact]
        public void EnergyPickedUpFillsThePowerBarAndCountsForTheMission()
        {
            Level level = game.StartLevel(new EarthWithOneAhead(true));
            // The mission is loaded after the level screen opens. From "3:50", the mission text
            // asserted below reads "Pick up 2" once one module is taken.
            GameFixture.LoadMission(PickupEnergyMission.number, "3:50");
            float emptyBar = Screen.GetPowerScreenPos().X;
            game.StartFalling(level);
            game.FramesUntil(() =>
            {
                // Hover alternates press and release, which keeps the player at the centre so it
                // falls onto the energy placed 100 units below.
                game.Hover(2);
                return level.GetPlayer().EnergyAmount > 0;
            });
            // One picked-up module adds 0.1 to the player's energy, checked to 3 decimals.
            Assert.Equal(0.1f, level.GetPlayer().EnergyAmount, 3);
            Assert.StartsWith("Mission: Pick up 2 Energy modules.", Mission.GetMissionText());
            game.Hover(200);
            // After another 200 frames, the power marker should sit 16.7 units right of where it
            // was before the pickup. A precision of 0 compares the two values rounded to whole
            // units.
            Assert.Equal(emptyBar + 16.7f, Screen.GetPowerScreenPos().X, 0);
        }

        [Fact]
        public void HittingAnObstacleLosesAndCountsTheCrash()
        {
            Level level = game.StartLevel(new EarthWithOneAhead(false));
            // This loads a crash mission. The text asserted below ("collide against 2 Cows") shows
            // the crash into the cow counted once.
            GameFixture.LoadMission(CrashAgainstMission.number, "3:90:0");
            int destroyed = Stuff.PlanetsDestroyed;
            game.StartFalling(level);
            game.FramesUntil(() =>
            {
                game.Hover(2);
                return level.HasCollidedObstacle();
            });
            Assert.StartsWith("Mission: collide against 2 Cows.", Mission.GetMissionText());
            // A crash puts a CenteredBlinkingText among the level's over-particles.
            Assert.Contains(Particles(level, "overParticles"), p => p is CenteredBlinkingText);

            TapThroughTheEnd();
            Assert.False(LevelScreen.WonLastOne());
            // A loss does not change the destroyed-planets counter.
            Assert.Equal(destroyed, Stuff.PlanetsDestroyed);

            // In a short shaft the camera is held at the bottom, so it pans back a distance that is
            // no whole number of steps; the end is still a loss. The power line stays dark while a
            // bar above it drains.
            level = game.StartLevel(new EarthWithOneAhead(false, 420));
            // The energy is added, and 100 frames run, before the fall starts. Then the crash
            // happens with the player already above the power line.
            level.GetPlayer().AddEnergy(8000);
            game.Frames(100);
            game.StartFalling(level);
            game.FramesUntil(() =>
            {
                game.Hover(2);
                return level.HasCollidedObstacle();
            });
            // Two more frames let the screen update its colours after the crash before they are
            // read.
            game.Frames(2);
            Assert.True(Screen.HasEnoughEnergy());
            // After the crash, the power line's colour matches the screen's dark colour, even
            // though HasEnoughEnergy is true.
            Assert.Equal(Field<Color>(Screen, "darkColor"), Field<Color>(Screen, "minLineColor"));
            TapThroughTheEnd();
            Assert.False(LevelScreen.WonLastOne());
        }

        /// <summary> Earth's spawner, noting where each obstacle is put. </summary>
        class NotingSpawner : Faller_4.Spawner.EarthSpawner
        {
            /// <summary>
            /// Each entry is the spawn point the spawner holds at the moment Next is called.
            /// </summary>
            public readonly List<Vector2> Spawned = new List<Vector2>();

            public override Obstacle Next(float camY)
            {
                // The point is noted before base.Next runs, so it records the position the
                // obstacle being returned is placed at.
                Spawned.Add(new Vector2(spawnX, spawnY));
                return base.Next(camY);
            }
        }

        [Fact]
        public void EachObstacleIsSpawnedBelowTheLastByAtLeastOneAndAHalfTimesTheirSideOffset()
        {
            Level level = game.StartLevel(new Earth());
            var spawner = new NotingSpawner();
            // The spawner is fed the level's own arrays and a shaft of 60000. It is then updated
            // directly, without frames, in steps of 3 up to camY 50000, which is about 16,667
            // updates.
            spawner.Initialize(Field<ObstacleArray>(level, "obstacles"), Field<EnergyArray>(level, "energyArray"), 60000);
            for (float camY = 0; camY < 50000; camY += 3) spawner.Update(camY);

            Assert.True(spawner.Spawned.Count > 100);
            for (int i = 1; i < spawner.Spawned.Count; i++)
            {
                Vector2 last = spawner.Spawned[i - 1], next = spawner.Spawned[i];
                // The downward gap must be at least 1.5 times the sideways gap. For example,
                // obstacles 40 units apart in X must be at least 60 units apart in Y.
                Assert.True(next.Y - last.Y >= Math.Abs(next.X - last.X) * 1.5f, "obstacle " + i + " is too close to the one before");
            }
        }

        [Fact]
        public void ReachingThePlanetWithEnoughEnergyDestroysItAndRewards()
        {
            var select = game.ToFreshSelectScreen();
            // Scrolling the select screen down 100 units here lets the end of the test check that
            // a win returns the scroll to the top.
            game.Drag(20, 300, 20, 200);
            Level level = game.StartLevel(new ShortEarth(700));
            long killed = Stuff.HumansKilled;
            int destroyed = Stuff.PlanetsDestroyed, energy = Stuff.Energy;
            game.StartFalling(level);
            // The energy is added once the fall has started, so the player reaches the planet with
            // enough energy to destroy it.
            level.GetPlayer().AddEnergy(8000);
            game.FramesUntil(() =>
            {
                game.Hover(2);
                // "hasCollided" turns true when the fall ends at the planet; HasCollidedObstacle
                // staying false shows no obstacle caused it.
                return Field<bool>(level, "hasCollided");
            }, 800);

            Assert.False(level.HasCollidedObstacle());
            Assert.Equal(destroyed + 1, Stuff.PlanetsDestroyed);
            // The kill count added for one destroyed planet must fall within 30000 to 44999.
            Assert.InRange(Stuff.HumansKilled - killed, 30000, 44999);
            Assert.InRange(Stuff.Energy - energy, 13, 19);
            Assert.Contains(Particles(level, "overParticles"), p => p is HumansKilledCounterParticle);
            // On a win the level swaps its planet texture for the scenario's PlanetDestroyed
            // texture.
            Assert.Same(Field<Scenario>(level, "scenario").PlanetDestroyed, Field<object>(level, "planetTexture"));
            GameFixture.ReadSaved("destroyed", s => s == (destroyed + 1).ToString());

            Assert.Same(select, TapThroughTheEnd());
            Assert.True(LevelScreen.WonLastOne());
            // After a win the same select screen comes back, scrolled to the top.
            Assert.Equal(0f, Field<float>(select, "camY"));
        }

        [Fact]
        public void ReachingThePlanetUnderThePowerLineShrinksAndLoses()
        {
            Level level = game.StartLevel(new ShortEarth(700));
            int destroyed = Stuff.PlanetsDestroyed, energy = Stuff.Energy;
            game.StartFalling(level);
            game.FramesUntil(() =>
            {
                game.Hover(2);
                return Field<bool>(level, "hasCollided");
            }, 800);

            // Without added energy the player reaches the planet under the power line. It then
            // shrinks below a scale of 0.1, and neither counter moves.
            Assert.True(Field<bool>(level, "isShrinking"));
            Assert.True(Field<float>(level.GetPlayer(), "scale") < 0.1f);
            Assert.Equal(destroyed, Stuff.PlanetsDestroyed);
            Assert.Equal(energy, Stuff.Energy);
            Assert.Contains(Particles(level, "overParticles"), p => p is SmokeParticle);
        }

        [Fact]
        public void PauseStopsTheLevelAndResumesAfterACountdownOrLeaves()
        {
            Level level = game.StartLevel(new Earth());
            game.StartFalling(level);
            // The pause button sits at the top right, at (201, 15) in virtual units.
            game.Tap(201, 15);
            Assert.True(Screen.IsPaused());
            float camY = level.GetCamY();
            game.Frames(10);
            Assert.Equal(camY, level.GetCamY());

            // From the pause menu, (110, 127) opens the settings, and (108, 279) is the settings'
            // close button.
            game.Tap(110, 127);
            Assert.True(SettingsMenu.IsOpen);
            game.Tap(108, 279);
            Assert.False(SettingsMenu.IsOpen);

            // Resuming does not continue at once. A countdown starts at "3", camY stays frozen
            // during it, and the fall goes on once TimeScale is back at 1.
            game.Tap(108, 171);
            Assert.False(Screen.IsPaused());
            Assert.Equal("3", Field<string>(Screen, "delayText"));
            game.Frames(10);
            Assert.Equal(camY, level.GetCamY());
            game.FramesUntil(() => game.Game.TimeScale == 1, 400);
            game.Frames(2);
            Assert.True(level.GetCamY() > camY);

            game.Tap(201, 15);
            // (108, 82) in the pause menu asks to leave. Yes on the sign returns to the select
            // screen.
            game.Tap(108, 82);
            Assert.True(YesNoSign.IsOpen);
            game.Tap(146, 227);
            game.FramesUntil(() => game.Game.GetCurrentScreen() is SelectScreen);
        }

        [Fact]
        public void HelpArrowOpensThePlanetsCardAndATapOutsideClosesIt()
        {
            Level level = game.StartLevel(new Earth());
            var card = Field<Card>(level, "card");
            Assert.IsType<DefaultCard>(card);
            // (212, 290) is the help arrow. A tap near the top at (108, 40), outside the card,
            // closes it without starting the fall or the entry animation.
            game.Tap(212, 290);
            Assert.True(card.IsOpen);
            game.Frames(40);
            game.Tap(108, 40);
            game.FramesUntil(() => !card.IsOpen);
            Assert.False(level.HasGameStarted());
            Assert.False(Field<bool>(level, "isAnimating"));

            level = game.StartLevel(new MemeLand());
            card = Field<Card>(level, "card");
            Assert.IsType<AccelCard>(card);
            game.Tap(212, 290);
            game.Frames(40);
            // A 0.2 tilt makes AccX non-zero. The tap at (170, 175) inside the open accelerometer
            // card keeps the card open and makes AccX read 0 for that same tilt.
            Accelerometer.TestTilt = new Vector2(0.2f, 0);
            Assert.NotEqual(0f, Input.AccX());
            game.Tap(170, 175);
            Assert.True(card.IsOpen);
            Assert.Equal(0f, Input.AccX());
            Accelerometer.TestTilt = Vector2.Zero;
            // The tilt is cleared and then recalibrated, so AccX is zero for the tests that run
            // after this one.
            Input.CalibrateAccX();
        }
    }
}
