// Stand-in for Unity's Animator: parameters, per-layer current state and a clip clock that fires AnimationEvents; no animation.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        // The length a clip gets when no asset says otherwise; clip lengths drive game timers, so keep it finite and > 0.
        public static float DefaultLength = 1f;

        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public float length { get; set; } = DefaultLength;
        public WrapMode wrapMode { get; set; }

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    // With no assets, the clip list fills as the game plays states: one clip per state, named after the state's last path segment.
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimationClip> clips = new List<AnimationClip>();

        public AnimationClip[] animationClips { get { return clips.ToArray(); } }

        internal AnimationClip ClipFor(string clipName)
        {
            foreach (AnimationClip c in clips)
                if (c.name == clipName) return c;
            AnimationClip clip = new AnimationClip { name = clipName };
            clips.Add(clip);
            return clip;
        }
    }

    public struct AnimatorStateInfo
    {
        internal float m_NormalizedTime;
        internal float m_Length;

        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;

        public AnimationClip clip { get { return m_Clip; } }
    }

    public class Animator : Behaviour
    {
        sealed class Layer
        {
            public string state;
            public int hash;
            public AnimationClip clip;
            public float time;
            public float weight;
        }

        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static readonly uint[] crcTable = MakeCrcTable();

        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly List<Layer> layers = new List<Layer>();
        readonly List<string> layerNames = new List<string> { "Base Layer" };
        RuntimeAnimatorController controller;

        public float speed { get; set; } = 1f;
        /// <summary>
        /// Stored only: no root motion ever moves the transform here.
        /// </summary>
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                // Unity returns null when no controller is assigned. Here an empty controller
                // named after the object is made on first read, and clips then gather in it as
                // states are entered.
                if (controller == null) controller = new RuntimeAnimatorController { name = name };
                return controller;
            }
            set { controller = value; }
        }

        public int layerCount { get { return Math.Max(layers.Count, layerNames.Count); } }

        // Unity's hash: CRC32 of the name. The names seen are remembered so Play/CrossFade by hash know the state's name.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            int hash = (int)(crc ^ 0xFFFFFFFFu);
            lock (names) names[hash] = name;
            return hash;
        }

        static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        static string NameOf(int hash)
        {
            lock (names)
            {
                string n;
                return names.TryGetValue(hash, out n) ? n : hash.ToString();
            }
        }

        // ---- parameters ----
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        /// <summary>
        /// Parameters are only stored. No transitions read them, so states change only through Play
        /// and CrossFade. A trigger also stays set here, where Unity resets it once a transition
        /// consumes it.
        /// </summary>
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }

        /// <summary>
        /// An index past the last layer adds layers, each with weight 0, up to that index; Unity
        /// instead rejects an invalid layer index.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) { GetLayer(layerIndex).weight = weight; }

        // ---- states ----
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // A hash never passed to StringToHash has no known name. Its state and clip are then
            // named by the hash's decimal digits, and with layer -1 it goes to layer 0.
            string state = NameOf(stateNameHash);
            Layer l = GetLayer(layer < 0 ? LayerOf(state) : layer);
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (l.hash == stateNameHash && l.clip != null) return;
                Enter(l, state, stateNameHash, 0f);
            }
            else Enter(l, state, stateNameHash, 0f).time = normalizedTime * l.clip.length;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
        {
            CrossFade(StringToHash(stateName), normalizedTransitionDuration, layer, normalizedTimeOffset);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
        {
            string state = NameOf(stateHashName);
            Layer l = GetLayer(layer < 0 ? LayerOf(state) : layer);
            Enter(l, state, stateHashName, 0f);
            l.time = normalizedTimeOffset * l.clip.length;
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            int hash = StringToHash(stateName);
            Enter(GetLayer(layer < 0 ? LayerOf(stateName) : layer), stateName, hash, fixedTimeOffset);
        }

        // Transitions finish at once.
        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Layer l = Current(layerIndex);
            return new AnimatorStateInfo { m_NormalizedTime = l.time / l.clip.length, m_Length = l.clip.length };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { m_Clip = Current(layerIndex).clip } };
        }

        public void Rebind() { layers.Clear(); }

        public void StopPlayback() { }

        // ---- clock ----
        internal override void OnEngineUpdate()
        {
            // AnimatePhysics is stepped here like Normal, with the scaled delta in the engine
            // update, not in the physics step as in Unity.
            float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            if (dt <= 0f) return;
            foreach (Layer l in layers.ToArray())
            {
                if (l.clip == null) continue;
                AnimationClip clip = l.clip;
                float from = l.time;
                l.time += dt;
                FireEvents(clip, from, l.time);
            }
        }

        // Sends each event whose time lies in [from, to) of the clip, once per loop for looping clips.
        void FireEvents(AnimationClip clip, float from, float to)
        {
            if (clip.events.Count == 0) return;
            float len = clip.length;
            bool loops = clip.wrapMode == WrapMode.Loop && len > 0f;
            foreach (AnimationEvent e in clip.events.ToArray())
            {
                if (!loops)
                {
                    // With DontRequireReceiver, an event with no matching method is skipped
                    // silently, where Unity logs an error for it.
                    if (e.time >= from && e.time < to) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
                    continue;
                }
                double t = e.time + Math.Ceiling((from - e.time) / len) * len;
                for (; t < to; t += len)
                    gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
            }
        }

        Layer GetLayer(int index)
        {
            while (layers.Count <= index) layers.Add(new Layer { weight = layers.Count == 0 ? 1f : 0f });
            return layers[index];
        }

        // A layer with no state yet reports a "Default" state, so its clip info is never empty.
        Layer Current(int index)
        {
            Layer l = GetLayer(index);
            if (l.clip == null) Enter(l, "Default", StringToHash("Default"), 0f);
            return l;
        }

        Layer Enter(Layer l, string state, int hash, float startTime)
        {
            l.state = state;
            l.hash = hash;
            int dot = state.LastIndexOf('.');
            l.clip = runtimeAnimatorController.ClipFor(dot >= 0 ? state.Substring(dot + 1) : state);
            l.time = startTime;
            return l;
        }

        // "Base.X" and "Base Layer.X" are layer 0; a path starting with another "Layer..." name is a further layer, numbered as first met.
        int LayerOf(string state)
        {
            int dot = state.IndexOf('.');
            if (dot < 0) return 0;
            string first = state.Substring(0, dot);
            if (first == "Base" || first == "Base Layer" || !first.StartsWith("Layer")) return 0;
            int index = layerNames.IndexOf(first);
            if (index < 0)
            {
                layerNames.Add(first);
                index = layerNames.Count - 1;
            }
            return index;
        }
    }
}
