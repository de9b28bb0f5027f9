// Stand-in for the engine's animation playables: an output names its animator; a controller playable keeps its own
// parameters and states the way the Animator stand-in does; nothing animates.
using UnityEngine.Playables;

namespace UnityEngine.Animations
{
    public struct AnimationPlayableOutput
    {
        private sealed class Data { internal Animator Target; internal Playable Source; internal string Name; }
        private readonly Data m_Data;
        private AnimationPlayableOutput(Data data) { m_Data = data; }

        /// <summary>
        /// The graph is ignored and the output is not added to it, so nothing drives the target
        /// animator, unlike Unity.
        /// </summary>
        public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target)
            => new AnimationPlayableOutput(new Data { Name = name, Target = target });
        public static AnimationPlayableOutput Null => default;
        public bool IsOutputValid() => m_Data != null;
        public Animator GetTarget() => m_Data?.Target;
        public void SetTarget(Animator value) { if (m_Data != null) m_Data.Target = value; }
        public Playable GetSourcePlayable() => m_Data?.Source ?? Playable.Null;
        public void SetSourcePlayable(Playable value) { if (m_Data != null) m_Data.Source = value; }
        public void SetSourcePlayable(AnimatorControllerPlayable value) => SetSourcePlayable((Playable)value);
    }

    public struct AnimatorControllerPlayable
    {
        private readonly Animator m_State;
        private readonly Playable m_Playable;
        private AnimatorControllerPlayable(Animator state, Playable playable) { m_State = state; m_Playable = playable; }

        public static AnimatorControllerPlayable Null => default;
        public static AnimatorControllerPlayable Create(PlayableGraph graph, RuntimeAnimatorController controller)
            => new AnimatorControllerPlayable(new Animator { runtimeAnimatorController = controller }, Playable.Create(graph));
        public bool IsValid() => m_State != null && m_Playable.IsValid();
        public static implicit operator Playable(AnimatorControllerPlayable playable) => playable.m_Playable;

        public void SetBool(string name, bool value) => m_State.SetBool(name, value);
        public void SetBool(int id, bool value) => m_State.SetBool(id, value);
        public bool GetBool(int id) => m_State.GetBool(id);
        public void SetFloat(string name, float value) => m_State.SetFloat(name, value);
        public void SetFloat(int id, float value) => m_State.SetFloat(id, value);
        public float GetFloat(int id) => m_State.GetFloat(id);
        public void SetInteger(string name, int value) => m_State.SetInteger(name, value);
        public void SetInteger(int id, int value) => m_State.SetInteger(id, value);
        public int GetInteger(int id) => m_State.GetInteger(id);
        public void SetTrigger(string name) => m_State.SetTrigger(name);
        public void SetTrigger(int id) => m_State.SetTrigger(id);
        public void ResetTrigger(int id) => m_State.ResetTrigger(id);
        public int GetLayerCount() => m_State.layerCount;
        public float GetLayerWeight(int layerIndex) => m_State.GetLayerWeight(layerIndex);
        public void SetLayerWeight(int layerIndex, float weight) => m_State.SetLayerWeight(layerIndex, weight);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_State.GetCurrentAnimatorStateInfo(layerIndex);
        public bool IsInTransition(int layerIndex) => m_State.IsInTransition(layerIndex);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => m_State.Play(stateNameHash, layer, normalizedTime);
        /// <summary>
        /// transitionDuration is ignored: the state switches at once as with Play, unlike Unity's
        /// blend over that duration.
        /// </summary>
        public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) => m_State.Play(stateNameHash, layer, normalizedTime);
    }
}
