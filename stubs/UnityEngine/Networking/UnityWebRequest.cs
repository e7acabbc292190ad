// Stand-in for UnityEngine.Networking's UnityWebRequest (pre-2020.2 API: isNetworkError /
// isHttpError), its upload and download handlers and UnityWebRequestAsyncOperation. The request
// runs synchronously inside SendWebRequest (through StubNet), so a coroutine yielding the
// operation sees the result on its next step.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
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
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler
    {
        internal byte[] m_Data;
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
        internal void Finish() { isDone = true; }
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private bool m_Sent;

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
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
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
            byte[] body = uploadHandler != null ? uploadHandler.m_Data ?? new byte[0] : null;
            // This stub has no timeout property, so the zero passed here always becomes StubNet's
            // 100-second limit.
            StubNet.Response res = StubNet.Send(method, url, body, headers, 0);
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
            var op = new UnityWebRequestAsyncOperation();
            op.Finish();
            return op;
        }

        /// <summary>
        /// The body is empty here, so the handlers stay readable after Dispose. Unity releases the
        /// native request and by default also disposes its handlers.
        /// </summary>
        public void Dispose() { }
    }
}
