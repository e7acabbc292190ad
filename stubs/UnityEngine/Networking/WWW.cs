// Stand-in for UnityEngine's WWW (a CustomYieldInstruction, request sent synchronously in the
// constructor through StubNet but done only from the next frame on, as in Unity) and WWWForm
// (urlencoded, or multipart/form-data once binary data is added, as Unity does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's WWW, this class does not implement IDisposable, so a using block around it
    /// does not compile.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        private byte[] m_Bytes = new byte[0];
        private readonly int m_Frame = Time.frameCount;

        public WWW(string url) : this(url, null, (IEnumerable<KeyValuePair<string, string>>)null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToPairs(headers)) { }

        private WWW(string url, byte[] postData, IEnumerable<KeyValuePair<string, string>> headers)
        {
            StubNet.Response res = StubNet.Send(postData != null ? "POST" : "GET", url, postData, headers, 0);
            m_Bytes = res.body;
            if (res.networkError)
            {
                error = res.error;
            }
            else if (res.code >= 400)
            {
                error = res.code + " " + res.reason;
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> ToPairs(Hashtable headers)
        {
            var list = new List<KeyValuePair<string, string>>();
            if (headers != null)
            {
                foreach (DictionaryEntry e in headers)
                {
                    list.Add(new KeyValuePair<string, string>(e.Key.ToString(), e.Value == null ? "" : e.Value.ToString()));
                }
            }
            return list;
        }

        public bool isDone { get { return Time.frameCount > m_Frame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get; private set; }
        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(m_Bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        private readonly List<Tuple<string, byte[], string, string>> m_Files = new List<Tuple<string, byte[], string, string>>();
        private readonly string m_Boundary = "stub" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            m_Files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", m_Files.Count > 0 ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded" },
                };
            }
        }

        public byte[] data
        {
            get
            {
                if (m_Files.Count == 0)
                {
                    var sb = new StringBuilder();
                    foreach (var f in m_Fields)
                    {
                        if (sb.Length > 0) sb.Append('&');
                        sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                var ms = new MemoryStream();
                Action<string> write = s =>
                {
                    byte[] b = Encoding.UTF8.GetBytes(s);
                    ms.Write(b, 0, b.Length);
                };
                foreach (var f in m_Fields)
                {
                    write("--" + m_Boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                }
                foreach (var f in m_Files)
                {
                    write("--" + m_Boundary + "\r\nContent-Type: " + f.Item4 + "\r\nContent-disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\n\r\n");
                    ms.Write(f.Item2, 0, f.Item2.Length);
                    write("\r\n");
                }
                write("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
