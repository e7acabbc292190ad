// Stand-in-only transport for the UnityWebRequest and WWW stand-ins: performs the HTTP request
// synchronously with HttpClient, after the stand-in's redirect: with StubNet.Base set (default:
// the UNITY_STUB_NET environment variable, e.g. http://127.0.0.1:8750) the URL
// scheme://host[:port]/path?q is sent to Base/host[:port]/path?q instead. A request whose own host
// is a 192.168.* address is never sent: it fails as a network error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace UnityEngine.Networking
{
    public static class StubNet
    {
        private static string s_Base = Environment.GetEnvironmentVariable("UNITY_STUB_NET");

        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler
        {
            UseProxy = false,
            UseCookies = false,
            AllowAutoRedirect = true,
            AutomaticDecompression = DecompressionMethods.All,
        })
        {
            Timeout = Timeout.InfiniteTimeSpan,
        };

        // Stand-in only: where requests go instead of their own host; null or empty sends them as
        // they are.
        public static string Base
        {
            get { return s_Base; }
            set { s_Base = value; }
        }

        internal sealed class Response
        {
            public long code;
            public byte[] body = new byte[0];
            public string error;
            public bool networkError;
            public string reason;
            public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        // Splits "scheme://authority/rest" without normalising the path (it may hold "//").
        private static bool Split(string url, out string scheme, out string authority, out string rest)
        {
            scheme = authority = rest = null;
            int p = url == null ? -1 : url.IndexOf("://", StringComparison.Ordinal);
            if (p <= 0)
            {
                return false;
            }
            scheme = url.Substring(0, p).ToLowerInvariant();
            int start = p + 3;
            int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
            if (end < 0)
            {
                end = url.Length;
            }
            authority = url.Substring(start, end - start);
            rest = url.Substring(end);
            return true;
        }

        private static string Host(string authority)
        {
            int at = authority.LastIndexOf('@');
            string h = at >= 0 ? authority.Substring(at + 1) : authority;
            int colon = h.LastIndexOf(':');
            return colon >= 0 && !h.EndsWith("]", StringComparison.Ordinal) ? h.Substring(0, colon) : h;
        }

        internal static string Redirect(string url)
        {
            string scheme, authority, rest;
            if (string.IsNullOrEmpty(s_Base) || !Split(url, out scheme, out authority, out rest) || (scheme != "http" && scheme != "https"))
            {
                return url;
            }
            if (rest.Length > 0 && rest[0] != '/')
            {
                rest = "/" + rest;
            }
            return s_Base.TrimEnd('/') + "/" + authority + rest;
        }

        internal static Response Send(string method, string url, byte[] body, IEnumerable<KeyValuePair<string, string>> headers, int timeoutSeconds)
        {
            var res = new Response();
            string scheme, authority, rest;
            if (!Split(url, out scheme, out authority, out rest))
            {
                return Fail(res, "Cannot resolve destination host");
            }
            if (scheme == "file")
            {
                string path = Uri.UnescapeDataString(authority.Length > 0 ? "//" + authority + rest : rest);
                if (!File.Exists(path))
                {
                    return Fail(res, "Cannot connect to destination host");
                }
                res.body = File.ReadAllBytes(path);
                return res;
            }
            if (Host(authority).StartsWith("192.168.", StringComparison.Ordinal))
            {
                return Fail(res, "Cannot connect to destination host");
            }
            var req = new HttpRequestMessage(new HttpMethod(string.IsNullOrEmpty(method) ? "GET" : method), Redirect(url));
            string contentType = null;
            var other = new List<KeyValuePair<string, string>>();
            if (headers != null)
            {
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        contentType = h.Value;
                    }
                    else
                    {
                        other.Add(h);
                    }
                }
            }
            if (body != null)
            {
                req.Content = new ByteArrayContent(body);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/octet-stream");
            }
            foreach (var h in other)
            {
                if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                {
                    req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            // A timeout of zero or less becomes 100 seconds here, whereas Unity treats a zero
            // timeout as no limit. UnityWebRequest in this stub always passes zero.
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds > 0 ? timeoutSeconds : 100)))
            {
                try
                {
                    using (HttpResponseMessage resp = s_Client.SendAsync(req, cts.Token).GetAwaiter().GetResult())
                    {
                        res.code = (long)resp.StatusCode;
                        res.reason = string.IsNullOrEmpty(resp.ReasonPhrase) ? resp.StatusCode.ToString() : resp.ReasonPhrase;
                        res.body = resp.Content.ReadAsByteArrayAsync(cts.Token).GetAwaiter().GetResult();
                        foreach (var h in resp.Headers)
                        {
                            res.headers[h.Key] = string.Join(", ", h.Value);
                        }
                        foreach (var h in resp.Content.Headers)
                        {
                            res.headers[h.Key] = string.Join(", ", h.Value);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    return Fail(res, "Request timeout");
                }
                catch (Exception)
                {
                    // Every other failure, a failed DNS lookup included, reports Cannot connect to
                    // destination host. Unity reports Cannot resolve destination host for a name
                    // it cannot resolve, which this code gives only for a URL without a scheme.
                    return Fail(res, "Cannot connect to destination host");
                }
            }
            return res;
        }

        private static Response Fail(Response res, string error)
        {
            res.networkError = true;
            res.error = error;
            return res;
        }
    }
}
