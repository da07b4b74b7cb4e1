using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from an empty engine, with the game's data copied to a folder of its own.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            // Every test starts from an empty engine, even if the last one failed before Dispose.
            Engine.Reset();
            // The sound manager's static state (the play list playing, a switch under way) starts afresh, as in a new run of the game
            foreach (FieldInfo f in typeof(SoundManagerV2).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
            {
                // A value-type field goes back to its default and a reference field to null.
                // Constants are skipped because they cannot be set.
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            Debug.Quiet = true;
            // A fresh folder per test, so one test's saved config or achievements never reach
            // another.
            Application.dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.dataPath);
        }

        /// <summary>Starts the game as the example host does: the shipped data (Assets) copied to this test's folder, the scenes registered.</summary>
        protected static void StartGame()
        {
            string assets = Path.Combine(AppContext.BaseDirectory, "Assets");
            foreach (string file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(Application.dataPath, Path.GetRelativePath(assets, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                // File.Copy without overwrite throws if the file is already there, so StartGame
                // runs at most once per test.
                File.Copy(file, copy);
            }
            // The data path is set before the scenes are registered.
            Example.Scenes.SetDataPath(Application.dataPath);
            Example.Scenes.Register();
        }

        /// <summary>Starts the game straight into a level, as the menu leaves it: four traps each, solo or duo.</summary>
        protected static void StartLevel(string level = "_PTS", bool solo = true)
        {
            StartGame();
            // The menu first: it reads the saved settings (the default ones written at a first start)
            Engine.LoadFirstScene();
            // One step lets the menu read the settings before the trap slots and mode are set over
            // them.
            Engine.Step();
            // Both players get these in slots 0 to 3; the trap tests rely on this order.
            TRAP[] traps = { TRAP.WALLDAMAGE, TRAP.TURRET, TRAP.ELECTRICK, TRAP.ACID };
            for (int i = 0; i < 4; i++)
            {
                GameManager.Instance.TrapsPlayers[0, i] = traps[i];
                GameManager.Instance.TrapsPlayers[1, i] = traps[i];
            }
            GameManager.Instance.IsSolo = solo;
            UnityEngine.SceneManagement.SceneManager.LoadScene(level);
            // Five steps let the level's managers start before a test acts.
            Engine.Step(5);
        }

        /// <summary>Quits and starts the game again on the same data folder, as a new run of the example does.</summary>
        protected static void Restart()
        {
            // Kept so the new run reads the folder the previous one saved into.
            string data = Application.dataPath;
            Engine.Reset();
            // The language goes back to English, so a French result after restart comes only from
            // the saved file.
            LanguageSO.LoadDatabase("EN");
            Example.Scenes.SetDataPath(data);
            Example.Scenes.Register();
            Engine.LoadFirstScene();
            Engine.Step(3);
        }

        public void Dispose()
        {
            Engine.Reset();
            // Removes the copied data and everything the test wrote.
            Directory.Delete(Application.dataPath, true);
        }
    }
}
