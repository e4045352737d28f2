// Part of the stand-in for Unity's engine (not Unity's code): sounds are not played. A source
// counts as playing from Play until its clip's length has passed in real time (always, if it
// loops), so scripts that wait for a sound to end see it end.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float m_Length;

        internal AudioClip() { }

        /// <summary>Seconds; a blank placeholder clip lasts 0.</summary>
        public float length
        {
            get { return m_Length; }
            internal set { m_Length = value; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public int priority = 128;
        public bool loop;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startedAt;

        public bool isPlaying
        {
            get
            {
                if (!playing)
                    return false;
                if (loop)
                    return true;
                return clip != null && Time.realtimeSinceStartup - startedAt < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
