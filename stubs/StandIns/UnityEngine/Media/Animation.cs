// Stand-in for Unity's animation objects: UnityEngine.Animator (parameters kept by name, Play sets the current
// state and runs the controller's StateMachineBehaviours' OnStateExit/OnStateEnter), RuntimeAnimatorController (its clips
// and behaviours are engine data the host fills), AnimatorOverrideController (clip overrides), AnimationClip,
// AnimatorStateInfo and StateMachineBehaviour. No curves are sampled.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{

    public class AnimationClip : Object
    {
        public float length = 1;
    }
    public class RuntimeAnimatorController : Object
    {
        /// <summary>Stand-in data: the controller's clips and state behaviours (the host fills them as the asset holds).</summary>
        public List<AnimationClip> clips = new List<AnimationClip>();
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public virtual AnimationClip[] animationClips => clips.ToArray();
    }
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        RuntimeAnimatorController m_ctrl;
        readonly Dictionary<AnimationClip, AnimationClip> map = new Dictionary<AnimationClip, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get => m_ctrl; set { m_ctrl = value; map.Clear(); if (value != null) behaviours = value.behaviours; } }
        IEnumerable<AnimationClip> Originals => m_ctrl != null ? m_ctrl.animationClips : clips.ToArray();
        /// <summary>The clips in effect: each original clip replaced by its override when it has one.</summary>
        public override AnimationClip[] animationClips { get { var l = new List<AnimationClip>(); foreach (var c in Originals) l.Add(map.TryGetValue(c, out var o) && o != null ? o : c); return l.ToArray(); } }
        public AnimationClip this[AnimationClip original] { get => original != null && map.TryGetValue(original, out var o) ? o : null; set { if (original != null) map[original] = value; } }
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides) { foreach (var kv in overrides) this[kv.Key] = kv.Value; }
    }
    public struct AnimatorStateInfo
    {
        internal string name; internal float len, time, spd;
    }
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> prm = new Dictionary<string, object>();
        RuntimeAnimatorController m_ctrl;
        string state = "";
        float stateStart;
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get => m_ctrl; set { m_ctrl = value; Rebind(); } }
        public static int StringToHash(string name) { unchecked { int h = 0; foreach (var c in name ?? "") h = h * 31 + c; return h; } }
        string Name(int id) { foreach (var k in prm.Keys) if (StringToHash(k) == id) return k; return id.ToString(); }
        T Get<T>(string n) => prm.TryGetValue(n, out var v) && v is T t ? t : default;
        /// <summary>
        /// Any name is stored, even one the controller does not define, and reads of it then return
        /// that value. Unity differs, because it warns that the parameter does not exist.
        /// </summary>
        public void SetBool(string name, bool value) => prm[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => prm[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => prm[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        AnimationClip Clip(string s) { if (m_ctrl != null) foreach (var c in m_ctrl.animationClips) if (c != null && c.name == s) return c; return null; }
        AnimatorStateInfo Info()
        {
            var c = Clip(state);
            return new AnimatorStateInfo { name = state, len = c != null ? c.length : 1, time = (Time.time - stateStart) * speed, spd = speed };
        }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var old = Info(); bool change = stateName != state;
            if (change && m_ctrl != null && state != "") foreach (var b in m_ctrl.behaviours.ToArray()) b.OnStateExit(this, old, 0);
            state = stateName ?? ""; var c = Clip(state);
            stateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime * (c != null ? c.length : 1) / (speed == 0 ? 1 : speed));
            // The layer argument is ignored, so every behaviour gets layer index 0. Both callbacks
            // also run inside Play itself, while Unity applies Play and calls the behaviours
            // during the animator's next evaluation.
            if (m_ctrl != null) foreach (var b in m_ctrl.behaviours.ToArray()) b.OnStateEnter(this, Info(), 0);
        }
        public void Rebind() => prm.Clear();
        /// <summary>
        /// The body is empty, so no state advances and no behaviour callback runs. In Unity,
        /// Update(deltaTime) steps the animator by that time.
        /// </summary>
        public void Update(float deltaTime) { }
    }

}
