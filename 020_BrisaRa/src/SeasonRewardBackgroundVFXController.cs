using UnityEngine;

/// <summary>
/// Background effect of the season rewards screen: a celebration particle system and an animator
/// driven by named triggers (such as the fade-out before the background is destroyed).
/// </summary>
public class SeasonRewardBackgroundVFXController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _particle;

    [SerializeField]
    private Animator _animator;

    public ParticleSystem Particle => _particle;

    public void SetAnimationTrigger(string triggerName)
    {
        if (_animator != null)
        {
            _animator.SetTrigger(triggerName);
        }
    }
}
