using UnityEngine;
// Script that serializes the generated conveyor belt mesh, preventing the need to recalculate the mesh each load
[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
public class ConveyorSerializeMesh : MonoBehaviour
{
    // The serialized values for the conveyor
    [SerializeField][HideInInspector] public bool serialized=false;
    [SerializeField][HideInInspector] public Vector2[] UV;
    [HideInInspector][SerializeField]public Vector3[] Verticies;
    [SerializeField][HideInInspector]public int[] Triangles;

    Mesh _mesh;


    // If serialized, rebuild the mesh on awake, to update the mesh to work with the specific raycasting characteristics
    void Awake()
    {
        // Skipped on the first run, when nothing has been captured yet. Start then captures
        // whatever mesh the MeshFilter holds.
        if (serialized == true)
        {
            this._mesh = Rebuild();
            // We use the shared mesh since we only want to store the mesh data once in memory
            GetComponent<MeshFilter>().sharedMesh = this._mesh;
            MeshCollider meshCollider = GetComponent<MeshCollider>();
            if (meshCollider != null)
            {
                meshCollider.sharedMesh = this._mesh;
            }
        }
   
    }
    void Start()
    {
        // Runs after Awake, so a fresh component is captured once here and rebuilt in Awake on
        // later loads.
        Serialize();
    }
    // Serialize the conveyor belt mesh data
    public void Serialize() 
    {
        if (serialized == true)
        {
            return;
        }
        Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
        UV = mesh.uv;
        Verticies = mesh.vertices;
        Triangles = mesh.triangles;
        serialized = true;
    }
    // Conveyor MeshCollider has a hard time colliding properly without recalculating the bounds, so we need to rebuild it
    public Mesh Rebuild()
    {
        Mesh mesh = new Mesh();
        // Vertices must be assigned before triangles, because Unity rejects triangle indices past
        // the current vertex array.
        mesh.vertices = this.Verticies;
        mesh.triangles = this.Triangles;
        mesh.uv = this.UV;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        return mesh;
    }
}
