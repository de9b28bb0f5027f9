/*
 * LodEventRouter gathers LOD handler components and wires them to two delegates owned by
 * SimpleLodController. SimpleLodController is the LODManager subscriber that forwards level
 * changes to those delegates. The controller's Start adds the router, passes its private event
 * fields by ref, and the router appends each surviving handler. The router asks each handler
 * whether it can be permanently disabled; handlers that say yes are dropped and never subscribed.
 * The controller subscribes to LodManager only on a non-server build, with object LOD not
 * deactivated in CMS settings, and with at least one surviving handler. Otherwise it destroys
 * itself.
 */
using System;
using System.Linq;
using FG.Common;
using FG.Common.LODs;
using UnityEngine;

public class LodEventRouter : FGBehaviour
{
    private System.Collections.Generic.List<ILodChangedEventHandler> _lodChangedEventHandlers;
    private System.Collections.Generic.List<ILogicalLodChangedEventHandler> _logicalLodChangedEventHandlers;

    /// <summary>
    /// Counts only the handlers that survived the CanPermanentlyDisable pass, so zero means nothing
    /// needs LOD updates.
    /// </summary>
    public int TotalLodEventCount => _lodChangedEventHandlers.Count + _logicalLodChangedEventHandlers.Count;

    /// <summary>
    /// The delegates are passed by ref because delegates are immutable. With a copy, += would build
    /// a new delegate that the controller's fields never saw.
    /// </summary>
    public void Initialize(ref Action<LodLevel> onSwitchLod, ref Action<LodLevel> onSwitchLogicalLod, bool fetchLodHandlersInChildren)
    {
        RegisterLodChangedEventHandlers(ref onSwitchLod, fetchLodHandlersInChildren);
        RegisterLogicalLodChangedEventHandlers(ref onSwitchLogicalLod, fetchLodHandlersInChildren);
    }

    private void RegisterLodChangedEventHandlers(ref Action<LodLevel> onSwitchLod, bool fetchLodHandlersInChildren)
    {
        _lodChangedEventHandlers = fetchLodHandlersInChildren
          ? GetComponentsInChildren<ILodChangedEventHandler>().ToList()
          : GetComponents<ILodChangedEventHandler>().ToList();

        for (var i = 0; i < _lodChangedEventHandlers.Count; i++)
        {
            var handler = _lodChangedEventHandlers[i];

            // CanPermanentlyDisable can destroy the handler itself. A true result removes it from
            // the list, and the index is stepped back so the next handler is not skipped.
            var removeHandler = handler.CanPermanentlyDisable(GameState.HasGameClient);
            if (removeHandler)
            {
                _lodChangedEventHandlers.RemoveAt(i);
                i--;
                continue;
            }

            onSwitchLod += handler.HandleLodChanged;
        }
    }

    private void RegisterLogicalLodChangedEventHandlers(ref Action<LodLevel> onSwitchLogicalLod, bool fetchLodHandlersInChildren)
    {
        _logicalLodChangedEventHandlers = fetchLodHandlersInChildren
          ? GetComponentsInChildren<ILogicalLodChangedEventHandler>().ToList()
          : GetComponents<ILogicalLodChangedEventHandler>().ToList();

        for (var i = 0; i < _logicalLodChangedEventHandlers.Count; i++)
        {
            var handler = _logicalLodChangedEventHandlers[i];

            // Same pass as for visual handlers. Handlers such as LogicalLodLevelPhysicsState
            // always return false here, so they are always subscribed.
            var removeHandler = handler.CanPermanentlyDisable(GameState.HasGameClient);
            if (removeHandler)
            {
                _logicalLodChangedEventHandlers.RemoveAt(i);
                i--;
                continue;
            }

            onSwitchLogicalLod += handler.HandleLogicalLodChanged;
        }
    }
}

public class SimpleLodController : FGBehaviour, ILODAware, ILODSetter
{
    public int LODSubscribeIndex { get; set; } = -1;

    private bool _isEnabled;

    public Transform LODPivotOverride;

    /// <summary>
    /// LOD distance is measured from the override transform when one is assigned, and from this
    /// object's own position otherwise.
    /// </summary>
    public Vector3 LODPosition =>
        LODPivotOverride == null ? CachedTransform.position : LODPivotOverride.position;

    public Vector3 LODExtents => Vector3.zero;

    private event Action<LodLevel> _onSwitchLod;
    private event Action<LodLevel> _onSwitchLogicalLod;

    /// <summary>
    /// Both levels start at Default, so an initial SetLod or SetLogicalLod with Default invokes no
    /// handlers.
    /// </summary>
    private LodLevel _currentLodLevel = LodLevel.Default;
    private LodLevel _currentLogicalLodLevel = LodLevel.Default;

    private LodEventRouter _lodEventRouter;

    [SerializeField]
    private bool _fetchLodHandlersInChildren;

    private void Start()
    {
        // A full LodController on the same object takes precedence. This component removes itself
        // before creating a router, and _isEnabled stays false.
        if(TryGetComponent<LodController>(out _))
        {
            Destroy(this);
            return;
        }

        _lodEventRouter = gameObject.AddComponent<LodEventRouter>();
        _lodEventRouter.Initialize(ref _onSwitchLod, ref _onSwitchLogicalLod, _fetchLodHandlersInChildren);

        // The controller is enabled only when it runs on a non-server build, object LOD is not
        // switched off in CMS settings, and at least one handler remains after the router's pass.
        _isEnabled = !GameStateView.Instance.IsGameServer && CMSGlobalSettings.DeactivateObjectLOD == false && _lodEventRouter.TotalLodEventCount > 0;

        if (_isEnabled)
        {
            LodManager.Instance.Subscribe(this);
        }
        else
        {
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes only when Start actually subscribed. The early Destroy paths leave
        // _isEnabled false.
        if (_isEnabled)
        {
            LodManager.Instance.Unsubscribe(this);
        }
    }

    /// <summary>
    /// Skips repeated levels and forwards each change to every subscribed handler. The
    /// null-conditional call covers the case where no handler was attached.
    /// </summary>
    public void SetLod(LodLevel lod)
    {
        if (_currentLodLevel == lod)
        {
            return;
        }
        _currentLodLevel = lod;
        _onSwitchLod?.Invoke(lod);
    }

    public void SetLogicalLod(LodLevel lod)
    {
        if (_currentLogicalLodLevel == lod)
        {
            return;
        }
        _currentLogicalLodLevel = lod;
        _onSwitchLogicalLod?.Invoke(lod);
    }
}
