/*
 * Animator state behaviour that writes the configured value to the named integer parameter each
 * time its state exits.
 */
using UnityEngine;

public class SetOnStateExitInt : StateMachineBehaviour
{
    [SerializeField]
    private string _parameterName;

    [SerializeField]
    private int _parameterValue;

    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        animator.SetInteger( _parameterName, _parameterValue );
    }
}
