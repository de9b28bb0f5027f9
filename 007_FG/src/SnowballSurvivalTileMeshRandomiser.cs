/*
 * In Start, gives the visuals object's MeshFilter one mesh chosen at random from _randomMesh.
 */
using UnityEngine;

public class SnowballSurvivalTileMeshRandomiser : MonoBehaviour
{
    [SerializeField]
    private GameObject _visuals;

    [SerializeField]
    private Mesh[] _randomMesh;

    private void Start()
    {
        _visuals.GetComponent<MeshFilter>().mesh = _randomMesh[Random.Range(0, _randomMesh.Length)];
    }
}
