using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one clock for the process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test gets an empty scene, a fresh clock and its own data folder (GAME_DATA_ROOT).
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("GAME_DATA_ROOT", Root);
            EngineLoop.Reset();
        }

        public virtual void Dispose()
        {
            EngineLoop.Reset();
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
