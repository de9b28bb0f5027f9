/*
 * Unity asset, created from the editor's asset menu, that holds the prefabs and numeric settings
 * for a wheel maze compound object.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CompoundObject WheelMaze", menuName = "Albenia/Scriptable Objects/Compound Object Wheel Maze")]
public class WheelMazeScriptableObject : ScriptableObject
{
    public GameObject FloorCentre;
    public GameObject Edge45Internal;
    public GameObject Edge45InternalWall;
    public GameObject Edge45External;
    public GameObject Edge45ExternalWall;

    public GameObject Edge120Internal;
    public GameObject Edge120Wall;

    public GameObject EdgeCornerWall;

    public GameObject EdgeStraight;
    public GameObject EdgeStraightWall;

    /// <summary>
    /// Forward and reverse variants are kept as separate arrays of entries, each with a disk type,
    /// prefab and config name.
    /// </summary>
    public Discos[] SpinDisco_Forward;
    public Discos[] SpinDisco_Reverse;

    public GameObject BouncyTriangle;
    public GameObject BouncyTriangleBig;

    public float DiskDiameter;
    public float BounceOffset;
    public float Edge120Offset;
    public float VerticalOffset;


    /// <summary>
    /// Needed so Unity serializes the Discos arrays into the asset.
    /// </summary>
    [System.Serializable]
    public class Discos
    {
        public WheelMazeEditor.WMDiskType DiskType;
        public GameObject Prefab;
        public string ConfigName;
    }
}
