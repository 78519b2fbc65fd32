// Stand-ins for UnityEngine.Resources (UnloadUnusedAssets only: nothing is loaded, so nothing to unload) and UnityEngine.AsyncOperation.
namespace UnityEngine
{
    public class AsyncOperation
    {
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
