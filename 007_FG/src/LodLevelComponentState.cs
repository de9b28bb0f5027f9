/*
 * Generic base for components that switch a set of Unity components on or off according to the
 * visual LOD level. A subclass supplies only SetObjectActiveState, which decides what "active"
 * means for its component type. The set comes either from the serialized array or, when the flag
 * is set, from GetComponentsInChildren in Awake. That array must be filled before the LOD router
 * calls CanPermanentlyDisable.
 */
using FG.Common.LODs;
using UnityEngine;
using UnityEngine.Serialization;

//Currently ParticleSystem or ParticleSystemRenderer
public abstract class LodLevelComponentState<T> : MonoBehaviour, ILodChangedEventHandler where T : Component
{
    [SerializeField]
    private LodLevelObjectConfig _lodLevelObjectConfig;

    [FormerlySerializedAs("_populateParticleSystemsAtRuntime")]
    [SerializeField]
    protected bool _fetchComponentsAtRuntime;

    [FormerlySerializedAs("_particleSystems")]
    [SerializeField]
    [HideIf("_fetchComponentsAtRuntime")]
    private T[] _components;

    protected abstract void SetObjectActiveState(T obj, bool isActive);

    /// <summary>
    /// Starts true, so only a transition to an out-of-range level causes the first call into the
    /// subclass.
    /// </summary>
    private bool _isComponentStateActive = true;

    private void Awake()
    {
        if (_fetchComponentsAtRuntime)
        {
            // GetComponentsInChildren includes components on this GameObject as well as on its
            // children.
            _components = GetComponentsInChildren<T>();
        }
    }

    /// <summary>
    /// Returns true, so the caller drops this handler, when there is no client, the config is
    /// Disabled, or there are no components. In that case it destroys the managed components
    /// themselves and then this script.
    /// </summary>
    public bool CanPermanentlyDisable(bool hasClient)
    {
        if (!hasClient || _lodLevelObjectConfig.LodLevel == LodLevel.Disabled || _components.Length == 0)
        {
            foreach (var c in _components)
            {
                Destroy(c);
            }

            Destroy(this);
            return true;
        }

        return false;
    }

    public void HandleLodChanged(LodLevel lodLevel)
    {
        // A component set is active while the reported level is at or below the configured level
        // in enum order. The subclass is called only when that result changes.
        var isComponentStateActive = lodLevel <= _lodLevelObjectConfig.LodLevel;
        if (_isComponentStateActive == isComponentStateActive)
        {
            return;
        }

        _isComponentStateActive = isComponentStateActive;
        SetComponentsActiveStates(_isComponentStateActive);
    }

    private void SetComponentsActiveStates(bool isActive)
    {
        foreach (var c in _components)
        {
            SetObjectActiveState(c, isActive);
        }
    }
}
