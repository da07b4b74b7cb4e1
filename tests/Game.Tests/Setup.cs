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

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(Application.dataPath, true);
        }
    }
}
