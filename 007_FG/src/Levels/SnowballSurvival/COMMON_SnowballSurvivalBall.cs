/*
 * Moves a ball around a bowl, only on the server, using a three-state machine chosen by the ball's
 * world height. Each fixed step while the game is playing applies the forces of the current state,
 * then pulls the ball toward the floor, then clears the floor flag. Collision callbacks refill the
 * floor flag and the surface normal, so those forces use contacts from the previous physics step.
 * The variance values are recalculated after the ball drops to Low or hits another ball.
 */
using System;
using FG.Common;
using UnityEngine;

namespace Levels.SnowballSurvival
{
    public class COMMON_SnowballSurvivalBall : FGBehaviour
    {
        public enum State
        {
            Low = 0,
            Middle = 1,
            High = 2
        }

        [SerializeField]
        private float _upperWorldYThreshold = 10f;
        
        [SerializeField]
        private float _lowerWorldYThreshold = 10f;

        [SerializeField]
        private Util.FloatRange _angleVariance = new Util.FloatRange(15, 45);
        
        [SerializeField]
        private Util.FloatRange _directionVarianceForce = new Util.FloatRange(10, 20);
        
        [SerializeField]
        private float _directionVarianceYScalar = 0.5f;
        
        [SerializeField]
        private float _idealSpeed = 100f;
        
        [SerializeField]
        private float _lowAcc = 50f;
        
        [SerializeField]
        private float _middleAcc = 100f;

        [SerializeField]
        private float _downwardAcc = 1f;
        
        [SerializeField]
        private float _upwardAcc = 1f;

        [SerializeField]
        private float _stickyForce = 10f;

        [SerializeField]
        private Rigidbody _rigidbody;

        private State _state = State.High;
        private Vector3 _surfaceNormal = Vector3.up;
        private bool _touchingFloor;
        private bool _varianceCalculated;
        private Vector3 _varianceDirection;
        private float _varianceForce;
        
        private void Awake()
        {
            // Off the server, only this component is removed. The ball's movement there depends on
            // whatever else drives it.
            if (!GameState.IsGameServer)
            {
                Destroy(this);
                return;
            }
        }

        private void FixedUpdate()
        {
            // While the game is not playing, no forces are applied and the floor flag is not
            // cleared.
            if (!GameState.IsGamePlaying) return;

            HandleState();
            AddStickyForceTowardsBowlFloor();
            _touchingFloor = false;
        }
        
        private void HandleState()
        {
            switch (_state)
            {
                case State.High:
                    HandleHighState();
                    break;
                
                case State.Middle:
                    HandleMiddleState();
                    break;
                
                case State.Low:
                    HandleLowState();
                    break;
            }
        }
        
        /// <summary>
        /// High never adds upward or sideways drive. It only pulls the ball down while the ball is
        /// falling.
        /// </summary>
        private void HandleHighState()
        {
            bool goingDown = _rigidbody.velocity.y <= 0;
            
            if (goingDown)
            {
                HandleGoingDown();
            }

            // when ball is now lower than upper world state threshold
            if (transform.position.y < _upperWorldYThreshold)
            {
                SetState(State.Middle);
            }
        }

        /// <summary>
        /// Middle pulls the ball down while it falls. While it rises, Middle pushes the ball along
        /// the surface and upward. It then moves to Low or High depending on which threshold the
        /// ball has crossed.
        /// </summary>
        private void HandleMiddleState()
        {
            bool goingDown = _rigidbody.velocity.y <= 0;
            
            if (goingDown)
            {
                HandleGoingDown();
            }
            else
            {
                AddMiddleDirectionalForce();
                AddUpwardForce();
            }
            
            // if ball is now lower than middle world state threshold
            if (transform.position.y < _lowerWorldYThreshold)
            {
                SetState(State.Low);
            }
            // if ball is back higher than upper world state threshold
            else if (transform.position.y > _upperWorldYThreshold)
            {
                SetState(State.High);
            }
        }

        /// <summary>
        /// Low keeps pushing along the direction of travel until the ball climbs back above the
        /// lower threshold.
        /// </summary>
        private void HandleLowState()
        {
            AddLowDirectionalForce();

            if (transform.position.y > _lowerWorldYThreshold)
            {
                SetState(State.Middle);
            }
        }
        
        /// <summary>
        /// The first step on the floor only calculates the variance. The variance force is applied
        /// from the next floor step onward.
        /// </summary>
        private void HandleGoingDown()
        {
            AddDownwardForce();

            // when on floor generate random variance
            if (_touchingFloor)
            {
                if (!_varianceCalculated)
                {
                    CalcVariance();
                }
                else
                {
                    AddVarianceForce();
                }
            }
        }

        private void AddDownwardForce()
        {
            // This is called only while the Y velocity is zero or less, so with the default ideal
            // speed of 100 the check passes and the downward acceleration is applied.
            float acc = _rigidbody.velocity.y < _idealSpeed ? _downwardAcc : 0f;

            _rigidbody.AddForceMT(Vector3.down * acc, ForceMode.Acceleration);
        }

        private void CalcVariance()
        {
            Vector3 normalDir = Vector3.ProjectOnPlane(-transform.position.normalized, _surfaceNormal);
            
            float rndAngle = UnityEngine.Random.Range(_angleVariance.Min, _angleVariance.Max);
            float sign = UnityEngine.Random.Range(0,2) == 1 ? rndAngle : -rndAngle;

            var q = Quaternion.AngleAxis(sign, _surfaceNormal);

            _varianceDirection = q * normalDir;
            
            _varianceDirection = -transform.position.normalized;

            // The force magnitude is drawn from the configured range, for example between 10 and
            // 20 with the defaults.
            _varianceForce = UnityEngine.Random.Range(_directionVarianceForce.Min, _directionVarianceForce.Max);

            _varianceCalculated = true;
        }

        private void AddStickyForceTowardsBowlFloor()
        {
            // Y is clamped so this never pushes upward. A normal of (0,1,0) removes 10 from the Y
            // velocity each step with the default sticky force, while a normal of (0,-1,0) gives a
            // zero vector.
            Vector3 adhesion = -_surfaceNormal;
            if (adhesion.y > 0f) adhesion.y = 0f;
            
            _rigidbody.AddForceMT(adhesion * _stickyForce, ForceMode.VelocityChange);
        }

        private void AddLowDirectionalForce()
        {
            // A ball at rest has a zero normalized velocity, so this adds no force until the ball
            // is already moving. The direction is flattened onto the contact surface.
            Vector3 normalisedVelDir = _rigidbody.velocity.normalized;
            
            normalisedVelDir = Vector3.ProjectOnPlane(normalisedVelDir, _surfaceNormal);

            float acc = _rigidbody.velocity.magnitude < _idealSpeed ? _lowAcc : 0f;

            _rigidbody.AddForceMT(normalisedVelDir * acc, ForceMode.Acceleration);
        }

        private void AddMiddleDirectionalForce()
        {
            Vector3 normalisedVelDir = _rigidbody.velocity.normalized;
            
            normalisedVelDir = Vector3.ProjectOnPlane(normalisedVelDir, _surfaceNormal);

            float acc = _rigidbody.velocity.magnitude < _idealSpeed ? _middleAcc : 0f;

            _rigidbody.AddForceMT(normalisedVelDir * acc, ForceMode.Acceleration);
        }

        private void AddUpwardForce()
        {
            // This runs only while the ball is rising, and it stops once the upward speed reaches
            // the ideal speed.
            float acc = _rigidbody.velocity.y < _idealSpeed ? _upwardAcc : 0f;

            _rigidbody.AddForceMT(Vector3.up * acc, ForceMode.Acceleration);
        }

        private void AddVarianceForce()
        {
            Vector3 dir = Vector3.ProjectOnPlane(_varianceDirection, _surfaceNormal);
            // Scaling the Y component reduces climbing; the default 0.5 halves it.
            dir.y *= _directionVarianceYScalar;
            
            _rigidbody.AddForceMT(dir * _varianceForce, ForceMode.Acceleration);
        }

        private void SetState(State state)
        {
            _state = state;

            // Entering Low clears the variance so that the next descent picks new values.
            if (_state == State.Low)
            {
                _varianceCalculated = false;
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.tag == "Ball")
            {
                _varianceCalculated = false;
            }
        }

        private void OnCollisionStay(Collision collision)
        {
            if (!GameState.IsGamePlaying) return;
            
            // Only contacts on this layer update the surface normal and the floor flag. The first
            // contact's normal is the one used.
            int floorLayer = 31;
            
            if (collision.gameObject.layer == floorLayer)
            {
                _surfaceNormal = collision.GetContact(0).normal;
                _touchingFloor = true;
            }
        }
    }
}
