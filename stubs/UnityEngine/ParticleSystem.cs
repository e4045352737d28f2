// Part of the stand-in for Unity's engine (not Unity's code): a particle system keeps its play
// state and a count of emitted particles; nothing is simulated or drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float duration = 5f;
        public float emissionRate = 10f;
        public float startLifetime = 5f;
        bool playing = true;
        int emitted;

        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public void Emit(int count) { emitted += count; }
        public void Clear() { emitted = 0; }
    }
}
