// Stand-in for the game's remote servers: the endpoints, written from the client code that calls
// them (RedeemCodeScript, PromoteManager/Report/Requests, DownloadManager, UploadDataHelper).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace StubServers
{
    public partial class ServerHost
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        private const string ResourceFilesUrl = "https://resources.example/files/";
        private static readonly string[] RedeemMessages = { "ok", "code not found", "code already used" };

        private readonly HashSet<string> mCodes = new HashSet<string>();
        private readonly HashSet<string> mUsedCodes = new HashSet<string>();
        private (int Version, string Path)? mDefaultPart;
        private readonly Dictionary<string, (int Version, string Path)> mParts = new Dictionary<string, (int, string)>();

        private void LoadState()
        {
            var codes = ReadData("redeem_codes.json");
            foreach (var n in codes["codes"]?.AsArray() ?? new JsonArray()) mCodes.Add((string)n);
            foreach (var n in codes["used"]?.AsArray() ?? new JsonArray()) mUsedCodes.Add((string)n);
            var summary = ReadData("resources/summary.json");
            if (summary["default"] is JsonObject d) mDefaultPart = ((int)d["version"], (string)d["path"]);
            foreach (var p in summary["parts"]?.AsObject() ?? new JsonObject())
            {
                mParts[p.Key] = ((int)p.Value["version"], (string)p.Value["path"]);
            }
        }

        // Points the summary answer for a part (null, "" or "*": every part not listed) at another
        // version folder: a folder name under data/resources/files ("v2") or a full URL; the version
        // is the number in the folder name.
        public void SetResourceVersion(string part, string path)
        {
            string url = path.Contains("://") ? path : ResourceFilesUrl + path.Trim('/');
            var digits = Regex.Match(url.Split('/').Last(), @"\d+");
            var entry = (digits.Success ? int.Parse(digits.Value) : 0, url);
            lock (mLock)
            {
                if (string.IsNullOrEmpty(part) || part == "*") mDefaultPart = entry;
                else mParts[part] = entry;
            }
        }

        public bool IsCodeUsed(string code)
        {
            lock (mLock) return mUsedCodes.Contains(code);
        }

        private void Dispatch(Call c)
        {
            string host = c.Rec.Host, path = c.Rec.Path;
            switch (host + path)
            {
                case "redeem.example/exchange/client/validate": if (Is(c, "POST")) Redeem(c); return;
                case "gamepromote.example/promote_app/more/icon_info/v1": if (Is(c, "POST")) Promote(c, "icon_info"); return;
                case "gamepromote.example/promote_app/more/more_game/v1": if (Is(c, "POST")) Promote(c, "more_game"); return;
                case "gamepromote.example/promote_app/more/interstitial/v1": if (Is(c, "POST")) Promote(c, "interstitial"); return;
                case "track.example/v2/promo": if (Is(c, "POST")) Report(c); return;
                case "resources.example/summary": if (Is(c, "GET")) Summary(c); return;
                case "drawing-api.example/doodle/client/log/install": if (Is(c, "POST")) JsonLog(c, mInstallLogs); return;
                case "drawing-api.example/doodle/client/log/color": if (Is(c, "POST")) JsonLog(c, mColorLogs); return;
                case "drawing-api.example/doodle/client/img/upload": if (Is(c, "POST")) ImageUpload(c); return;
                case "drawing-api.example/doodle/client/server/time":
                    string now = (FixedTime ?? DateTime.Now).ToString(TimeFormat);
                    c.Json(new JsonObject { ["code"] = 200, ["data"] = now }, now);
                    return;
            }
            if (host == "gamepromote.example" && path.StartsWith("/images/") && Is(c, "GET"))
            {
                ServeFile(c, "promote" + path);
            }
            else if (host == "resources.example" && path.StartsWith("/files/") && Is(c, "GET"))
            {
                if (!ServeFile(c, "resources" + path) && path.EndsWith("/ResConfig.cfg"))
                {
                    ResConfig(c, Path.GetDirectoryName("resources" + path));
                }
            }
            else if (c.Status == 200)
            {
                c.Fail(404, "not found");
            }
        }

        private static bool Is(Call c, string method)
        {
            if (c.Rec.Method == method) return true;
            c.Fail(405, "method not allowed");
            return false;
        }

        private static string Str(JsonNode o, string key) =>
            o is JsonObject obj && obj[key] is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;

        // Redeem: {"deviceId","bundleId","channel","code"} -> {"message","code":200,"data":0|1|2|9}.
        private void Redeem(Call c)
        {
            var o = ParseJson(c.Rec.Body);
            string code = Str(o, "code");
            int data = code == null || new[] { "deviceId", "bundleId", "channel" }.Any(k => Str(o, k) == null) ? 9
                : mUsedCodes.Contains(code) ? 2 : mCodes.Contains(code) ? 0 : 1;
            if (data == 0)
            {
                mUsedCodes.Add(code);
                File.WriteAllText(DataPath("redeem_codes.json"), JsonSerializer.Serialize(new { codes = mCodes, used = mUsedCodes }));
            }
            string message = data == 9 ? "request is not the expected JSON" : RedeemMessages[data];
            c.Json(new JsonObject { ["message"] = message, ["code"] = 200, ["data"] = data }, "data=" + data);
        }

        // Promotion: answers come from data/promote/<name>.json; apps the player has (installList)
        // and the asking app itself are left out of the more-game lists and the interstitial.
        private void Promote(Call c, string name)
        {
            var request = ParseJson(c.Rec.Body);
            string appId = Str(request, "appId");
            if (appId == null)
            {
                c.Json(new JsonObject { ["act"] = -1, ["msg"] = "bad request" }, "bad request");
                return;
            }
            if (!PromotionEnabled)
            {
                c.Json(new JsonObject { ["act"] = 0, ["msg"] = "promotion disabled" }, "act=0");
                return;
            }
            var answer = ReadData("promote/" + name + ".json").AsObject();
            var skip = new HashSet<string> { appId };
            if (request["installList"] is JsonArray installed)
            {
                skip.UnionWith(installed.Select(n => n is JsonValue v && v.TryGetValue<string>(out var s) ? s : null));
            }
            Func<JsonNode, bool> keep = n => !skip.Contains(Str(n, "appId") ?? "");
            if (name == "more_game" && answer["data"] is JsonObject data)
            {
                foreach (var list in new[] { "appBannerData", "appTableData" })
                {
                    if (data[list] is JsonArray a)
                    {
                        data[list] = new JsonArray(a.Where(keep).Select(n => n.DeepClone()).ToArray());
                    }
                }
            }
            else if (name == "interstitial")
            {
                var pick = (answer["candidates"] as JsonArray)?.FirstOrDefault(keep);
                answer["data"] = pick?.DeepClone() ?? new JsonObject { ["ifAdOpen"] = false };
                answer.Remove("candidates");
            }
            c.Json(answer, "act=" + answer["act"]);
        }

        // Report: the body is a ReportRequestModel; the "sign" header must be the
        // lower-case hex MD5 of body + the app key that data/promote/app_keys.json gives its appId.
        private void Report(Call c)
        {
            string body = c.Rec.BodyText;
            string appId = Str(ParseJson(c.Rec.Body), "appId");
            string key = appId == null ? null : Str(ReadData("promote/app_keys.json"), appId);
            c.Rec.Headers.TryGetValue("sign", out var sign);
            string error = appId == null ? "bad request" : key == null ? "unknown app" : sign == null ? "missing sign"
                : !string.Equals(sign, Md5Hex(body + key), StringComparison.OrdinalIgnoreCase) ? "bad sign" : null;
            if (error == null)
            {
                mReports.Add(body);
            }
            c.Json(new JsonObject { ["act"] = error == null ? 1 : 0, ["msg"] = error ?? "ok", ["data"] = null },
                error ?? "accepted");
        }

        public static string Md5Hex(string s) =>
            Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

        // Resources: /summary?a=<part> -> {"resourceConfig":[{"partCode","version","path"}]}; the
        // client uses path as a URL prefix for ResConfig.cfg and the files.
        private void Summary(Call c)
        {
            string part = c.Args.GetValueOrDefault("a");
            var list = new JsonArray();
            if (!string.IsNullOrEmpty(part))
            {
                var entry = mParts.TryGetValue(part, out var e) ? e : mDefaultPart;
                if (entry.HasValue)
                {
                    list.Add(new JsonObject { ["partCode"] = part, ["version"] = entry.Value.Version, ["path"] = entry.Value.Path });
                }
            }
            c.Json(new JsonObject { ["resourceConfig"] = list }, list.Count == 0 ? "no part" : "path=" + list[0]["path"]);
        }

        // A version folder without its own ResConfig.cfg gets one listing its files; "vesrion" (sic,
        // as the client spells it) is the MD5 in the form the client's CreateMD5 gives ("AB-CD-...").
        private void ResConfig(Call c, string relDir)
        {
            string dir = DataPath(relDir);
            if (dir == null || !Directory.Exists(dir))
            {
                c.Fail(404, "not found");
                return;
            }
            var list = new JsonArray();
            foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(dir, f).Replace('\\', '/');
                list.Add(new JsonObject
                {
                    ["path"] = rel, ["unityPath"] = rel,
                    ["vesrion"] = BitConverter.ToString(MD5.HashData(File.ReadAllBytes(f))), ["updateType"] = 0,
                });
            }
            c.Json(list, list.Count + " files");
        }

        private bool ServeFile(Call c, string relPath)
        {
            string full = DataPath(relPath);
            if (full == null || !File.Exists(full))
            {
                c.Fail(404, "not found");
                return false;
            }
            c.Answer = File.ReadAllBytes(full);
            c.ContentType = Path.GetExtension(full) switch
            {
                ".png" => "image/png",
                ".json" or ".cfg" => "application/json; charset=utf-8",
                ".txt" or ".lua" => "text/plain; charset=utf-8",
                _ => "application/octet-stream",
            };
            c.Rec.Result = c.Answer.Length + " bytes";
            return true;
        }

        // Drawing API: install and colour logs are JSON bodies, recorded as sent.
        private void JsonLog(Call c, List<string> log)
        {
            bool ok = ParseJson(c.Rec.Body) is JsonObject;
            if (ok) log.Add(c.Rec.BodyText);
            c.Json(new JsonObject { ["code"] = ok ? 200 : 400, ["msg"] = ok ? "ok" : "body is not a JSON object" }, ok ? "logged" : "bad json");
        }

        private void ImageUpload(Call c)
        {
            c.Rec.Headers.TryGetValue("Content-Type", out var type);
            Upload up = null;
            if (type != null && type.StartsWith("multipart/form-data")) up = ParseMultipart(c.Rec.Body, type);
            else if (type != null && type.StartsWith("application/x-www-form-urlencoded"))
            {
                up = new Upload { Fields = ParseForm(c.Rec.BodyText) };
            }
            if (up == null)
            {
                c.Json(new JsonObject { ["code"] = 400, ["msg"] = "expected a form" }, "bad form");
                return;
            }
            mUploads.Add(up);
            c.Json(new JsonObject { ["code"] = 200, ["msg"] = "ok" }, "fields=" + string.Join(",", up.Fields.Keys)
                + " files=" + string.Join(",", up.Files.Select(f => f.Name + ":" + f.FileName + "(" + f.Data.Length + " bytes)")));
        }

        private static Upload ParseMultipart(byte[] body, string contentType)
        {
            var m = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?");
            if (!m.Success) return null;
            byte[] delim = Encoding.ASCII.GetBytes("--" + m.Groups[1].Value);
            byte[] blank = Encoding.ASCII.GetBytes("\r\n\r\n");
            int pos = body.AsSpan().IndexOf(delim);
            if (pos < 0) return null;
            var up = new Upload();
            while (true)
            {
                pos += delim.Length;
                if (pos + 2 > body.Length || (body[pos] == '-' && body[pos + 1] == '-')) break;
                pos += 2;
                int next = body.AsSpan(pos).IndexOf(delim);
                int headEnd = body.AsSpan(pos).IndexOf(blank);
                if (next < 0 || headEnd < 0 || headEnd > next) break;
                next += pos;
                headEnd += pos;
                string head = Encoding.UTF8.GetString(body, pos, headEnd - pos);
                int start = headEnd + 4, end = Math.Max(start, next - 2);
                byte[] content = body[start..end];
                string name = Regex.Match(head, ";\\s*name=\"?([^\";\\r\\n]*)").Groups[1].Value;
                var file = Regex.Match(head, ";\\s*filename=\"?([^\";\\r\\n]*)");
                if (file.Success)
                {
                    up.Files.Add(new UploadFile { Name = name, FileName = file.Groups[1].Value, Data = content });
                }
                else
                {
                    up.Fields[name] = Encoding.UTF8.GetString(content);
                }
                pos = next;
            }
            return up;
        }
    }
}
