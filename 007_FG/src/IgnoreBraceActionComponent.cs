#region

using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

#endregion

/// <summary>
///   Component to allow any game object influenced by gravity (either by rigidbody, or a unity character controller) to be ignored by gravity brace action
/// </summary>
public sealed class IgnoreBraceActionComponent : MonoBehaviour, IIgnoreBraceAction
{
    /// <summary>
    ///   Register any objects that don't require the gravity brace action applied when the gravity brace action is triggered
    /// </summary>
    public void Register(GameObject ownedBy)
    {
        // Registration is skipped when no PhysicsManager exists yet, so an object created before
        // the manager is never added to its ignore list.
        if (Singleton<PhysicsManager>.HasInstance)
        {
            Singleton<PhysicsManager>.Instance.RegisterObjectToIgnoreBraceAction(ownedBy);
        }
    }

    /// <summary>
    ///   Unregister a previously registered object that doesn't require the gravity brace action applied to it
    /// </summary>
    public void Unregister(GameObject ownedBy)
    {
        if (Singleton<PhysicsManager>.HasInstance)
        {
            Singleton<PhysicsManager>.Instance.UnregisterObjectToIgnoreBraceAction(ownedBy);
        }
    }

    private void Awake( ) { Register(gameObject); }

    /// <summary>
    /// Unregistering on destroy keeps the manager from holding a reference to a destroyed object;
    /// it is skipped if the manager is already gone.
    /// </summary>
    private void OnDestroy( ) { Unregister(gameObject); }
}
