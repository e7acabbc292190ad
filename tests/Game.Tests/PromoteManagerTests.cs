/*
 * Tests PromoteManager against a local promotion server: what it fetches, which images it caches
 * under more_game in persistentDataPath, what it gives when the server has nothing, and how its ad
 * reports are queued, signed and sent. PromoteServerEnv clears the manager's static data before
 * each test so every test starts as a fresh launch, and it builds cache file paths. Destroying the
 * manager's object and reading Instance again plays a restart.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using MoreGame;
using StubServers;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A fresh launch with the promotion server stand-in on a loopback port.
    /// </summary>
    public abstract class PromoteServerEnv : ServerTestEnv
    {
        protected PromoteServerEnv()
        {
            NewLaunch();
        }

        // A new launch starts with the statics a previous run in this process left behind cleared.
        protected static void NewLaunch()
        {
            // The private static mMoreGameData is cleared by reflection. If that field were
            // renamed, GetField would return null and this line would throw.
            typeof(PromoteManager).GetField("mMoreGameData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        protected static string CacheDir => Application.persistentDataPath + "/more_game";

        // The cached file of one of the server's images.
        protected static string Cached(string image) => CacheDir + "/" + ServerHost.Md5Hex("https://gamepromote.example/images/" + image) + ".png";

        // The icon picks draw from every cached image; without the more-game lists only entry icons are cached.
        protected void WithoutMoreGameLists() => File.WriteAllText(Host.DataDir + "/promote/more_game.json", "{\"act\":0}");
    }

    public class PromoteManagerTests : PromoteServerEnv
    {
        int Count(string path) => Host.Requests.Count(r => r.Path == path);

        [Fact]
        public void EntryIconsAreCachedOnDiskAndGivenWithTheirLinks()
        {
            WithoutMoreGameLists();
            var pm = PromoteManager.Instance;
            // Entry data must be ready within 1 s. The further 16 s let every image download
            // finish before the folder is listed.
            Assert.True(Player.RunUntil(() => pm.IsEntryDataReady, 1));
            Player.Run(16);

            var files = Directory.GetFiles(CacheDir).OrderBy(f => f, System.StringComparer.Ordinal);
            // Each of the three icons is cached along with its _low variant, six files in all,
            // compared in ordinal order.
            Assert.Equal(new[] { "icon1.png", "icon1_low.png", "icon2.png", "icon2_low.png", "icon3.png", "icon3_low.png" }.Select(Cached).OrderBy(f => f, System.StringComparer.Ordinal), files);
            Assert.Equal(1, Count("/promote_app/more/icon_info/v1"));
            var icon = pm.GetRandomIcon();
            Assert.True(icon.icon);
            var links = new[] { "https://store.example/apps/com.example.puzzle", "https://store.example/apps/com.example.farm", "https://store.example/apps/com.example.ocean" };
            Assert.Contains(icon.link, links);
            Assert.Contains(icon.markType, new[] { "ad", "new", "hot" });

            // On the next launch a cache entry whose file is gone is dropped from the list.
            Object.DestroyImmediate(pm.gameObject);
            File.Delete(Cached("icon1.png"));
            pm = PromoteManager.Instance;
            // more_game_texs lists cached URLs, each followed by |. After the restart, icon1.png,
            // whose file was deleted, is gone while icon1_low.png stays.
            var list = PlayerPrefs.GetString("more_game_texs");
            Assert.DoesNotContain("images/icon1.png|", list);
            Assert.Contains("images/icon1_low.png|", list);
        }

        [Fact]
        public void MoreGameListsAndInterstitialComeFromTheServerOnce()
        {
            var pm = PromoteManager.Instance;
            Player.Run(25);

            Assert.Equal(new[] { "Puzzle Fun", "Little Farm" }, pm.GetBanners().Select(b => b.appName));
            var tables = pm.GetTables();
            Assert.Equal(new[] { "Puzzle Fun", "Little Farm", "Ocean Paint" }, tables.Select(t => t.appName));
            Assert.Equal("littlefarm://open", tables[1].launchUrl);
            Assert.Equal("Install", tables[1].buttonText);
            Assert.Equal("Ocean Paint", pm.GetInterstitialInfo().appName);
            Assert.Equal(1, Count("/promote_app/more/more_game/v1"));
            Assert.Equal(1, Count("/promote_app/more/interstitial/v1"));
            var asked = Host.Requests.First(r => r.Path == "/promote_app/more/interstitial/v1").BodyText;
            Assert.Contains("\"appId\":\"com.example.game\"", asked);
            // The interstitial request carries this game's appId and a launchTime of 1 on this
            // first launch.
            Assert.Contains("\"launchTime\":\"1\"", asked);

            // Once fetched, the images come from the cache folder.
            Player.Run(1);
            // One more second lets the banner images load from the cache, so every banner has its
            // texture.
            Assert.True(pm.GetBanners().All(b => b.banner));
            Assert.True(File.Exists(Cached("banner2.png")));
        }

        [Fact]
        public void WithoutServerDataTheDefaultGamesAreGiven()
        {
            Host.PromotionEnabled = false;
            var pm = PromoteManager.Instance;
            // With promotion off, the icon info is still asked for once. Entry data never becomes
            // ready, and GetRandomIcon falls back to the built-in games with a round angle of 30.
            Player.Run(21);

            Assert.Equal(1, Count("/promote_app/more/icon_info/v1"));
            Assert.False(pm.IsEntryDataReady);
            var icon = pm.GetRandomIcon();
            Assert.True(icon.icon);
            Assert.Contains(icon.link, new[] { "https://store.example/app/com.example.coloring", "https://store.example/app/com.example.puzzle" });
            Assert.Equal(30, icon.roundAngle);
        }

        [Fact]
        public void QueuedReportsReachTheServerSignedInBatchesOfFive()
        {
            var pm = PromoteManager.Instance;
            // Made in a time zone with a half-hour offset.
            var tz = System.Environment.GetEnvironmentVariable("TZ");
            System.Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            System.TimeZoneInfo.ClearCachedData();
            // Twelve reports are queued while TZ is set, and TZ is restored even on failure;
            // nothing is sent at once.
            try { for (int i = 0; i < 12; i++) pm.ReportAd("com.example.farm", "show", "banner" + i + ".png", "moregame", "moregame_promotion", "banner_" + i); }
            finally { System.Environment.SetEnvironmentVariable("TZ", tz); System.TimeZoneInfo.ClearCachedData(); }
            Assert.Empty(Host.Reports);

            // Reports go out in batches of five: the first within 11 s, then 5, 10 and finally the
            // last 2 for 12 in total, every send accepted.
            Assert.True(Player.RunUntil(() => Host.Reports.Count > 0, 11));
            Player.Run(1);
            Assert.Equal(5, Host.Reports.Count);
            Player.Run(10);
            Assert.Equal(10, Host.Reports.Count);
            Player.Run(10);
            var reports = Host.Reports;
            Assert.Equal(12, reports.Count);
            Assert.All(Host.Requests.Where(r => r.Path == "/v2/promo"), r => Assert.Equal("accepted", r.Result));
            var first = JsonUtility.FromJson<ReportRequestModel>(reports[0]);
            Assert.Equal(("com.example.game", "com.example.farm", "banner0.png", "stub-device-0001"), (first.appId, first.promoteAppId, first.pictureId, first.udid));
            Assert.Equal("+05:30", first.localTimeZone);
            var sign = Host.Requests.First(r => r.Path == "/v2/promo").Headers["sign"];
            // The sign header is the MD5 hex of the first report's JSON followed by the app id.
            // After the last batch the saved queue is empty.
            Assert.Equal(ServerHost.Md5Hex(reports[0] + "com.example.game"), sign);
            Assert.Equal("", PlayerPrefs.GetString("MORE_GAME_REPORT_EVENT"));
        }

        [Fact]
        public void OfflineReportsStayQueuedAndSurviveARestart()
        {
            Player.Reachability = NetworkReachability.NotReachable;
            var pm = PromoteManager.Instance;
            // sessionId is 1 here and 2 after the restart below.
            Assert.Equal(1, pm.sessionId);
            for (int i = 0; i < 3; i++) pm.ReportAd("com.example.ocean", "click", "icon3.png", "moregame", "moregame_promotion", "table_" + i);
            Player.Run(11);
            Assert.Empty(Host.Reports);
            // With no network nothing is sent within 11 s, and the three reports are saved in
            // PlayerPrefs joined by +++.
            Assert.Equal(3, PlayerPrefs.GetString("MORE_GAME_REPORT_EVENT").Split("+++", System.StringSplitOptions.RemoveEmptyEntries).Length);

            Object.DestroyImmediate(pm.gameObject);
            Player.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            pm = PromoteManager.Instance;
            Assert.Equal(2, pm.sessionId);
            Player.Run(11);
            // The new instance reads the saved queue and sends all three once the network is back.
            Assert.Equal(3, Host.Reports.Count);
            Assert.All(Host.Reports, r => Assert.Contains("\"adLocation\":\"table_", r));
        }
    }
}
