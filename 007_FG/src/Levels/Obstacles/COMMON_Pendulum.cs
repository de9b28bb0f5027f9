/*
 * Keeps a physics-driven pendulum swinging, but only on the server, and only after the game is
 * playing and a random delay has passed. Each fixed step checks whether the pendulum is near its
 * rest angle and moving slowly in the swing direction, and if so sets its angular velocity
 * outright.
 */
using Rennelor.Tools.Utils;
using FG.Common;
using UnityEngine;

namespace Levels.Obstacles
{
    [System.Obsolete("Use COMMON_NewPendulum instead")]
    public class COMMON_Pendulum : FGBehaviour
    {
        [SerializeField] private Util.FloatRange _minMaxScaler = new Util.FloatRange(1f,1f);
        [SerializeField] float _velocityThreshold;
        [SerializeField] float _pushRange;
        [SerializeField] float _delayMin;
        [SerializeField] float _delayMax;
        [SerializeField] Rigidbody _pendulumRB;

        float _delay;
        bool _canPush;
        Vector3 _swingVelocity;
        Quaternion _localToWorldRotationProjection;
        Quaternion _worldToLocalRotationProjection;

        System.Collections.IEnumerator Start()
        {
            if (!GameState.IsGameServer)
            {
                Destroy(this);
            }

            Quaternion rot = CachedTransform.rotation;
            // Built from the negated and plain Euler angles of the starting world rotation. Push
            // uses the first to read angular velocity in the pendulum's own frame.
            _worldToLocalRotationProjection = Quaternion.Euler(-rot.eulerAngles);
            _localToWorldRotationProjection = Quaternion.Euler(rot.eulerAngles);

            // The push velocity is the threshold about local x, rotated into world space and
            // scaled by a random factor from _minMaxScaler.
            _swingVelocity = CalcRandomScaledSwingVelocity(_localToWorldRotationProjection * new Vector3(_velocityThreshold, 0, 0));

            // Uses UnityEngine.Random, not the seeded randomiser, so delays differ between runs.
            _delay = Random.Range(_delayMin, _delayMax);

            System.Collections.IEnumerator waitTillGamePlaying = CoroutineUtils.WaitUntil(() => GameState.IsGamePlaying);
            yield return waitTillGamePlaying;

            yield return CoroutineUtils.WaitForSeconds.Get(_delay);
            _canPush = true;
        }

        private Vector3 CalcRandomScaledSwingVelocity(Vector3 velocity)
        {
            float multiplier = Random.Range(_minMaxScaler.Min, _minMaxScaler.Max);
            return velocity * multiplier;
        }

        void FixedUpdate()
        {
            if (_canPush)
            {
                Push();
            }
        }

        void Push()
        {
            Vector3 localAngularVelocity = _worldToLocalRotationProjection * _pendulumRB.angularVelocity;
            float currentEuler = _pendulumRB.transform.localRotation.eulerAngles.x;
            // Euler x lies in 0..360, so "near rest" is either side of 0. With _pushRange 10, at x
            // = 5 a slow forward swing is set to +_swingVelocity, and at x = 355 a slow backward
            // swing is set to -_swingVelocity.
            if (currentEuler < _pushRange && localAngularVelocity.x >= -Mathf.Epsilon && localAngularVelocity.x < _velocityThreshold)
            {
                _pendulumRB.angularVelocity = _swingVelocity;
            }
            else if (currentEuler >= 360 - _pushRange && localAngularVelocity.x <= Mathf.Epsilon && localAngularVelocity.x > -_velocityThreshold)
            {
                _pendulumRB.angularVelocity = -_swingVelocity;
            }
        }
    }
}
