using System.IO;
using UnityEngine;

namespace MoreGame
{
    public static class G
    {
        public static readonly WaitForSeconds FiveSeconds = new WaitForSeconds(5f);
        public static readonly WaitForSeconds TenSeconds = new WaitForSeconds(10f);

        /// <summary>
        /// A cached image is valid while its file is there and not empty.
        /// </summary>
        public static bool IsCacheValid(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path) && new FileInfo(path).Length > 0;
        }
    }
}
