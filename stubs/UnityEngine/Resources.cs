// Stand-ins for UnityEngine.Resources (UnloadUnusedAssets only: nothing is loaded, so nothing to unload) and UnityEngine.AsyncOperation.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
