// Stand-in for the engine's Animator: parameters are set and read back, states are entered by Play (on an animator
// given a controller; one without has no states), layer weights are held; no controller asset is loaded, so no clip plays and no state machine runs by itself.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public struct AnimatorStateInfo
    {
        internal int m_Hash;
        internal float m_NormalizedTime;
        internal float m_Speed;
        public int shortNameHash => m_Hash;
        public int fullPathHash => m_Hash;
        [Obsolete] public int nameHash => m_Hash;
        /// <summary>
        /// tagHash, length, speedMultiplier and loop are fixed values, unlike Unity, which reads
        /// them from the state; fullPathHash here gives the same hash as shortNameHash, whereas
        /// Unity hashes the layer-qualified path.
        /// </summary>
        public int tagHash => 0;
        public float normalizedTime => m_NormalizedTime;
        public float length => 0f;
        public float speed => m_Speed;
        public float speedMultiplier => 1f;
        public bool loop => false;
        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
        public bool IsTag(string tag) => false;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip => null;
        public float weight => 0f;
    }

    public partial class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash => Animator.StringToHash(name);
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public partial class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        private readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        private readonly Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool writeDefaultValuesOnDisable { get; set; }
        public bool fireEvents { get; set; } = true;
        public bool logWarnings { get; set; } = true;
        public bool isInitialized => runtimeAnimatorController != null;
        public bool hasBoundPlayables => false;
        public bool isOptimizable => false;
        public bool isHuman => false;
        public Vector3 deltaPosition => Vector3.zero;
        public Quaternion deltaRotation => Quaternion.identity;
        public Vector3 velocity => Vector3.zero;
        public Vector3 rootPosition { get => transform.position; set => transform.position = value; }
        public Quaternion rootRotation { get => transform.rotation; set => transform.rotation = value; }
        // Layers are the controller's (its base layer first); with no controller there are none.
        private string[] Layers => runtimeAnimatorController != null ? runtimeAnimatorController.m_Layers : RuntimeAnimatorController.s_BaseLayerOnly;
        public int layerCount => runtimeAnimatorController != null ? Layers.Length : 0;
        /// <summary>
        /// Always empty, whatever has been set, unlike Unity, which lists the controller's
        /// parameters.
        /// </summary>
        public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];
        public int parameterCount => 0;

        /// <summary>The engine's name hash: CRC-32 of the UTF-8 name.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        private T Get<T>(int id) => m_Params.TryGetValue(id, out object v) && v is T t ? t : default;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        /// <summary>
        /// Any id is stored, even one the controller lacks, where Unity warns that the parameter
        /// does not exist.
        /// </summary>
        public void SetBool(int id, bool value) => m_Params[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => m_Params[id] = value;
        /// <summary>
        /// dampTime and deltaTime are ignored and the value is set at once, unlike Unity, which
        /// damps toward it over time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
        public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, value);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => Get<float>(id);
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => m_Params[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => Get<int>(id);
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => m_Params[id] = true;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => m_Params[id] = false;
        public bool IsParameterControlledByCurve(string name) => false;

        public int GetLayerIndex(string layerName) => Array.IndexOf(Layers, layerName);
        public string GetLayerName(int layerIndex) => layerIndex >= 0 && layerIndex < Layers.Length ? Layers[layerIndex] : string.Empty;
        public float GetLayerWeight(int layerIndex) => m_LayerWeights.TryGetValue(layerIndex, out float w) ? w : (layerIndex == 0 ? 1f : 0f);
        public void SetLayerWeight(int layerIndex, float weight) => m_LayerWeights[layerIndex] = weight;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_States.TryGetValue(layerIndex, out var s) ? s : new AnimatorStateInfo { m_Speed = 1f };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public void GetCurrentAnimatorClipInfo(int layerIndex, List<AnimatorClipInfo> clips) => clips.Clear();
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public bool IsInTransition(int layerIndex) => false;
        /// <summary>
        /// True only when stateID is the state last played on that layer, unlike Unity, which asks
        /// whether the controller has such a state at all.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => m_States.TryGetValue(layerIndex, out var s) && s.m_Hash == stateID;

        public void Play(string stateName) => Play(StringToHash(stateName), -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);
        /// <summary>
        /// A layer of -1 always means layer 0, where Unity searches the layers for the state; the
        /// state becomes current at once, with no check that it exists.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (runtimeAnimatorController == null) return;
            int l = layer < 0 ? 0 : layer;
            m_States[l] = new AnimatorStateInfo { m_Hash = stateNameHash, m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime, m_Speed = 1f };
        }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f) => Play(stateName, layer, 0f);
        public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = 0f) => Play(stateNameHash, layer, 0f);
        /// <summary>
        /// No transition is made: the duration is ignored and the state is entered at once, so
        /// IsInTransition stays false.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f) => Play(stateName, layer, normalizedTimeOffset);
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f) => Play(stateHashName, layer, normalizedTimeOffset);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) => Play(stateName, layer, 0f);
        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) => Play(stateHashName, layer, 0f);

        /// <summary>
        /// Does nothing, unlike Unity, which evaluates the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }
        public void Rebind() { m_Params.Clear(); m_States.Clear(); }
        public void WriteDefaultValues() { }
        public void StopPlayback() { }
        public T GetBehaviour<T>() where T : StateMachineBehaviour => null;
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => new T[0];
    }

    public partial class Avatar : Object
    {
        public bool isValid => false;
        public bool isHuman => false;
    }

    public partial class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// Always empty, unlike Unity, which lists the controller's clips; so overridesCount is 0
        /// and GetOverrides fills nothing for any controller here.
        /// </summary>
        public AnimationClip[] animationClips => new AnimationClip[0];
    }

    public partial class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public int overridesCount => runtimeAnimatorController != null ? runtimeAnimatorController.animationClips.Length : 0;

        public AnimationClip this[string name]
        {
            get => m_Overrides.TryGetValue(name, out AnimationClip c) ? c : null;
            set => m_Overrides[name] = value;
        }
        public AnimationClip this[AnimationClip clip]
        {
            get => clip != null ? this[clip.name] : null;
            set { if (clip != null) this[clip.name] = value; }
        }

        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            if (runtimeAnimatorController == null) return;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(clip, this[clip]));
        }
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            foreach (var kv in overrides) this[kv.Key] = kv.Value;
        }
    }

    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }
}
