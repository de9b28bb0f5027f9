/*
 * Adds the type and instance a menu is opened for, visible within the assembly.
 */
using System;

using UnityEngine;

public class DebugImguiMenuForBase : DebugImguiMenuBase {

    internal Type TargetType { get; set; }
    internal object TargetInstance { get; set; }

}
