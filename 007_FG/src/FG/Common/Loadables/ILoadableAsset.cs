/*
 * Minimal loadable asset: a name and whether it is loaded.
 */
namespace FG.Common.Loadables
{
    public interface ILoadableAsset
    {
        string Name { get; }
        bool IsLoaded { get; }
    }
}
