// Part of the stand-in for Unity's engine (not Unity's code): the shortcut properties of
// GameObject and Component that give the engine's own components (null when there is none).
namespace UnityEngine
{
    public partial class Component
    {
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
    }

    public partial class GameObject
    {
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        /// <summary>Poses the object as the clip does at that time; the stand-in animates nothing.</summary>
        public void SampleAnimation(AnimationClip clip, float time) { }
    }
}
