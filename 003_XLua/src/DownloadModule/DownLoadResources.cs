using System.IO;
using UnityEngine;

namespace DownloadModule
{
    public static class DownLoadResources
    {
        /// <summary>
        /// The local root of downloaded resources.
        /// </summary>
        public static string GetResourceRootPath()
        {
            return Path.Combine(Application.persistentDataPath, "Resources").Replace('\\', '/');
        }
    }

    /// <summary>
    /// A resource's remote path and its path under the resource root.
    /// </summary>
    public class PathPair
    {
        public string OriginPath { get; private set; }
        public string TargetPath { get; private set; }

        public PathPair(string originPath, string targetPath)
        {
            OriginPath = originPath;
            TargetPath = targetPath;
        }
    }
}
