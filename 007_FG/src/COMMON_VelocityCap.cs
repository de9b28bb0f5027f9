/*
 * Caps a rigidbody's speed at MaxVelocity. The clamp runs twice per physics step: once in
 * FixedUpdate, and again from a coroutine that resumes after the step, so speed gained during the
 * simulation is capped as well. A MaxVelocity of zero or less turns the cap off.
 */
using System.Collections;
using MIVAREX.Utility;
using UnityEngine;

public class COMMON_VelocityCap : MonoBehaviour
{
    [SerializeField] private Rigidbody _rigidbody;
    [Tooltip("Note, don't adjust this value in editor in runtime")]
    [SerializeField] private float MaxVelocity;

    private float _maxVelocitySqr = 0;

    private readonly WaitForFixedUpdate _waitForFixedUpdate = Rennelor.Tools.Utils.CoroutineUtils.WaitForFixedUpdate;
    private IEnumerator _lateFixedUpdateCR;

    private void Awake()
    {
        if (_rigidbody == null)
        {
            if (TryGetComponent(out _rigidbody) == false)
            {
                GDbg.DebugLogError($"{GetType()} Tried to fetch rigidbody but there is none attached to gameobject {name}");
            }
        }
        // The limit is squared once so the per-step check needs no square root. Later changes to
        // MaxVelocity are not reflected here.
        _maxVelocitySqr = MaxVelocity * MaxVelocity;

        _lateFixedUpdateCR = LateFixedUpdate();
        StartCoroutine(_lateFixedUpdateCR);
    }

    private void FixedUpdate()
    {
        PerformClamp();
    }

    private IEnumerator LateFixedUpdate()
    {
        // The loop ends once the rigidbody is destroyed or if none was ever found.
        while (_rigidbody != null)
        {
            yield return _waitForFixedUpdate;
            PerformClamp();
        }
    }

    private void PerformClamp()
    {
        if (_rigidbody != null && _maxVelocitySqr > 0 && _rigidbody.velocity.sqrMagnitude > _maxVelocitySqr)
        {
            _rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity, MaxVelocity);
        }
    }
}
