using System;
using System.IO;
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
            Engine.Reset();
            Debug.Quiet = true;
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
                File.Copy(file, copy);
            }
            Example.Scenes.SetDataPath(Application.dataPath);
            Example.Scenes.Register();
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(Application.dataPath, true);
        }
    }
}
