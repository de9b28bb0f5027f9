/*
 * Holds one prefab reference for each vacuum tube piece type: straight, joint, 90 and 45 degree
 * corners, ramp, entrance, frill and exit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "VacuumTubePrefabSO", menuName = "Scriptable Objects/Levels/Vacuum Tube Prefab Data")]
public class VacuumTubePrefabScriptableObject : ScriptableObject
{
    public GameObject _straightPiece;
    public GameObject _jointPiece;
    public GameObject _corner90Piece;
    public GameObject _corner45Piece;
    public GameObject _rampPiece;
    public GameObject _entrancePiece;
    public GameObject _frillPiece;
    public GameObject _exitPiece;
}
