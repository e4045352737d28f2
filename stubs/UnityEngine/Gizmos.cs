// Part of the stand-in for Unity's engine (not Unity's code): editor gizmos and blits draw
// nothing; the gizmo colour is kept.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest) { }

        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }
}
