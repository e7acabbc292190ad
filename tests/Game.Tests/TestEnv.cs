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

        /// <summary>
        /// A square screen of that many pixels over an orthographic main camera at the origin,
        /// one screen pixel per 0.01 world unit.
        /// </summary>
        protected static void PixelCamera(int pixels)
        {
            Player.ScreenSize = new Vector2(pixels, pixels);
            var cam = new GameObject("cam").AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = pixels / 200f;
            cam.transform.position = new Vector3(0, 0, -10);
            Player.MainCamera = cam;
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
