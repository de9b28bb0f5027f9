/*
 * Tags a debug button with the platform it selects.
 */
using UnityEngine;

public class LevelEditor_DEBUG_PadButtonType : MonoBehaviour
{
    public LevelEditorNavigationUIController.DebugPlatform type;
}
