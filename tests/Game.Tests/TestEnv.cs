using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The player's state is global: every test starts from an empty scene and its own data folder.
    /// </summary>
    public abstract class TestEnv : IDisposable
    {
        protected readonly string DataRoot = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        protected TestEnv()
        {
            Player.Reset();
            Player.DataRoot = DataRoot;
        }

        public virtual void Dispose()
        {
            Player.Reset();
        }
    }
}
