using UnityEngine;

/// <summary>
/// The OnStateEnter will be triggered when the animator transitions into the state.
/// It will look for the Component FallGuyAnimationEventHandler in the components of the Animator
/// and invoke OnDiveEnd on this component.
/// </summary>
public class AnimatorStateDiveEvent : StateMachineBehaviour
{
    /// <summary>
    /// Callback on Entering an animator state. Triggered if the transition happens.
    /// </summary>
    /// <param name="animator">The Animator which is making the transition</param>
    /// <param name="stateInfo">The state being transitioned into</param>
    /// <param name="layerIndex">The layer this state is associated with</param>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Throws if the animator's object has no FallGuyAnimationEventHandler; the null check
        // covers only an empty OnDiveEnd.
        FallGuyAnimationEventHandler eventHandler = animator.gameObject.GetComponent<FallGuyAnimationEventHandler>();        
        eventHandler.OnDiveEnd?.Invoke();        
    }
}
