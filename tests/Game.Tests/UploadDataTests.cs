/*
 * Runs the upload helper against the server host from ServerTestEnv, then checks what the host
 * recorded: install posts, JSON colour logs, multipart uploads and time replies. Each test calls
 * UploadDataHelper.Init or deliberately skips it, queues work, then calls Settle so the player
 * runs long enough for requests to finish before the records are read. Error log lines are
 * collected in mErrors. Settings a test changes are restored on Dispose before the base class
 * resets the player and stops the host. The JSON file reader and writer are checked last, without
 * the network.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AssetBundleBrowser;
using Game.ColoringDraw.Data;
using Newtonsoft.Json.Linq;
using StubServers;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    public class UploadDataTests : ServerTestEnv
    {
        readonly List<string> mErrors = new List<string>();

        public UploadDataTests()
        {
            Application.logMessageReceived += OnLog;
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            // Tests change Channel, ForceGetFreeItem and other fields of WJUtils.Settings; Restore
            // puts them back before the next test.
            WJUtils.Settings.Restore();
            base.Dispose();
        }

        void OnLog(string message, string stack, LogType type)
        {
            if (type == LogType.Error) mErrors.Add(message);
        }

        /// <summary>
        /// The tests rely on 0.1 s of player time being enough for queued requests to complete
        /// against the loopback host.
        /// </summary>
        static void Settle() => Player.Run(0.1f);

        [Fact]
        public void InitCreatesTheHelperOnceAndPostsTheInstallMessage()
        {
            UploadDataHelper.Init();
            // The second Init must not post a second install message; the Single below checks
            // that.
            UploadDataHelper.Init();
            Assert.Same(UploadDataHelper.GetInstance(), UnityEngine.Object.FindObjectOfType<UploadDataHelper>());
            Settle();

            var install = JObject.Parse(Assert.Single(Host.InstallLogs));
            Assert.Equal(WJUtils.Settings.Channel, (string)install["channel"]);
            Assert.Equal(WJUtils.Settings.DeviceId, (string)install["deviceCode"]);
            Assert.Equal("Android", (string)install["platform"]);
            Assert.Equal("Handheld", (string)install["deviceType"]);
            Assert.Equal(Application.version, (string)install["appVersion"]);
            // configVersion is the app version with its dots removed plus a trailing 0, so 1.2.3
            // becomes 1230.
            Assert.Equal(Application.version.Replace(".", "") + "0", (string)install["configVersion"]);
            Assert.All(new[] { "language", "os" }, k => Assert.False(string.IsNullOrEmpty((string)install[k])));
            Assert.All(Host.Requests, r => Assert.Equal("drawing-api.example", r.Host));

            // A new helper on the TOUTIAO channel with the free item forced sends the config's version.
            WJUtils.Settings.Channel = "TOUTIAO";
            WJUtils.Settings.ForceGetFreeItem = true;
            // Destroying the helper lets Init build a new one, which posts a second install
            // message, read at index 1.
            UnityEngine.Object.DestroyImmediate(UploadDataHelper.GetInstance().gameObject);
            UploadDataHelper.Init();
            Settle();
            Assert.Equal("1500", (string)JObject.Parse(Host.InstallLogs[1])["configVersion"]);
        }

        [Fact]
        public void UploadMessageSendsJsonAndDropsANonJsonString()
        {
            string url = UploadDataHelper.GetUrl(UploadDataHelper.UploadType.DrawMessage);
            UploadDataHelper.UploadMessage(url, "{\"pattern\":\"p1\"}");
            Settle();
            // Before Init nothing is sent, and the helper logs an error instead.
            Assert.Empty(Host.Requests);
            Assert.Contains("Update Data Helper Is Not Init!", mErrors);

            UploadDataHelper.Init();
            Settle();
            // Drops the install post so that ColorLogs holds only the messages below.
            Host.ClearRecords();
            // The non-JSON string is dropped, the JSON string is posted unchanged and the object
            // is serialized to JSON, in call order.
            UploadDataHelper.UploadMessage(url, "not json {");
            UploadDataHelper.UploadMessage(url, "{\"pattern\":\"p1\"}");
            UploadDataHelper.UploadMessage(url, new TimeRequest { code = 7, data = "d" });
            Settle();

            Assert.Equal(new[] { "{\"pattern\":\"p1\"}", "{\"code\":7,\"data\":\"d\"}" }, Host.ColorLogs);
            Assert.All(Host.Requests, r => Assert.Equal("application/json", r.Headers["Content-Type"]));
        }

        [Fact]
        public void UploadTexturePostsThePngAsAMultipartForm()
        {
            UploadDataHelper.Init();
            var tex = new Texture2D(2, 2) { name = "drawing" };
            tex.SetPixel(0, 0, Color.red);
            // The pattern code comes first and the theme code second in the arguments; the form
            // fields are checked by name below.
            UploadDataHelper.UploadTexture("p7", "t3", "2024-05-06 07:08:09", tex);
            Settle();

            var up = Assert.Single(Host.Uploads);
            Assert.Equal(WJUtils.Settings.DeviceId, up.Fields["deviceCode"]);
            Assert.Equal(("t3", "p7", "2024-05-06 07:08:09"), (up.Fields["themeCode"], up.Fields["patternCode"], up.Fields["endTime"]));
            var file = Assert.Single(up.Files);
            // The file part is named file and its filename is the texture's name plus .png; its
            // bytes decode back to the red pixel.
            Assert.Equal(("file", "drawing.png"), (file.Name, file.FileName));
            var back = new Texture2D(1, 1);
            Assert.True(back.LoadImage(file.Data));
            Assert.Equal(Color.red, back.GetPixel(0, 0));
        }

        [Fact]
        public void GetDateTimeGivesTheServerTimeElseTheLocalTime()
        {
            UploadDataHelper.Init();
            Host.FixedTime = new DateTime(2021, 3, 4, 5, 6, 7);
            var times = new List<string>();
            // The callback receives the server time formatted as yyyy-MM-dd HH:mm:ss.
            UploadDataHelper.GetDateTime(times.Add);
            Settle();
            Assert.Equal(new[] { "2021-03-04 05:06:07" }, times);

            // With the host stopped the request fails, but the callback still fires with local
            // time in the same format; the range allows for a slow run.
            Host.Stop();
            UploadDataHelper.GetDateTime(times.Add);
            Settle();
            var local = DateTime.ParseExact(times[1], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange((DateTime.Now - local).TotalSeconds, -1, 60);
        }

        [Fact]
        public void SimpleJsonFileRoundTrip()
        {
            string file = Path.Combine(DataRoot, "json", "data.json");
            var data = new InstallData { channel = "GOOGLE", appVersion = "1.2.3" };
            Assert.True(SimpleJsonWriter.WriteToFile(data, file));
            InstallData read = null;
            Assert.True(SimpleJsonReader.ReadFromFile(ref read, file));
            // A field not set before writing reads back as null.
            Assert.Equal(("GOOGLE", "1.2.3", null), (read.channel, read.appVersion, read.os));

            // Each failed read below returns false and leaves read pointing at the same object.
            var kept = read;
            File.WriteAllText(file, "{ broken");
            Assert.False(SimpleJsonReader.ReadFromFile(ref read, file));
            Assert.False(SimpleJsonReader.ReadFromFile(ref read, file + ".missing"));
            Assert.False(SimpleJsonReader.ReadFromString(ref read, ""));
            Assert.Same(kept, read);
        }
    }
}
