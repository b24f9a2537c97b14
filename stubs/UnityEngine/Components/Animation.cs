// Stand-in for Unity's legacy Animation and AnimationState: named clip states and a current clip, nothing animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal readonly List<Transform> mixingTransforms = new List<Transform>();

        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }

        public void AddMixingTransform(Transform mix, bool recursive = true) { mixingTransforms.Add(mix); }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        // Unity returns null for an unknown name; here a state with a blank clip is made, so callers never meet null.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) s = Add(new AnimationClip { name = name }, name);
                return s;
            }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s;
            return states.TryGetValue(name, out s) ? s.clip : null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            Add(clip ?? new AnimationClip { name = newName }, newName);
        }

        AnimationState Add(AnimationClip c, string name)
        {
            AnimationState s = new AnimationState { clip = c, name = name, wrapMode = c.wrapMode };
            states[name] = s;
            return s;
        }

        public bool Play(string animation)
        {
            clip = this[animation].clip;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }

        public void Stop() { }
    }
}
