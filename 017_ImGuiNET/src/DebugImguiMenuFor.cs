/*
 * Typed variant whose subclasses receive the instance they were opened for.
 */
using UnityEngine;

public abstract class DebugImguiMenuFor<T> : DebugImguiMenuForBase {

    public abstract void OnOpenedFor( T instance );

}
