/*
 * Asset holding per-platform LOD thresholds that LOD handlers compare incoming levels against.
 */
using FG.Common.LODs;
using UnityEngine;

[CreateAssetMenu(menuName = "LOD/LodLevelObjectConfig")]
public class LodLevelObjectConfig : ScriptableObject
{
    [SerializeField]
    private LodLevel _lodLevelPC;

    [SerializeField]
    private LodLevel _lodLevelPS4;

    /// <summary>
    /// The getter returns the PC field regardless of platform.
    /// </summary>
    public LodLevel LodLevel
    {
        get
        {
            return _lodLevelPC;
        }
    }
}
