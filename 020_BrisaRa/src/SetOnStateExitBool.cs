/*
 * Animator state behaviour that writes the configured value to the named bool parameter each time
 * its state exits.
 */
using UnityEngine;

public class SetOnStateExitBool : StateMachineBehaviour
{
    [SerializeField]
    private string _parameterName;

    [SerializeField]
    private bool _parameterValue;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(_parameterName, _parameterValue);
    }
}
