// Stand-in for UnityEngine.Networking's UnityWebRequest (pre-2020.2 API: isNetworkError /
// isHttpError), its upload and download handlers and UnityWebRequestAsyncOperation. The request
// runs synchronously inside SendWebRequest (through StubNet), so a coroutine yielding the
// operation sees the result on its next step.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        private byte[] m_Data = new byte[0];

        internal void Receive(byte[] data) { m_Data = data ?? new byte[0]; }

        public byte[] data { get { return m_Data; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;

        public byte[] data { get { return m_Data; } }
        public string contentType { get; set; }

        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }

        internal void Finish() { isDone = true; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private bool m_Sent;

        public UnityWebRequest() : this(null, kHttpVerbGET) { }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        // Seconds; 0 means no limit of its own.
        public int timeout { get; set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        // As Unity, the string is URL-escaped and sent as a urlencoded form body.
        public static UnityWebRequest Post(string uri, string postData)
        {
            var up = new UploadHandlerRaw(Encoding.UTF8.GetBytes(WebUtility.UrlEncode(postData ?? ""))) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var req = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
            foreach (var h in formData.headers)
            {
                req.SetRequestHeader(h.Key, h.Value);
            }
            return req;
        }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its result cannot be reused");
            }
            m_Sent = true;
            var headers = new Dictionary<string, string>(m_Headers, StringComparer.OrdinalIgnoreCase);
            byte[] body = uploadHandler != null ? uploadHandler.data ?? new byte[0] : null;
            if (body != null && !headers.ContainsKey("Content-Type") && uploadHandler.contentType != null)
            {
                headers["Content-Type"] = uploadHandler.contentType;
            }
            StubNet.Response res = StubNet.Send(method, url, body, headers, timeout);
            responseCode = res.code;
            isNetworkError = res.networkError;
            if (res.networkError)
            {
                error = res.error;
            }
            else if (res.code >= 400)
            {
                isHttpError = true;
                error = "HTTP/1.1 " + res.code + " " + res.reason;
            }
            if (downloadHandler != null)
            {
                downloadHandler.Receive(res.body);
            }
            isDone = true;
            var op = new UnityWebRequestAsyncOperation(this);
            op.Finish();
            return op;
        }

        public void Dispose() { }
    }
}
