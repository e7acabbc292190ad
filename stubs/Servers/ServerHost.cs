// Stand-in for the game's remote servers: one loopback HttpListener serving every host by path.
// The client's redirect turns https://host/path?q into http://127.0.0.1:<port>/host/path?q, so the
// first path segment names the original host. Endpoints live in Endpoints.cs; this file holds the
// listener, the working copy of the data and what was recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace StubServers
{
    public class Recorded
    {
        public string Method, Host, Path, Query;
        public Dictionary<string, string> Headers;
        public byte[] Body;
        public string Result; // what the server decided, e.g. "data=0", "accepted", "bad sign"
        public string BodyText => Body == null ? "" : Encoding.UTF8.GetString(Body);
    }

    public class UploadFile
    {
        public string Name, FileName;
        public byte[] Data;
    }

    public class Upload
    {
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public List<UploadFile> Files = new List<UploadFile>();
    }

    public partial class ServerHost : IDisposable
    {
        private HttpListener mListener;
        private readonly object mLock = new object();
        private readonly List<Recorded> mRequests = new List<Recorded>();
        private readonly List<string> mReports = new List<string>();
        private readonly List<string> mInstallLogs = new List<string>();
        private readonly List<string> mColorLogs = new List<string>();
        private readonly List<Upload> mUploads = new List<Upload>();

        private int mPort;
        public string BaseUrl => "http://127.0.0.1:" + mPort;
        public string DataDir { get; private set; } // the working copy of the data (a temp folder, deleted on Stop)
        public Action<string> Log;
        public DateTime? FixedTime; // when set, the drawing API's time request answers it instead of the clock
        public bool PromotionEnabled = true; // when false the promotion endpoints answer act 0

        // Snapshots of what was recorded; Reports holds the bodies of reports whose sign checked out.
        public List<Recorded> Requests => Copy(mRequests);
        public List<string> Reports => Copy(mReports);
        public List<string> InstallLogs => Copy(mInstallLogs);
        public List<string> ColorLogs => Copy(mColorLogs);
        public List<Upload> Uploads => Copy(mUploads);

        public static string DefaultDataDir =>
            System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(ServerHost).Assembly.Location), "data");

        public static ServerHost Start(int port = 0, string dataDir = null)
        {
            string source = System.IO.Path.GetFullPath(dataDir ?? DefaultDataDir);
            if (!Directory.Exists(source))
            {
                throw new DirectoryNotFoundException("server data folder not found: " + source);
            }
            var host = new ServerHost { DataDir = Directory.CreateTempSubdirectory("stubservers-").FullName };
            foreach (var dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(System.IO.Path.Combine(host.DataDir, System.IO.Path.GetRelativePath(source, dir)));
            }
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                File.Copy(file, System.IO.Path.Combine(host.DataDir, System.IO.Path.GetRelativePath(source, file)));
            }
            host.LoadState();
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    listener.Start();
                    host.mListener = listener;
                    host.mPort = p;
                    break;
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    listener.Close();
                }
            }
            Task.Run(host.AcceptLoop);
            return host;
        }

        public void Stop()
        {
            var l = mListener;
            mListener = null;
            if (l == null)
            {
                return;
            }
            try { l.Stop(); l.Close(); } catch (ObjectDisposedException) { }
            try { Directory.Delete(DataDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        public void Dispose() => Stop();

        public void ClearRecords() // the data state (used codes, versions) stays
        {
            lock (mLock)
            {
                mRequests.Clear(); mReports.Clear(); mInstallLogs.Clear(); mColorLogs.Clear(); mUploads.Clear();
            }
        }

        private List<T> Copy<T>(List<T> list)
        {
            lock (mLock) return new List<T>(list);
        }

        private static int FreePort()
        {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        private async Task AcceptLoop()
        {
            while (mListener is HttpListener l)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        // One request as the endpoints see it, plus the answer they set.
        private class Call
        {
            public Recorded Rec;
            public Dictionary<string, string> Args;
            public int Status = 200;
            public string ContentType;
            public byte[] Answer = new byte[0];

            public void Json(JsonNode node, string result = null)
            {
                Status = 200;
                ContentType = "application/json; charset=utf-8";
                Answer = Encoding.UTF8.GetBytes(node.ToJsonString());
                Rec.Result = result ?? Rec.Result;
            }

            public void Fail(int status, string text)
            {
                Status = status;
                ContentType = "text/plain; charset=utf-8";
                Answer = Encoding.UTF8.GetBytes(text);
                Rec.Result = text;
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string[] url = (req.RawUrl ?? "/").Split('?', 2);
            string query = url.Length > 1 ? url[1] : "";
            // Empty segments are dropped, so the client's "v1//ResConfig.cfg" works.
            var segments = url[0].Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            var body = new MemoryStream();
            req.InputStream.CopyTo(body);
            var c = new Call { Args = ParseForm(query), Rec = new Recorded
            {
                Method = req.HttpMethod, Host = segments.FirstOrDefault() ?? "",
                Path = "/" + string.Join("/", segments.Skip(1)), Query = query, Body = body.ToArray(),
                Headers = req.Headers.AllKeys.Where(k => k != null).ToDictionary(k => k, k => req.Headers[k], StringComparer.OrdinalIgnoreCase),
            } };
            try
            {
                lock (mLock)
                {
                    if (segments.Any(s => s == ".." || s == "." || s.Contains('/') || s.Contains('\\'))) c.Fail(400, "bad path");
                    else Dispatch(c);
                    mRequests.Add(c.Rec);
                }
            }
            catch (Exception e)
            {
                c.Fail(500, "server error: " + e.Message);
            }
            Log?.Invoke(c.Rec.Method + " " + c.Rec.Host + c.Rec.Path + (query.Length > 0 ? "?" + query : "") + " -> " + c.Status + " " + c.Rec.Result);
            try
            {
                var res = ctx.Response;
                res.StatusCode = c.Status;
                res.ContentType = c.ContentType;
                res.ContentLength64 = c.Answer.Length;
                res.OutputStream.Write(c.Answer, 0, c.Answer.Length);
                res.Close();
            }
            catch (Exception) { }
        }

        private static Dictionary<string, string> ParseForm(string s)
        {
            var d = new Dictionary<string, string>();
            foreach (var pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)))
            {
                d[WebUtility.UrlDecode(pair[0])] = pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "";
            }
            return d;
        }

        private static JsonNode ParseJson(byte[] body)
        {
            try { return JsonNode.Parse(body); }
            catch (JsonException) { return null; }
        }

        private JsonNode ReadData(string relPath) => JsonNode.Parse(File.ReadAllText(DataPath(relPath)));

        // A path inside the working data folder; null when it would leave it.
        private string DataPath(string relPath)
        {
            string root = System.IO.Path.GetFullPath(DataDir) + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(System.IO.Path.Combine(DataDir, relPath));
            return full.StartsWith(root, StringComparison.Ordinal) ? full : null;
        }
    }
}
