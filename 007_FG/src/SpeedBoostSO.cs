/*
 * Asset wrapper that exposes one serialized SpeedBoostData instance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpeedBoost", menuName = "Scriptable Objects/Character/SpeedBoost")]
public sealed class SpeedBoostSO : ScriptableObject
{
    [SerializeField]
    private SpeedBoostData _speedBoostData;

    public SpeedBoostData SpeedBoostData => _speedBoostData;

    /// <summary>
    /// Appends the data's own ToString to the asset's.
    /// </summary>
    public override string ToString()
    {
        return base.ToString() + _speedBoostData.ToString();
    }
}
