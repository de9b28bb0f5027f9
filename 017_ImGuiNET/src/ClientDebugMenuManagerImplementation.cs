/*
 * Finds every class in the assembly that derives from DebugImguiMenuFor<T> and maps T to that
 * class, so each target type can be given an ImGui debug menu component. Opening a menu creates a
 * GameObject, adds the menu component, calls its public OnOpenedFor by reflection, and records it
 * in a static list. Closing finds the recorded menu and destroys its GameObject.
 */
using BrisaRa;
using System.Collections.Generic;
using UnityEngine;

public class ClientDebugMenuManagerImplementation : BrisaRa.ClientDebugMenuManager
{
    private static Dictionary<System.Type, System.Type> _objectTypeToDebugMenu = new Dictionary<System.Type, System.Type>();
    private static List<DebugImguiMenuForBase> _spawnedDebugMenusFor = new List<DebugImguiMenuForBase>();

    public ClientDebugMenuManagerImplementation()
    {
        // Iterate through all types in the assembly
        foreach (var type in typeof(DebugImguiMenuForBase).Assembly.GetTypes())
        {
            // Walks up the base-class chain, so a menu that derives indirectly from
            // DebugImguiMenuFor<T> is still registered; the break keeps only the nearest match.
            for (System.Type baseType = type; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(DebugImguiMenuFor<>))
                {
                    // Dictionary.Add throws if two menu classes target the same T.
                    _objectTypeToDebugMenu.Add(baseType.GetGenericArguments()[0], type);
                    break;
                }
            }
        }
    }

    protected override void InternalOpenDebugMenuFor(System.Type type, object instance)
    {
        if (_objectTypeToDebugMenu.TryGetValue(type, out var debugMenuType))
        {
            // Compares instances by reference, so each target object gets at most one menu.
            var existingScreen = _spawnedDebugMenusFor.Find(x => x.TargetType == type && x.TargetInstance == instance);
            if (existingScreen == null)
            {
                var go = new GameObject("ImGuiDebugMenu_For_" + type.Name);
                var comp = go.AddComponent(debugMenuType) as DebugImguiMenuForBase;

                // OnOpenedFor runs before TargetInstance, TargetType and IsVisible are set.
                comp.GetType().GetMethod("OnOpenedFor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Invoke(comp, new[] {instance});

                comp.TargetInstance = instance;
                comp.TargetType = type;
                comp.IsVisible = true;
                _spawnedDebugMenusFor.Add(comp);
            }
        }
    }

    protected override void InternalCloseDebugMenuFor(System.Type type, object instance)
    {
        //Clear stale components
        _spawnedDebugMenusFor.RemoveAll(x => x == null);
        
        var comp = _spawnedDebugMenusFor.Find(x => x.TargetType == type && x.TargetInstance == instance);

        if (comp)
        {
            _spawnedDebugMenusFor.Remove(comp);
            Object.Destroy(comp.gameObject);
        }
    }
}
