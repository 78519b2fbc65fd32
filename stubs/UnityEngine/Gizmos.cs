// Stand-in for UnityEngine.Gizmos: editor scene-view drawing; there is no renderer, so nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
