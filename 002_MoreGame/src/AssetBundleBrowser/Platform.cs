/*
 * Holds Unity's streaming-assets and persistent-data folder paths as static strings.
 */
using UnityEngine;

namespace AssetBundleBrowser
{
	public static class Platform
	{
		public static string STREAMING_ASSETS_PATH = Application.streamingAssetsPath;
		public static string PERSISTENT_DATA_PATH = Application.persistentDataPath;
	}
}
