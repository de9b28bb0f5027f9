/*
 * Singleton component that declares no members of its own beyond what
 * Singleton<EditorDebugManager> provides.
 */
using FG.Common;
using FG.Common.CMS;
using MIVAREX.Utility;
using Events;
using UnityEngine;

public class EditorDebugManager : Singleton<EditorDebugManager>
{
}
