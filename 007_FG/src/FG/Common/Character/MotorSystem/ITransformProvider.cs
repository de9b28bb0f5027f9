using UnityEngine;

namespace FG.Common.Character.MotorSystem
{
    /// <summary>
    /// Provides access to the current character transform
    /// </summary>
    public interface ITransformProvider
    {
        /// <summary>
        /// The server-player camera forward is settable while the local one is read-only, so the
        /// server side is written from outside.
        /// </summary>
        TransformData CurrentTransform { get; }
        Vector3 CurrentCameraForwardServerPlayer { get; set; }
        Vector3 CurrentCameraForwardLocalPlayer { get; }
    }
}
