/*
 * Readonly struct event payloads for camera control, each implementing IEvent. Overrides of the
 * close camera's binding mode and distance are paired with reset events. Target changes are paired
 * with a target reset. Events that carry no data expose one shared static Instance, so raising
 * them needs no new value each time.
 */
using Cinemachine;
using Events;
using UnityEngine;

namespace FG.Common
{
    public readonly struct OverrideCloseCameraBindingModeEvent : IEvent
    {
        public readonly CinemachineTransposer.BindingMode BindingMode;
        /// <summary>
        /// Carried next to the binding mode so receivers can tell whether a later
        /// ResetCloseCameraBindingModeEvent should undo this override.
        /// </summary>
        public readonly bool Resettable;

        public OverrideCloseCameraBindingModeEvent(CinemachineTransposer.BindingMode bindingMode, bool resettable)
        {
            BindingMode = bindingMode;
            Resettable = resettable;
        }
    }

    public readonly struct ResetCloseCameraBindingModeEvent : IEvent
    {
        /// <summary>
        /// The struct has no fields, so this shared default value is equivalent to any new
        /// instance.
        /// </summary>
        public static readonly ResetCloseCameraBindingModeEvent Instance = new ResetCloseCameraBindingModeEvent();
    }

    public readonly struct OverrideCloseCameraDistanceMultiplierEvent : IEvent
    {
        public readonly float DistanceMultiplier;

        public OverrideCloseCameraDistanceMultiplierEvent(float distanceMultiplier)
        {
            DistanceMultiplier = distanceMultiplier;
        }
    }

    public readonly struct ResetCloseCameraDistanceEvent : IEvent
    {
        public static readonly ResetCloseCameraDistanceEvent Instance = new ResetCloseCameraDistanceEvent();
    }

    public readonly struct TranslateAndSnapCameraEvent : IEvent
    {
        public readonly Vector3 Translation;
        /// <summary>
        /// Sent together with the translation, so one event can both move the camera and flip it.
        /// </summary>
        public readonly bool FlipCamera;

        public TranslateAndSnapCameraEvent(Vector3 translation, bool flipCamera)
        {
            Translation = translation;
            FlipCamera = flipCamera;
        }
    }
    
    public readonly struct ChangeCameraTargetEvent : IEvent
    {
        public readonly Transform Target;

        public ChangeCameraTargetEvent(Transform target)
        {
            Target = target;
        }
    }

    public readonly struct ResetCameraTargetEvent : IEvent
    {
        public static readonly ResetCameraTargetEvent Instance = new ResetCameraTargetEvent();
    }
    
    /// <summary>
    /// Like the reset events, this carries no data; only its type matters to handlers.
    /// </summary>
    public readonly struct RecenterAndSnapCameraNextFrame : IEvent
    {
        public static readonly RecenterAndSnapCameraNextFrame Instance = new RecenterAndSnapCameraNextFrame();
    }
}
