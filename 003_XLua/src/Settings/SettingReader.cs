using UnityEngine;

namespace TORVILOR
{
    /// <summary>
    /// Loads the settings asset TAsset from Resources (named as its type) once.
    /// </summary>
    public class IScriptableObjectReader<TReader, TAsset> where TAsset : ScriptableObject
    {
        static TAsset _asset;

        public static TAsset ScriptableObject
        {
            get
            {
                if (!_asset)
                {
                    _asset = Resources.Load<TAsset>(typeof(TAsset).Name);
                }
                return _asset;
            }
        }
    }

    public class SettingReader : IScriptableObjectReader<SettingReader, SettingAsset>
    {
    }

    /// <summary>
    /// The game's build settings.
    /// </summary>
    public class SettingAsset : ScriptableObject
    {
        public string GameName;
        public bool IsStaging;
        public bool isUseProductionServerInDebug;
    }
}
