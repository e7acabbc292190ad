/*
 * Declares a contract giving separate emLoadPattern values for resources and for scenes.
 */
namespace AssetBundleBrowser.AssetBundlePacker
{
    public interface ILoadPattern
    {
        emLoadPattern ResourcesLoadPattern { get; }
        emLoadPattern SceneLoadPattern { get; }
    }

    public enum emLoadPattern
    {
        AssetBundle,
        Original,
        StreamingAssets,
        All,
    }
}
