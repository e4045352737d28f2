// Part of the stand-in for Unity's engine (not Unity's code): lights, lens flares and skyboxes hold
// their settings; nothing is lit or drawn.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
    }

    public sealed class LensFlare : Behaviour
    {
    }

    public sealed class Skybox : Behaviour
    {
        public Material material;
    }
}
