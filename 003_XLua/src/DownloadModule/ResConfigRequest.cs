/*
 * Data shapes for the JSON used with the resource server: the summary response listing version
 * directories per part, and the per-file entries of the resource list that DownloadManager merges
 * and saves.
 */
using TORVILOR;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DownloadModule
{
    [Serializable]
    public class ResConfigRequest
    {
        public int Code;
        public string Msg;
        public List<ResourceConfig> resourceConfig;
    }
    [Serializable]
    public class VersionPathRequest
    {
        public List<ResourceConfig> resourceConfig;
    }
    [SerializeField]
    public class ResourceConfig
    {
        public string partCode;
        public int version;
        public string path;
    }
    [SerializeField]
    public class ResConfigNode
    {
        public string path;
        public string unityPath;
        /// <summary>
        /// Compared as a string, both with the remote list and with a local file's MD5 text.
        /// </summary>
        public string vesrion;
        /// <summary>
        /// 0 no update 1 delete 2 update
        /// </summary>
        public int updateType;
    }
}
