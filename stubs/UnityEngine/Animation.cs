// Part of the stand-in for Unity's engine (not Unity's code): an Animation holds its clips as
// states and remembers which one plays; no transform is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        public string name;
        public float time;
        public bool enabled;
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip;
        /// <summary>Every clip of this Animation (the default one is added if missing).</summary>
        [SerializeField] AnimationClip[] animations = new AnimationClip[0];
        [System.NonSerialized] List<AnimationState> states;

        List<AnimationState> States()
        {
            if (states == null)
            {
                states = new List<AnimationState>();
                List<AnimationClip> all = new List<AnimationClip>(animations ?? new AnimationClip[0]);
                if (clip != null && !all.Contains(clip))
                    all.Insert(0, clip);
                foreach (AnimationClip c in all)
                {
                    if (c != null)
                        states.Add(new AnimationState { clip = c, name = c.name });
                }
            }
            return states;
        }

        public int GetClipCount()
        {
            return States().Count;
        }

        public IEnumerator GetEnumerator()
        {
            return States().GetEnumerator();
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        /// <summary>Stops the other states and starts the named one; false if there is none.</summary>
        public bool Play(string animation)
        {
            AnimationState state = States().Find(s => s.name == animation);
            if (state == null)
                return false;
            foreach (AnimationState s in States())
                s.enabled = false;
            state.enabled = true;
            return true;
        }

        public void Rewind(string animation)
        {
            AnimationState state = States().Find(s => s.name == animation);
            if (state != null)
                state.time = 0f;
        }
    }
}
