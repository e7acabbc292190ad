/*
 * Tests DownloadManager's resource sync against a stub host. InitDownload fetches a summary and
 * the resource config. CheckAsset reports true while an entry still needs downloading, and
 * StartDownload writes files under the resource root and reports progress. The manager keeps its
 * state in static fields, so NewProcess clears them by reflection to act as an app restart, while
 * files on disk stay. Await turns the manager's end callbacks into plain return values by stepping
 * play time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DownloadModule;
using StubServers;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    public class ResourceDownloadTests : ServerTestEnv
    {
        /// <summary>
        /// Every progress value StartDownload reports, including repeats.
        /// </summary>
        readonly List<float> mProgress = new List<float>();

        public ResourceDownloadTests()
        {
            // Each test starts from empty statics so that no state leaks in from a test run
            // earlier in the same process.
            NewProcess();
        }

        // An app restart: the scene is gone and the manager's statics start empty again.
        static void NewProcess()
        {
            Player.Reset();
            var t = typeof(DownloadManager);
            // The private static fields are looked up by name. If one is renamed, GetField returns
            // null and the call that follows throws NullReferenceException.
            t.GetField("_versionPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            t.GetField("_resConfig", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<ResConfigNode>());
            var queue = t.GetField("_downloadChache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The queue's type is not referenced here, so its Clear method is found and invoked by
            // reflection.
            queue.GetType().GetMethod("Clear").Invoke(queue, null);
        }

        static string Local(string name) => DownLoadResources.GetResourceRootPath() + "/" + name;

        static string Read(string name) => File.ReadAllText(Local(name)).Trim();

        /// <summary>
        /// Returns the bool passed to the callback. The test fails if the callback has not come
        /// within 5 s of play time.
        /// </summary>
        static bool Await(Action<Action<bool>> call)
        {
            bool? result = null;
            call(b => result = b);
            Assert.True(Player.RunUntil(() => result != null, 5f));
            return result.Value;
        }

        bool Init() => Await(end => DownloadManager.Instance.InitDownload(end));

        bool Download(params string[] names) => Await(end => DownloadManager.Instance.StartDownload(names, mProgress.Add, end));

        [Fact]
        public void FirstInitMarksEverythingAndStartDownloadWritesTheFiles()
        {
            Assert.True(Init());

            var summary = Host.Requests.Single(r => r.Path == "/summary");
            // The summary query names the resource set as "coloring" plus the channel, followed by
            // '&'.
            Assert.Contains("a=coloring" + WJUtils.Settings.Channel + "&", summary.Query);
            // After the first Init, every entry in the config is marked as needing download.
            Assert.All(new[] { "config.json", "text/bye.txt", "text/hello.txt" }, n => Assert.True(DownloadManager.Instance.CheckAsset(n)));

            Assert.True(Download("text/hello.txt", "config.json", "text/bye.txt"));
            Assert.Equal("hello from version 1", Read("text/hello.txt"));
            Assert.Equal("goodbye, only in version 1", Read("text/bye.txt"));
            Assert.False(DownloadManager.Instance.CheckAsset("text/hello.txt"));
            Assert.False(DownloadManager.Instance.IsError);
            // For three files the distinct values are 0, 1/3 and 2/3: the fraction done before
            // each file. A final 1 is not among them.
            Assert.Equal(new[] { 0f, 1f / 3, 2f / 3 }, mProgress.Distinct());
            // Summary, config and file requests all go to the same host.
            Assert.All(Host.Requests, r => Assert.Equal("resources.example", r.Host));
        }

        [Fact]
        public void SecondInitAfterServerChangeMarksOnlyTheChangedEntryAndRemovesTheVanished()
        {
            Assert.True(Init());
            Assert.True(Download("text/hello.txt", "config.json", "text/bye.txt"));

            // Moves this resource set to v2 on the server. After the restart, Init compares the
            // new config with the one cached on disk.
            Host.SetResourceVersion("coloring" + WJUtils.Settings.Channel, "v2");
            NewProcess();
            Assert.True(Init());

            Assert.True(DownloadManager.Instance.CheckAsset("text/hello.txt"));
            Assert.False(DownloadManager.Instance.CheckAsset("config.json"));
            // bye.txt is absent from the v2 config, so Init deletes its local copy and drops the
            // entry.
            Assert.False(File.Exists(Local("text/bye.txt")));
            Assert.False(DownloadManager.Instance.CheckAsset("text/bye.txt"));

            Host.ClearRecords();
            Assert.True(Download("text/hello.txt", "config.json"));
            Assert.Equal("hello from version 2", Read("text/hello.txt"));
            // Only the changed entry is fetched; config.json, unchanged between versions, causes
            // no request.
            Assert.Equal(new[] { "/files/v2/text/hello.txt" }, Host.Requests.Select(r => r.Path));
        }

        [Fact]
        public void Md5CheckMarksAnEditedOrMissingFile()
        {
            Assert.True(Init());
            Assert.True(Download("text/hello.txt", "config.json"));

            File.WriteAllText(Local("text/hello.txt"), "edited");
            File.Delete(Local("config.json"));
            // The edited file is not marked with the third argument left out, but it is marked
            // when the third argument is true.
            Assert.False(DownloadManager.Instance.CheckAsset("text/hello.txt", false));
            Assert.True(DownloadManager.Instance.CheckAsset("text/hello.txt", false, true));
            Assert.True(DownloadManager.Instance.CheckAsset("config.json", true, true));

            NewProcess();
            // Before Init the statics are empty, and CheckAsset reports the entry as needing
            // download.
            Assert.True(DownloadManager.Instance.CheckAsset("text/hello.txt"));
            Assert.True(Init());
            Assert.True(Download("text/hello.txt"));
            Assert.Equal("hello from version 1", Read("text/hello.txt"));

            // A truncated cached config at start counts as none: every entry is marked again.
            File.WriteAllText(Local("ResConfig.cfg"), "[{\"path\":\"text/hel");
            NewProcess();
            Assert.True(Init());
            Assert.True(DownloadManager.Instance.CheckAsset("text/hello.txt"));
        }

        [Fact]
        public void FailuresEndFalseAndLoopRetriesAFailedDownload()
        {
            // Nothing is expected to listen on port 1, so the summary request fails and Init ends
            // false with IsError set.
            StubNet.Base = "http://127.0.0.1:1";
            Assert.False(Init());
            Assert.True(DownloadManager.Instance.IsError);
            Assert.False(Download("text/hello.txt"));

            StubNet.Base = Host.BaseUrl;
            // A version given as an absolute URL, not a plain name, also makes Init end false.
            Host.SetResourceVersion(null, "https://resources.example/files/v9");
            Assert.False(Init());
            Assert.True(DownloadManager.Instance.IsError);

            NewProcess();
            Host.SetResourceVersion(null, "v1");
            Assert.True(Init());
            // Moving the served file aside makes its download fail until it is moved back.
            string served = Path.Combine(Host.DataDir, "resources/files/v1/text/hello.txt");
            File.Move(served, served + ".away");
            var hello = new List<bool>();
            var config = new List<bool>();
            DownloadManager.Instance.StartDownloadLoop(new[] { "text/hello.txt" }, null, hello.Add);
            DownloadManager.Instance.StartDownloadLoop(new[] { "config.json" }, null, config.Add);
            // The second waits for the first; after a failure the loop goes on a second later.
            Player.Run(0.5f);
            // Play-time trace: at 0.5 s hello has failed once and config is still waiting. At 1.5
            // s config has succeeded and hello has failed again. At 2.6 s, with the file restored,
            // hello succeeds.
            Assert.Equal(new[] { false }, hello);
            Assert.Empty(config);
            Player.Run(1f);
            Assert.Equal(new[] { true }, config);
            Assert.Equal(new[] { false, false }, hello);

            File.Move(served + ".away", served);
            Player.Run(1.1f);
            Assert.Equal(new[] { false, false, true }, hello);
            Assert.Equal("hello from version 1", Read("text/hello.txt"));
        }

        [Fact]
        public void EntriesOutsideTheResourceRootAreNeitherWrittenNorDeleted()
        {
            // Sets up a v5 on the server whose only entry has a unityPath that climbs out of the
            // resource root with "../". The config keys are used as the manager reads them.
            string dir = Path.Combine(Host.DataDir, "resources/files/v5");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir, "ResConfig.cfg"), "[{\"path\":\"a.txt\",\"unityPath\":\"../a.txt\",\"vesrion\":\"1\"}]");
            Directory.CreateDirectory(Local(""));
            // The cached local config also points outside the root, at a file the test wants kept.
            File.WriteAllText(Local("ResConfig.cfg"), "[{\"path\":\"k\",\"unityPath\":\"../keep.txt\",\"vesrion\":\"1\"}]");
            File.WriteAllText(Local("../keep.txt"), "mine");
            Host.SetResourceVersion(null, "v5");
            NewProcess();

            Assert.True(Init());
            // Init's removal of vanished entries leaves the file outside the root alone.
            Assert.True(File.Exists(Local("../keep.txt")));
            Assert.True(Download("../a.txt"));
            // The download reports success but writes nothing outside the root.
            Assert.False(File.Exists(Local("../a.txt")));
        }
    }
}
