using FG.Common;
using UnityEngine;

namespace Levels.SeeSaw {
    [RequireComponent(typeof(Rigidbody))]
    public class COMMON_SeeSaw : FGBehaviour
    {
        [SerializeField]
        private float _maxAngularVelocityRadians;
        
        protected Rigidbody _rb;

        protected virtual void Awake()
        {
            _rb = GetComponent<Rigidbody>();
            
            LimitAngularVelocity();
        }
        
        private void LimitAngularVelocity()
        {
            _rb.maxAngularVelocity = _maxAngularVelocityRadians;
        }
    }

    /// <summary>
    /// Platform that spins freely about its own up axis, is held within a tilt limit, and is sprung
    /// back upright. Runs on the server only.
    /// </summary>
    public class COMMON_SeeSaw360 : COMMON_SeeSaw
    {
        public float TiltLimit => _tiltLimit;


        [Range(0f, 80f)]
        [SerializeField]
        private float _tiltLimit = 30f;

        [SerializeField]
        private float _springConstant = 2000f;
        
        [SerializeField, Range(0, 1)]
        private float _dampingCoeff = 0.01f;


        protected override void Awake()
        {
            if (!GameState.IsGameServer)
            {
                // disable physics on client, apply transform directly from server.
                enabled = false;
                return;
            }
            
            base.Awake();
        }

        private void FixedUpdate()
        {
            // The axis that would bring transform.up back toward world up. It is zero when
            // upright, so torque and capping vanish then.
            Vector3 tiltAxis = Vector3.Cross(transform.up, Vector3.up);
            float angle = Vector3.Angle(transform.up, Vector3.up);

            // remove angular velocity in y axis so it will not stop spinning
            _rb.angularVelocity = Vector3.ProjectOnPlane(_rb.angularVelocity, transform.up);
            
            // the minimum angle between this transform's up and Vector3.up.
            
            // hard cap on how much it can tilt. 
            if (angle >= _tiltLimit)
            {
                // only apply angular restrictions if base is rotating in that direction.
                // prevents the platform from spinning off if stuck on base.
                if (Vector3.Dot(_rb.angularVelocity, tiltAxis) <= 0)
                {
                    // remove angular velocity in this local rotation axis so it will not go up the wall
                    _rb.angularVelocity = Vector3.Project(_rb.angularVelocity, Vector3.Cross(tiltAxis, transform.up));
                    // Rotates back by the overshoot. For example, a 35° tilt with a 30° limit is
                    // corrected by 5° about tiltAxis.
                    Quaternion capRotation = Quaternion.AngleAxis((angle - _tiltLimit), tiltAxis);
                    _rb.MoveRotation(capRotation * _rb.rotation);
                }
            }
            
            // torque needed to rotate transform back and upright.
            Vector3 restorationTorque = angle * _springConstant * tiltAxis;
            _rb.AddTorque(restorationTorque, ForceMode.Force);
            
            // damp angular velocity
            _rb.angularVelocity *= (1 - _dampingCoeff);
        }
    }
}
