/*
 * Sets the playback speed of the legacy Animation component's default clip once at startup, and
 * does nothing if the component or its clip is unassigned.
 */
using UnityEngine;

public class LegacyAnimationSpeedController : MonoBehaviour
{
    [SerializeField] private Animation _animationComponent;
    [SerializeField] private float _animationSpeed;

    // Start is called before the first frame update
    void Start()
    {
        if (_animationComponent != null && _animationComponent.clip != null)
        {
            _animationComponent[_animationComponent.clip.name].speed = _animationSpeed;
        }
    }
}
