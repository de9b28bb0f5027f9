/*
 * Base for carryable objects that show their carried state through a material colour. Awake falls
 * back to the required CarryObject sibling if none is assigned, then subscribes to its start- and
 * stop-carried events. Those events switch the optional VFX colour on and off. OnDestroy removes
 * the same subscriptions.
 */
using FG.Common.Character;
using FG.Common.Network;
using UnityEngine;

namespace FG.Common
{
    [RequireComponent(typeof(CarryObject))]
    public abstract class ActivableCarryObjectController : RMIBehaviour
    {
        [SerializeField]
        protected CarryObject _carryObject;

        [SerializeField]
        private VFXMaterialColorControl _materialColor;


        /// <summary>
        /// The CarryObject is resolved before subscribing, so the event hookup always has a target.
        /// </summary>
        protected override void Awake()
        {
            if(_carryObject == null)
            {
                _carryObject = GetComponent<CarryObject>();
            }

            _carryObject.OnStartBeingCarried += OnStartBeingCarried;
            _carryObject.OnStopBeingCarried += OnStopBeingCarried;

            base.Awake();
        }

        protected virtual void OnDestroy()
        {
            _carryObject.OnStartBeingCarried -= OnStartBeingCarried;
            _carryObject.OnStopBeingCarried -= OnStopBeingCarried;
        }

        /// <summary>
        /// No remote methods are registered here.
        /// </summary>
        protected override void RegisterRemoteMethods()
        {
        }

        /// <summary>
        /// With no colour component assigned, nothing visible changes. Overrides must call base to
        /// keep the colour switch.
        /// </summary>
        protected virtual void OnStartBeingCarried(FallGuysCharacterController obj)
        {
            if(_materialColor != null)
            {
                _materialColor.SetColorOn();
            }
        }

        protected virtual void OnStopBeingCarried(FallGuysCharacterController obj)
        {
            if(_materialColor != null)
            {
                _materialColor.SetColorOff();
            }
        }
    }
}
