/*
 * Extension that releases a nullable reference through the manager when one exists, and always
 * clears the variable, even if the manager is already gone.
 */
namespace FG.Common.Loadables.Utils
{
    public static class LoadableUtils
    {
        public static void ReleaseReference(this ref LoadableReference? loadableReference)
        {
            if (LoadableAssetManager.HasInstance)
            {
                if (loadableReference.HasValue)
                {
                    LoadableAssetManager.Instance.RemoveLoadableReference(loadableReference.Value);
                }
            }

            loadableReference = null;
        }
    }
}
