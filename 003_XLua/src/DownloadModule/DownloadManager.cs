/*
 * Keeps local asset bundles in step with a remote resource server. InitDownload first asks the
 * server for the version directory for this game and channel. It then fetches the remote resource
 * list, merges it into the cached list with a flag per entry (0 current, 1 to delete, 2 to fetch),
 * deletes files flagged 1 and marks itself inited. StartDownload and the queued StartDownloadLoop
 * then fetch, in sequence inside a coroutine, only the requested bundles flagged 2, and save the
 * list after every file. The list, version path and pending queue are static and shared by every
 * call.
 */
using TORVILOR;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace DownloadModule
{
    public class DownloadManager : MonoSingleton<DownloadManager>
    {
        /// <summary>
        /// One pending StartDownloadLoop request: the bundle names and the caller's progress and
        /// completion callbacks, kept in the queue until its download finishes.
        /// </summary>
        class DownloadChacheNode
        {
            public string[] assetNames;
            public Action<float> updateCall;
            public Action<bool> endCall;
            public DownloadChacheNode(string[] assetNames, Action<float> updateCall, Action<bool> endCall)
            {
                this.assetNames = assetNames;
                this.updateCall = updateCall;
                this.endCall = endCall;
            }
        }

        /// <summary>
        /// Server base chosen by Debug.isDebugBuild in GetNetPath and GetVersionPathRequestPath:
        /// this one for debug builds, the next one for release builds.
        /// </summary>
        private const string _baseTestUrl = "http://192.168.0.23:1234";
        private const string _baseUrl = "https://resources.example";

        public const string _configPath = "/ResConfig.cfg";
        /// <summary>
        /// Remote version directory, null until the summary request succeeds; GetCurrentVersionPath
        /// reuses it afterwards, and it prefixes each remote file URL.
        /// </summary>
        private static string _versionPath = null;
        /// <summary>
        /// Merged resource list; it is static, so every caller shares it, and it is written back to
        /// ResConfig.cfg after each change.
        /// </summary>
        private static List<ResConfigNode> _resConfig = new List<ResConfigNode>();

        /// <summary>
        /// The head stays in the queue while it downloads, so Count == 1 right after enqueueing
        /// means no other request is running.
        /// </summary>
        private static Queue<DownloadChacheNode> _downloadChache = new Queue<DownloadChacheNode>();

        /// <summary>
        /// Set by the coroutines; IsInited becomes true only after the resource list was fetched
        /// and entries flagged 1 were cleaned up.
        /// </summary>
        public bool IsLoading { get; private set; }
        public bool IsError { get; private set; }
        public bool IsInited { get; private set; }

        /// <summary>
        /// Resets the flags and loads the list saved by an earlier run. A file that fails to parse
        /// gives null from ReadJson, which becomes an empty list, and UpdateResConfig then flags
        /// every remote entry for download.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            IsInited = false;
            IsLoading = false;
            IsError = false;
            //初始化config
            string configPath = DownLoadResources.GetResourceRootPath() + _configPath;
            if (File.Exists(configPath))
            {
                _resConfig = ReadJson<List<ResConfigNode>>(configPath) ?? new List<ResConfigNode>();
            }
        }

        /// <summary>
        /// 获取资源版本目录，并下载资源描述文件，准备后续资源下载
        /// </summary>
        public void InitDownload(Action<bool> endCall)
        {
            // Once inited, further calls report success at once without contacting the server.
            if (IsInited)
            {
                Debug.Log("DownloadManager: Already Inited!");
                if (endCall != null)
                {
                    endCall(true);
                }
                return;
            }
            // Chain: version path, then resource list, then cleanup. If either network step fails,
            // endCall gets false and IsInited stays false, so a later call tries again.
            GetCurrentVersionPath((gotVersion) =>
            {
                if (gotVersion)
                {
                    DownLoadResConfig((gotConfig) =>
                    {
                        if (gotConfig)
                        {
                            RemoveRedundancy();
                            IsInited = true;
                        }
                        if (endCall != null)
                        {
                            endCall(gotConfig);
                        }
                    });
                }
                else
                {
                    if (endCall != null)
                    {
                        endCall(false);
                    }
                }
            });
        }

        #region version

        private string GetNetPath(bool addVersionPath = true)
        {
            return (Debug.isDebugBuild ? _baseTestUrl : _baseUrl)  + (addVersionPath ? _versionPath : "");
        }

        /// <summary>
        /// Query string carries the platform, game name plus channel, language, channel, app
        /// version and a staging flag of 1 or 0.
        /// </summary>
        private string GetVersionPathRequestPath()
        {
            return (Debug.isDebugBuild ? _baseTestUrl : _baseUrl) + "/summary?p=android&a=" + IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.GameName + WJUtils.GetChannelName() + "&lang=" + WJChannelUtils.GetLanguageByChannel().ToString().ToLower() + "&channel=" + WJUtils.GetChannelName() + "&v=" + Application.version + "&t=" + (IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.IsStaging ? "1" : "0");
        }

        /// <summary>
        /// Calls back at once when a version path is cached; otherwise it stores whatever the
        /// request returns, which is null on failure.
        /// </summary>
        private void GetCurrentVersionPath(Action<bool> callback)
        {
            if (!string.IsNullOrEmpty(_versionPath))
            {
                callback(true);
                return;
            }

            StartCoroutine(GetVersionPath(GetVersionPathRequestPath(), (ok, path) =>
            {
                _versionPath = path;
                print("_versionPath = " + _versionPath);
                callback(ok);
            }));
        }

        /// <summary>
        /// Picks the summary entry whose partCode equals game name plus channel name. A failed
        /// parse, a missing list or no matching entry all lead to callback(false, null) with
        /// IsError set.
        /// </summary>
        private IEnumerator GetVersionPath(string url, Action<bool, string> callback)
        {
            IsLoading = true;
            IsError = false;
            print(url);

            WWW w = new WWW(url);

            yield return w;

            VersionPathRequest result = new VersionPathRequest();

            // StringToJson returns false on a parse exception, so malformed text falls through to
            // the failure path below.
            if (w.isDone && StringToJson(w.text, out result) && result != null && result.resourceConfig != null)
            {
                print("~~~~~~~~~~~~~" + result.resourceConfig.Count);
                ResourceConfig config = result.resourceConfig.Find(r => r.partCode.Equals(IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.GameName + WJUtils.GetChannelName()));
                if (config != null)
                {
                    Debug.Log("DownloadManager: Get Successed!  " + config.path);
                    // The callback runs before IsLoading is cleared, so code inside it still sees
                    // IsLoading as true.
                    callback(true, config.path);
                    IsLoading = false;
                    IsError = false;
                    yield break;
                }
            }
            IsLoading = false;
            IsError = true;
            Debug.Log("DownloadManager: Get Fail!");
            callback(false, null);
        }

        #endregion

        #region download

        /// <summary>
        /// Reports whether an entry, found by remote path or by local unityPath, is flagged 2. With
        /// MD5Check, a missing local file or one whose hash text differs from the entry's vesrion
        /// is flagged 2 and the list is saved. An unknown path logs an error and returns false.
        /// </summary>
        public bool CheckAsset(string path, bool isRemote = true, bool MD5Check = false)
        {
            ResConfigNode node;
            if(isRemote)
            {
                node = _resConfig.Find(r => r.path.Equals(path));
            }
            else
            {
                node = _resConfig.Find(r => r.unityPath.Equals(path));
            }
            if(node != null)
            {
                if (MD5Check)
                {
                    string filePath = DownLoadResources.GetResourceRootPath() + "/" + node.unityPath;
                    if (File.Exists(filePath))
                    {
                        string md5 = CreateMD5(filePath);
                        if (!node.vesrion.Equals(md5))
                        {
                            node.updateType = 2;
                            SaveJson(DownLoadResources.GetResourceRootPath() + "//ResConfig.cfg", _resConfig);
                        }
                    }
                    else
                    {
                        node.updateType = 2;
                        SaveJson(DownLoadResources.GetResourceRootPath() + "//ResConfig.cfg", _resConfig);
                    }
                }
                return node.updateType == 2;
            }
            else
            {
                Debug.LogError("DownloadManager: " + path + "  can not found!");
                return false;
            }
        }

        /// <summary>
        /// Runs InitDownload first when needed, so callers need not call it themselves. A null or
        /// empty name list fails at once.
        /// </summary>
        public void StartDownload(string[] assetBoudleNames, Action<float> updateCall, Action<bool> endCall)
        {
            if (assetBoudleNames == null || assetBoudleNames.Length == 0)
            {
                Debug.Log("DownloadManager: Download Null!");
                endCall(false);
                return;
            }
            IsLoading = true;
            //防止顺序错误，初始化保险
            if (!IsInited)
            {
                InitDownload((inited) =>
                {
                    if (inited)
                    {
                        DownLoad(assetBoudleNames, updateCall, endCall);
                    }
                    else
                    {
                        endCall(false);
                    }
                });
            }
            else
            {
                DownLoad(assetBoudleNames, updateCall, endCall);
            }
        }

        /// <summary>
        /// Queues the request and starts processing only if the queue was empty; otherwise
        /// LoopDownload picks it up after earlier requests finish.
        /// </summary>
        public void StartDownloadLoop(string[] assetBoudleNames, Action<float> updateCall, Action<bool> endCall)
        {
            if (assetBoudleNames == null || assetBoudleNames.Length == 0)
            {
                Debug.Log("DownloadManager: Download Null!");
                if (endCall != null)
                {
                    endCall(false);
                }
                return;
            }
            _downloadChache.Enqueue(new DownloadChacheNode(assetBoudleNames, updateCall, endCall));
            if (_downloadChache.Count == 1)
            {
                LoopDownload();
            }
        }


        /// <summary>
        /// Reports to the caller first, then dequeues the head. A failed request goes back to the
        /// tail, so it keeps retrying while other queued requests get their turn. Example: queue
        /// A,B; A fails, A's endCall gets false, the queue becomes B,A and B starts one second
        /// later. Invoke refers to this method by its name string, so renaming it breaks the retry.
        /// </summary>
        private void LoopDownload()
        {
            //下载结束后才出队，下载中再调用StartDownloadLoop只排队
            DownloadChacheNode node = _downloadChache.Peek();
            StartDownload(node.assetNames, node.updateCall, (ok) =>
            {
                if (node.endCall != null)
                {
                    node.endCall(ok);
                }
                _downloadChache.Dequeue();
                if (!ok)
                {
                    _downloadChache.Enqueue(node);
                }
                if (_downloadChache.Count > 0)
                {
                    if (ok)
                    {
                        LoopDownload();
                    }
                    else
                    {
                        //失败后隔1秒再继续，网络不可用时不每帧重复请求
                        Invoke("LoopDownload", 1f);
                    }
                }
            });
        }


        /// <summary>
        /// Keeps only names whose entry, matched by unityPath, is flagged 2; unknown or current
        /// names are skipped. If none remain, endCall(true) runs synchronously.
        /// </summary>
        private void DownLoad(string[] assetBoudleNames, Action<float> updateCall, Action<bool> endCall)
        {
            //recreate
            Queue<PathPair> downloadQueue = new Queue<PathPair>();

            foreach (string bundleName in assetBoudleNames)
            {
                Debug.Log("DownloadManager:" + bundleName + " 加入队列");
                ResConfigNode node = _resConfig.Find(n => n.unityPath == bundleName);
                //如果是新的资源或者需要强制更新的
                if (node != null && node.updateType == 2)
                {
                    // Origin is the entry's remote path; target is its unityPath below the
                    // resource root.
                    downloadQueue.Enqueue(new PathPair(node.path, node.unityPath));
                }
                else
                {
                    Debug.Log("DownloadManager:" + bundleName + "不需要下载");
                }
            }
            if (downloadQueue.Count == 0)
            {
                IsLoading = false;
                if (endCall != null)
                {
                    endCall(true);
                }
                return;
            }

            StartDownLoadQueue(downloadQueue, updateCall, endCall);
        }


        private void DownLoadResConfig(Action<bool> endCall)
        {
            StartCoroutine(DoDownLoadResConfig(new PathPair(_versionPath + "//ResConfig.cfg", DownLoadResources.GetResourceRootPath() + "//ResConfig.cfg"), endCall));
        }

        /// <summary>
        /// Decodes the remote list as UTF-8 JSON and merges it before saving. A network error sets
        /// IsError, while a parse failure only returns false.
        /// </summary>
        private IEnumerator DoDownLoadResConfig(PathPair pp, Action<bool> endCall)
        {
            IsLoading = true;
            IsError = false;
            WWW w = new WWW(pp.OriginPath);
            yield return w;
            IsLoading = false;
            if (w.isDone && string.IsNullOrEmpty(w.error))
            {
                // The parent directory must exist before SaveJson can create the file.
                CheckAndCreatePath(pp.TargetPath);
                List<ResConfigNode> tempConfig = new List<ResConfigNode>();
                if (StringToJson(Encoding.UTF8.GetString(w.bytes), out tempConfig))
                {
                    UpdateResConfig(tempConfig);
                    //保存
                    SaveJson(pp.TargetPath, _resConfig);
                    if (endCall != null)
                    {
                        endCall(true);
                    }
                }
                else
                {
                    if (endCall != null)
                    {
                        endCall(false);
                    }
                }
            }
            else
            {
                IsError = true;
                Debug.Log("DownloadManager: DownLoad ResConfig Fail!");
                if (endCall != null)
                {
                    endCall(false);
                }
            }
        }

        /// <summary>
        /// Creates the parent directory of a file path when it is missing.
        /// </summary>
        private void CheckAndCreatePath(string path)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// Merges a fresh remote list into the cache, matching entries by unityPath. With an empty
        /// cache every entry is flagged 2. Otherwise a new entry or one with a different vesrion
        /// string gets 2, an unchanged entry keeps its old flag (a file still pending stays 2), and
        /// cached entries gone from the remote list are appended with flag 1. Example: cache {a v1
        /// flag 0, b v1 flag 0}, remote {a v2, c v1} gives a 2, c 2, b 1.
        /// </summary>
        private void UpdateResConfig(List<ResConfigNode> tempConfig)
        {
            if (tempConfig == null)
            {
                return;
            }

            if (_resConfig.Count == 0)
            {
                print("_resConfig.Count: New");
                foreach (var item in tempConfig)
                {
                    item.updateType = 2;//all node need update
                }
            }
            else
            {
                print("_resConfig.Count: Update");
                // A copy, so matched entries can be removed from it without touching _resConfig;
                // what is left afterwards are entries no longer on the server.
                List<ResConfigNode> configList = new List<ResConfigNode>(_resConfig);
                foreach (var tNode in tempConfig)
                {
                    ResConfigNode oNode = configList.Find(n => n.unityPath == tNode.unityPath);
                    if (oNode == null || !oNode.vesrion.Equals(tNode.vesrion))
                    {
                        tNode.updateType = 2;
                    }
                    else
                    {
                        tNode.updateType = oNode.updateType;
                    }
                    if (oNode != null)
                    {
                        configList.Remove(oNode);
                    }
                }

                print("_resConfig.Count: Delete");
                foreach (ResConfigNode item in configList)
                {
                    item.updateType = 1;
                }
                tempConfig.AddRange(configList);
            }

            _resConfig.Clear();
            _resConfig = new List<ResConfigNode>(tempConfig);
            foreach (var item in _resConfig)
            {
                print(item.path + "      " + item.updateType);
            }
            SaveJson(DownLoadResources.GetResourceRootPath() + "//ResConfig.cfg", _resConfig);
        }

        /// <summary>
        /// Walks backwards so removing an entry does not shift indices not yet visited. Entries
        /// flagged 1 whose file exists are deleted from disk and from the list. Those whose file is
        /// already gone stay in the list, and paths resolving outside the root are only logged.
        /// </summary>
        private void RemoveRedundancy()
        {
            for (int i = _resConfig.Count - 1; i > -1; i--)
            {
                ResConfigNode node = _resConfig[i];
                if (node.updateType == 1)
                {
                    string path = DownLoadResources.GetResourceRootPath() + "/" + node.unityPath;
                    if (!IsInsideResourceRoot(path))
                    {
                        Debug.LogError("DownloadManager: " + node.unityPath + " is outside the resource root!");
                        continue;
                    }
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        File.Delete(path);
                        _resConfig.Remove(node);
                    }
                }
            }
            SaveJson(DownLoadResources.GetResourceRootPath() + "//ResConfig.cfg", _resConfig);
        }

        /// <summary>
        /// Resolves both paths to absolute form and compares by prefix with a trailing separator,
        /// so a sibling such as res2 does not match root res. Example: root /data/res gives prefix
        /// /data/res/, and res/../other/f resolves to /data/other/f and is rejected. An empty root
        /// means the current directory, and any exception from GetFullPath yields false.
        /// </summary>
        private static bool IsInsideResourceRoot(string path)
        {
            try
            {
                string rootPath = DownLoadResources.GetResourceRootPath();
                string root = Path.GetFullPath(string.IsNullOrEmpty(rootPath) ? "." : rootPath)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// On an exception it logs, leaves str null and returns false.
        /// </summary>
        private bool JsonToString(object json, out string str)
        {
            str = null;
            try
            {
                str = SimpleJson.SimpleJson.SerializeObject(json);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("DownloadManager:" + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns false with default(T) on exceptions; a successful parse can still yield null,
        /// which callers check.
        /// </summary>
        private bool StringToJson<T>(string str, out T json)
        {
            try
            {
                json = SimpleJson.SimpleJson.DeserializeObject<T>(str);
                return true;
            }
            catch (Exception e)
            {
                json = default(T);
                Debug.LogError("DownloadManager:" + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Overwrites the file with the serialised object, encoding its text with Encoding.Default.
        /// </summary>
        private void SaveJson(string _fileName, object _obj)
        {
            FileStream fs = new FileStream(_fileName, FileMode.Create);
            string jsonstr = string.Empty;
            JsonToString(_obj, out jsonstr);
            byte[] json = Encoding.Default.GetBytes(jsonstr);
            fs.Write(json, 0, json.Length);
            fs.Flush();
            fs.Close();
        }

        /// <summary>
        /// Returns default(T) when parsing fails. File.ReadAllText throws on a missing file, so
        /// callers check that it exists first.
        /// </summary>
        private T ReadJson<T>(string _fileName)
        {
            string jsonstr = File.ReadAllText(_fileName);
            T assetBundleInfo;
            StringToJson<T>(jsonstr, out assetBundleInfo);
            return assetBundleInfo;
        }

        /// <summary>
        /// 清空缓存
        /// </summary>
        private void Unload()
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        private void StartDownLoadQueue(Queue<PathPair> queue, Action<float> updateCall, Action<bool> endCall)
        {
            StartCoroutine(DoDownLoadQueue(queue, updateCall, endCall));
        }

        /// <summary>
        /// Fetches each queued file in order and reports progress as (current file progress + files
        /// saved) / total. Example: 4 files, 2 saved, the third at 0.5 gives (0.5+2)/4 = 0.625.
        /// Entries no longer flagged 2 or resolving outside the root are skipped without being
        /// counted. The first failed request ends the coroutine with endCall(false), and files
        /// saved before it stay saved.
        /// </summary>
        private IEnumerator DoDownLoadQueue(Queue<PathPair> queue, Action<float> updateCall, Action<bool> endCall)
        {
            IsLoading = true;
            IsError = false;
            float readyNum = 0;
            int count = queue.Count;
            while (queue.Count > 0)
            {
                PathPair _pp = queue.Dequeue();
                Debug.Log("DownloadManager: Request " + _versionPath + "/" + _pp.OriginPath);
                ResConfigNode rcn = _resConfig.Find(n => _pp.OriginPath.Equals(n.path));
                if (rcn.updateType != 2)
                {
                    Debug.Log("DownloadManager: " + rcn.path + " don not need downloading.");
                    continue;
                }
                if (!IsInsideResourceRoot(DownLoadResources.GetResourceRootPath() + "/" + _pp.TargetPath))
                {
                    Debug.LogError("DownloadManager: " + _pp.TargetPath + " is outside the resource root!");
                    continue;
                }
                WWW w = new WWW(_versionPath + "/" + _pp.OriginPath);
                while (!w.isDone)
                {
                    if (updateCall != null)
                    {
                        Debug.Log("DownloadManager: Progress  = " + (w.progress + readyNum) / count);
                        updateCall((w.progress + readyNum) / count);
                    }
                    // Yields once per frame, so progress is reported at most once a frame.
                    yield return new WaitForEndOfFrame();
                }
                //当下载mp3时，没捕获到404的情况而报错
                if (w.isDone && string.IsNullOrEmpty(w.error))
                {
                    string savePath = DownLoadResources.GetResourceRootPath() + "/" + _pp.TargetPath;
                    CheckAndCreatePath(savePath);
                    File.WriteAllBytes(savePath, w.bytes);
                    readyNum++;
                    // Clearing the flag and saving after each file lets an interrupted run resume
                    // with only the remaining files.
                    rcn.updateType = 0;
                    SaveJson(DownLoadResources.GetResourceRootPath() + "//ResConfig.cfg", _resConfig);
                    Debug.Log("DownloadManager: Save To " + _pp.TargetPath);
                }
                else
                {
                    if (endCall != null)
                    {
                        endCall(false);
                    }
                    IsLoading = false;
                    IsError = true;
                    yield break;
                }
            }
            if (endCall != null)
            {
                endCall(true);
            }
            IsLoading = false;
            IsError = false;
        }

        /// <summary>
        /// 获取文件的MD5
        /// </summary>
        /// <param name="filename">文件的全名，包括文件的绝对路径.</param>
        /// <returns>返回获取到的MD5码.</returns>
        private string CreateMD5(string filename)
        {
            string _md5 = null;
            try
            {
                using (FileStream fileStream = File.OpenRead(filename))
                {
                    MD5 md5 = MD5.Create();
                    byte[] fileMd5Bytes = md5.ComputeHash(fileStream);
                    // BitConverter.ToString gives uppercase hex pairs joined by hyphens, so an
                    // entry's vesrion matches only in that form. On an error null is returned, and
                    // CheckAsset then flags the entry.
                    _md5 = System.BitConverter.ToString(fileMd5Bytes);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Data);
            }
            return _md5;
        }

        #endregion
    }
}
