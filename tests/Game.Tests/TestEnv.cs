using System;
using System.IO;
using StubServers;
using UnityEngine;
using UnityEngine.Networking;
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

    /// <summary>
    /// A test with the server stand-ins on a free loopback port and the program pointed at them.
    /// </summary>
    public abstract class ServerTestEnv : TestEnv
    {
        protected readonly ServerHost Host = ServerHost.Start();

        protected ServerTestEnv()
        {
            StubNet.Base = Host.BaseUrl;
        }

        public override void Dispose()
        {
            base.Dispose();
            StubNet.Base = null;
            Host.Stop();
        }
    }
}
