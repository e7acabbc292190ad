/*
 * Sends device install data, JSON messages and PNG images to an HTTP backend, and fetches the
 * server time. Init creates one hidden GameObject that survives scene loads and holds the
 * component. Its Start begins a resend loop and posts the install record. Every static upload
 * method needs that instance for running coroutines, and only logs an error without it. A JSON
 * post that fails is queued and retried, one item per interval, while the network is reachable;
 * form posts are not queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Facebook.Unity;
using SimpleJson;
using UnityEngine;
using UnityEngine.Networking;
using TORVILOR;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Game.ColoringDraw.Data
{
    public class UploadDataHelper : MonoBehaviour
    {
        /// <summary>
        /// Seconds between resend ticks; each tick sends at most one queued message.
        /// </summary>
        public static float ResentIntervals = 1.0f;

        public enum UploadType
        {
            Image,
            DrawMessage,
            InstallMessage,
            Time
        }

        private const string _baseTestUrl = "http://192.168.0.23:8090/doodle";
        private const string _baseUrl = "http://drawing-api.example/doodle";
        private const string _imgUrl = "/client/img/upload";
        private const string _drawUrl = "/client/log/color";
        private const string _installUrl = "/client/log/install";
        private const string _timeUrl = "/client/server/time";

        private static UploadDataHelper _instance;
        
        /// <summary>
        /// Failed JSON posts in arrival order, each with the URL it was meant for.
        /// </summary>
        private Queue<SJson> qJson = new Queue<SJson>();
        private Queue<SForm> qForm = new Queue<SForm>();

        /// <summary>
        /// Starting the resend loop first means an install post that fails already has a running
        /// loop to retry it.
        /// </summary>
        private void Start()
        {
            StartCoroutine(DOResent());
            UploadInstallMessage();
        }

        /// <summary>
        /// InstallData is not a string, so UploadMessage serializes it with SimpleJson before
        /// posting.
        /// </summary>
        private void UploadInstallMessage()
        {
            var install = new InstallData();
            install.platform = Application.platform.ToString();
            install.channel = WJUtils.GetChannelName();
            install.deviceCode = WJUtils.GetDeviceUID();
            install.language = WJChannelUtils.GetLanguageByChannel().ToString().ToLower();
            install.os = WJUtils.GetDeviceOSFullname();
            install.deviceType = SystemInfo.deviceType.ToString();
            install.appVersion = Application.version;
            install.configVersion = GetConfVersion();

            // 上传首次安装数据
            UploadMessage(
                GetUrl(UploadType.InstallMessage),
                install);
        }

        /// <summary>
        /// Drops the dots from the app version and appends "0"; for example, "1.4.2" becomes "142"
        /// and then "1420".
        /// </summary>
        public static string GetConfVersion()
        {
            string version = Application.version.Replace(".", string.Empty);
            version += "0";
            if (WJChannelUtils.IsForceGetFreeItem())
            {
                // 头条上传了test资源 导致强制获取皮肤无法成功 这里在代码中直接指定同config相同的版本 强制获得
                if (WJUtils.GetChannelName() == "TOUTIAO")
                {
                    // Under the forced-free-item flag, this one channel gets a fixed value in
                    // place of the derived one.
                    version = "1500";
                }
                Debug.Log("MT getConfVersion IsForceGetFreeItem version : " + version);
            }
            return version;
        }

        /// <summary>
        /// Calling this again has no effect, because an instance already exists. DontDestroyOnLoad
        /// keeps the queue and its coroutines alive across scene changes.
        /// </summary>
        public static void Init()
        {
            if (!_instance)
            {
                _instance = new GameObject("__Upload__Data__Helper__").AddComponent<UploadDataHelper>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            Debug.Log("UploadDataHelper Init!");
        }

        /// <summary>
        /// Creates the instance lazily on first access. The static upload methods do not use this;
        /// they need Init to have been called already.
        /// </summary>
        public static UploadDataHelper GetInstance()
        {
            if (!_instance)
            {
                Init();
            }

            return _instance;
        }

        /// <summary>
        /// The test base is used only in a debug build whose settings do not force the production
        /// server. The path for the upload type is then appended.
        /// </summary>
        public static string GetUrl(UploadType uploadType)
        {
            var debugBuild = UnityEngine.Debug.isDebugBuild;

            var url = (debugBuild && !SettingReader.ScriptableObject.isUseProductionServerInDebug) ? _baseTestUrl : _baseUrl;
            
            MonoBehaviour.print(url);
            
            switch (uploadType)
            {
                case UploadType.Image:
                    url += _imgUrl;
                    break;
                case UploadType.DrawMessage:
                    url += _drawUrl;
                    break;
                case UploadType.InstallMessage:
                    url += _installUrl;
                    break;
                case UploadType.Time:
                    url += _timeUrl;
                    break;
            }

            return url;
        }

        /// <summary>
        /// A string value is posted only if JsonSplit.IsJson accepts it, and is otherwise dropped
        /// without a log. Any other object is serialized first, and a serialization failure is
        /// logged and dropped. Retries from the queue arrive here as strings.
        /// </summary>
        public static void UploadMessage(string url, object value)
        {
            if (!_instance)
            {
                Debug.LogError("Update Data Helper Is Not Init!");
                return;
            }

            if (value is string)
            {
                var json = value.ToString();
                if (JsonSplit.IsJson(json))
                {
                    var headers = new Hashtable();
                    headers.Add("Content-Type", "application/json");
                    var bodyRaw = Encoding.UTF8.GetBytes(json);

                    Debug.Log("upload data = " + json);
                    _instance.StartCoroutine(Post(url, bodyRaw, headers));
                }
            }
            else
            {
                string str;
                if (JsonToString(value, out str))
                {
                    var headers = new Hashtable();
                    headers.Add("Content-Type", "application/json");
                    var bodyRaw = Encoding.UTF8.GetBytes(str);

                    Debug.Log("upload data = " + str);
                    _instance.StartCoroutine(Post(url, bodyRaw, headers));
                }
            }
        }

        /// <summary>
        /// Posted as a multipart form with the PNG under the field "file". This path does not queue
        /// the upload for a retry when it fails.
        /// </summary>
        public static void UploadTexture(string patternCode, string themeCode, string endTime, Texture2D texture)
        {
            if (!_instance)
            {
                Debug.LogError("Update Data Helper Is Not Init!");
                return;
            }

            var form = new WWWForm();
            form.AddField("deviceCode", WJUtils.GetDeviceUID());
            form.AddField("themeCode", themeCode);
            form.AddField("patternCode", patternCode);
            form.AddField("endTime", endTime);

            var bytes = texture.EncodeToPNG();
            form.AddBinaryData("file", bytes, texture.name + ".png");
            
            Debug.Log("upload data = {" + form + "}");
            _instance.StartCoroutine(Post(GetUrl(UploadType.Image), form));
        }

        /// <summary>
        /// Without an instance, the callback is never called.
        /// </summary>
        public static void GetDateTime(Action<string> callback)
        {
            if (!_instance)
            {
                Debug.LogError("Update Data Helper Is Not Init!");
                return;
            }

            _instance.StartCoroutine(GetTime(GetUrl(UploadType.Time), callback));
        }

        /// <summary>
        /// The callback is always called exactly once: with the server's data when the reply parses
        /// and its code is 200, and otherwise with the device's local time formatted as "yyyy-MM-dd
        /// HH:mm:ss".
        /// </summary>
        private static IEnumerator GetTime(string url, Action<string> callback)
        {
            var www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Post successed!");
                TimeRequest timeRequest = new TimeRequest();
                if (StringToJson(www.text, ref timeRequest) && timeRequest.code == 200)
                {
                    callback(timeRequest.data);
                    Debug.Log("Get time successed:" + timeRequest.data);
                }
                else
                {
                    callback(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    Debug.Log("Get time fail:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
            else
            {
                Debug.Log("Post fail!");
                callback(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                Debug.Log("Get time fail:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }

            Debug.Log(www.text);
        }

        /// <summary>
        /// Appends key=value pairs using each value's ToString. For example, "a/b" with x=1 and y=2
        /// gives "a/b?x=1&amp;y=2", and a URL that already has '?' gets '&amp;' instead. An empty
        /// or null map leaves only the separator.
        /// </summary>
        private static string CreateGetData(string url, Dictionary<string, object> formData)
        {
            var builder = new StringBuilder();
            if (formData != null && formData.Count > 0)
            {
                var enumerator = formData.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    builder.Append(enumerator.Current.Key);
                    builder.Append("=");
                    builder.Append(enumerator.Current.Value);
                    builder.Append("&");
                }
            }

            url += url.IndexOf("?") == -1 ? "?" : "&";
            url += builder.ToString().TrimEnd('&');
            return url;
        }

        /// <summary>
        /// Fires the request and only logs the outcome; the response body is not returned to any
        /// caller.
        /// </summary>
        private static IEnumerator Get(string getData)
        {
            MonoBehaviour.print("getData =      " + getData);

            var www = new WWW(getData);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Post successed!");
            }
            else
            {
                Debug.Log("Post fail!");
            }

            Debug.Log(www.text);
        }

        /// <summary>
        /// Only the outcome is logged; a failed form is dropped.
        /// </summary>
        private static IEnumerator Post(string url, WWWForm form)
        {
            var www = new WWW(url, form);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Post successed!");
            }
            else
            {
                Debug.Log("Post fail!");
            }

            Debug.Log(www.text);
        }

        /// <summary>
        /// On failure, the body is decoded back to a UTF-8 string and queued with the same URL.
        /// Each new failure re-queues it at the back, so a message keeps being retried until a post
        /// succeeds.
        /// </summary>
        private static IEnumerator Post(string url, byte[] bytes, Hashtable headers)
        {
            var www = new WWW(url, bytes, headers);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Post successed!");
            }
            else
            {
                Debug.Log("Post fail!");
                _instance.AddJsonToQueue(url, Encoding.UTF8.GetString(bytes));
            }

            Debug.Log(www.text);
        }

        /// <summary>
        /// On exception, str stays null and the error message is logged.
        /// </summary>
        private static bool JsonToString(object json, out string str)
        {
            str = null;

            try
            {
                str = SimpleJson.SimpleJson.SerializeObject(json);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }

            return false;
        }

        /// <summary>
        /// On failure, json keeps the value the caller passed in, so GetTime still checks a default
        /// code.
        /// </summary>
        private static bool StringToJson<T>(string str, ref T json)
        {
            try
            {
                json = SimpleJson.SimpleJson.DeserializeObject<T>(str);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }

            return false;
        }

        private void AddJsonToQueue(string url, string json)
        {
            var sj = new SJson();
            sj.url = url;
            sj.jsonStr = json;
            qJson.Enqueue(sj);
        }

        private void AddFormToQueue(string url, WWWForm form)
        {
            var sf = new SForm();
            sf.url = url;
            sf.form = form;
            qForm.Enqueue(sf);
        }

        /// <summary>
        /// Runs for the component's lifetime. While there is no connection, items stay queued. A
        /// dequeued item goes back through UploadMessage and Post, which queues it again if it
        /// fails.
        /// </summary>
        private IEnumerator DOResent()
        {
            while (true)
            {
                if (qJson.Count > 0 && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    var json = qJson.Dequeue();
                    UploadMessage(json.url, json.jsonStr);
                }

                yield return new WaitForSeconds(ResentIntervals);
            }
        }

        /// <summary>
        /// A URL and serialized JSON body, kept together so a retry posts to the original endpoint.
        /// </summary>
        private struct SJson
        {
            public string url;
            public string jsonStr;
        }

        private struct SForm
        {
            public string url;
            public WWWForm form;
        }
    }
}
