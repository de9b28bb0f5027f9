/*
 * Asset holding the ordered array of button definitions that make up one radial menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Albenia/Scriptable Objects/Radial Menu Def")]
public class LevelEditor_RadialMenuDefinition : ScriptableObject
{
    [SerializeField]
    private LevelEditor_RadialMenuButtonDefinition[] _radialDefinitions;
    public LevelEditor_RadialMenuButtonDefinition[] RadialDefinitions => _radialDefinitions;
}
