/*
 * Tags a spawn point with one team ID, -1 by default.
 */
using UnityEngine;

namespace FG.Common;

public class OverrideTeamStartingPosition : MonoBehaviour
{
    [Tooltip("Which team can be assigned to this spawn point")]
    public int TeamId = -1;
}
