/*
 * Trims character LOD meshes down to the triangles a mask texture leaves visible.
 * GenerateIndexAndVertListPerMask samples the mask under each triangle's UVs for every LOD. For
 * the kept triangles it records a list of original vertex indices plus triangle indices into that
 * list, merging corners that quantise to the same Vertex key.
 * OptimiseCharacterWithIndexAndVertList later applies those lists to the meshes and rebuilds each
 * vertex attribute array from the references. When both a top and a bottom list are given, it
 * keeps only triangles whose vertices appear in both.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CharacterPolyOptimiser
{
	/// <summary>
	/// Holds the result for one LOD. _vertReferences has one original vertex index per new vertex,
	/// and _indices has triangle corners given as positions in _vertReferences.
	/// </summary>
	[System.Serializable]
	public struct IndicesAndVertexReferenceArrayPair
	{
		public int[] _vertReferences;
		public int[] _indices;
	}

	/// <summary>
	/// A triangle is kept when any corner's red mask value falls below this. It is dropped only
	/// when all three corners sample at or above it.
	/// </summary>
	private const float _CutoffThreshold = 0.9f;

    public static void OptimiseCharacterWithIndexAndVertList(Mesh[] meshLODs, IndicesAndVertexReferenceArrayPair[] indexAndVertexListTop, IndicesAndVertexReferenceArrayPair[] indexAndVertexListBtm)
    {
        // The method returns only when both lists are null; when one is present, that one is used
        // alone.
        if (indexAndVertexListTop == null || indexAndVertexListBtm == null)
            if(indexAndVertexListTop == null && indexAndVertexListBtm == null)
                return;

        // Each list that is present needs an entry for every LOD, because entry i is read for
        // meshLODs[i].
        if ((indexAndVertexListTop != null && meshLODs.Length > indexAndVertexListTop.Length) || (indexAndVertexListBtm != null && meshLODs.Length > indexAndVertexListBtm.Length))
        { 
            Debug.LogError("Mesh LOD length is greater than indexAndVertexList length, Exiting without optimizing");
            return;
        }

        for (int i = 0; i < meshLODs.Length; i++)
        {
            if (meshLODs[i] == null)
                continue;

            var vertices = meshLODs[i].vertices;
            var uvs = meshLODs[i].uv;
            var normals = meshLODs[i].normals;
            var tangents = meshLODs[i].tangents;
            var boneWeights = meshLODs[i].boneWeights;

            var originalIndices = meshLODs[i].GetIndices(0);

            // With no bottom list the top entry is used; otherwise the bottom one is used, and the
            // block below replaces it when a top list also exists.
            int[] vertReferences = indexAndVertexListBtm == null  ? indexAndVertexListTop[i]._vertReferences : indexAndVertexListBtm[i]._vertReferences;
            int[] newIndices = indexAndVertexListBtm == null ? indexAndVertexListTop[i]._indices : indexAndVertexListBtm[i]._indices;

			if (indexAndVertexListBtm != null && indexAndVertexListTop != null)
			{
				Dictionary<Vertex, int> duplicateVertexDict = new Dictionary<Vertex, int>();

				List<int> newVertReferences = new List<int>();
				List<int> newIndexList = new List<int>();

				// Only vertices referenced by both the top and bottom lists go into this set, so
				// the result keeps what both masks keep.
				HashSet<int> mergedVertsReferenceSets = new HashSet<int>(indexAndVertexListTop[i]._vertReferences);
				mergedVertsReferenceSets.IntersectWith(new HashSet<int>(indexAndVertexListBtm[i]._vertReferences));

				for (int j = 0; j < originalIndices.Length; j += 3)
				{
					int index_1 = originalIndices[j];
					int index_2 = originalIndices[j + 1];
					int index_3 = originalIndices[j + 2];


					// A triangle survives only when all three original corners are in the shared
					// set. The references and indices are rebuilt from scratch with fresh merging.
					if (mergedVertsReferenceSets.Contains(index_1) && mergedVertsReferenceSets.Contains(index_2) && mergedVertsReferenceSets.Contains(index_3))
					{
						Vector2 uv1 = uvs[index_1];
						Vector2 uv2 = uvs[index_2];
						Vector2 uv3 = uvs[index_3];

						Vector3 vert_1 = vertices[index_1];
						Vector3 vert_2 = vertices[index_2];
						Vector3 vert_3 = vertices[index_3];

						Vector3 normal_1 = normals[index_1];
						Vector3 normal_2 = normals[index_2];
						Vector3 normal_3 = normals[index_3];

						Vertex vert = new Vertex(vert_1, uv1, normal_1);
						Vertex nextVert = new Vertex(vert_2, uv2, normal_2);
						Vertex prevVert = new Vertex(vert_3, uv3, normal_3);

						CheckDuplicatesAndAddVertexToList(duplicateVertexDict, newVertReferences, newIndexList, index_1, vert);
						CheckDuplicatesAndAddVertexToList(duplicateVertexDict, newVertReferences, newIndexList, index_2, nextVert);
						CheckDuplicatesAndAddVertexToList(duplicateVertexDict, newVertReferences, newIndexList, index_3, prevVert);
					}
				}

				vertReferences = newVertReferences.ToArray();
				newIndices = newIndexList.ToArray();
			}

			// New vertex j copies every attribute from original vertex vertReferences[j]; for
			// example, references {4, 9} produce a two-vertex mesh from originals 4 and 9.
			var vertCount = vertReferences.Length;
            var newVerts = new Vector3[vertCount];
            var newNorms = new Vector3[vertCount];
            var newTangents = new Vector4[vertCount];
            var newUVs = new Vector2[vertCount];
            var newBoneWeights = new BoneWeight[vertCount];

            for (int j = 0; j < vertCount; j++)
            {
                var index = vertReferences[j];
                newVerts[j] = vertices[index];
                newNorms[j] = normals[index];
                // Meshes without tangents keep their empty tangent array instead of getting zeroed
                // tangents.
                if (tangents.Length > 0)
                    newTangents[j] = tangents[index];
                newUVs[j] = uvs[index];
                newBoneWeights[j] = boneWeights[index];
            }

            // As CheckDuplicatesAndAddVertexToList builds them, index entries are positions in
            // vertReferences, so they fit the vertex count assigned below.
            meshLODs[i].SetIndices(newIndices, MeshTopology.Triangles, 0);
            meshLODs[i].vertices = newVerts;
            meshLODs[i].normals = newNorms;
            meshLODs[i].tangents = tangents.Length > 0 ? newTangents : tangents;
            meshLODs[i].uv = newUVs;
            meshLODs[i].boneWeights = newBoneWeights;

            // Mesh.Optimize reorders the rebuilt triangles and vertices for rendering.
            meshLODs[i].Optimize();
        }
    }

	/// <summary>
	/// Generates an array of "int" arrays containing the original vertex and index shared info to be used by
	/// "OptimiseCharacterWithIndexAndVertList" at run time.
	/// "OptimiseCharacterWithIndexAndVertList" optimizes the mesh for LODs by removing dynamically any unused vertex and index informations per the LOD level.
	/// This process provides better performance and lowers the memory needed for rendering the character
	/// </summary>
    public static void GenerateIndexAndVertListPerMask(Mesh[] meshLODs, 
                                                       Texture2D maskTextureTop,
                                                       ref int[][] vertList, ref int[][] indexMap)
    {
        // When the mask is unreadable, the ref arrays are left as they were.
        if (!maskTextureTop.isReadable)
        {
            Debug.LogError("Mask texture was not readable, Did not optimize mesh!");
            return;
        }

        List<int>[] vertLists = new List<int>[meshLODs.Length];
        List<int>[] indicesList = new List<int>[meshLODs.Length];

        //iterate through all the meshes and check them against the alpha mask
        for (int i = 0; i < meshLODs.Length; i++)
        {
            // LOD i samples mip i*2, so each LOD step quarters the mask width. A 1024-wide mask
            // gives 1024 for LOD 0, 256 for LOD 1 and 64 for LOD 2. Max keeps the width at least
            // 1.
            int mipNumber = i * 2;
            int mipTexWidth = Mathf.Max(1, maskTextureTop.width >> mipNumber);
            Color[] maskPixelsTop = maskTextureTop.GetPixels(mipNumber);

            var vertices = meshLODs[i].vertices;
            var uvs = meshLODs[i].uv;
            var normals = meshLODs[i].normals;
            var originalIndices = meshLODs[i].GetIndices(0);

            // The merge map is per LOD, so vertices merge only within one mesh.
            Dictionary<Vertex, int> duplicateVertexDict = new Dictionary<Vertex, int>();

            vertLists[i] = new List<int>();
            indicesList[i] = new List<int>();

            //loop through each triplet of indices check if the uvs sample from a point on the alpha mask
            for (int j = 0; j < originalIndices.Length; j += 3)
            {
                int index_1 = originalIndices[j];
                int index_2 = originalIndices[j + 1];
                int index_3 = originalIndices[j + 2];

                Vector2 uv1 = uvs[index_1];
                Vector2 uv2 = uvs[index_2];
                Vector2 uv3 = uvs[index_3];


                //get the value of the top mask texture at this uv coordinate
                //what we want is for each uv co-ordinate, get the color and if it isnt going to be rendered so make it transparent
                if (GetTexValAtUV(uv1, maskPixelsTop, mipTexWidth)  < _CutoffThreshold ||
                    GetTexValAtUV(uv2, maskPixelsTop, mipTexWidth)  < _CutoffThreshold ||
                    GetTexValAtUV(uv3, maskPixelsTop, mipTexWidth)  < _CutoffThreshold)
                {
                    // For a kept triangle, each corner is keyed by its quantised position, UV and
                    // normal. Corners of different triangles that share a key become one new
                    // vertex.
                    Vector3 vert_1 = vertices[index_1];
                    Vector3 vert_2 = vertices[index_2];
                    Vector3 vert_3 = vertices[index_3];

                    Vector3 normal_1 = normals[index_1];
                    Vector3 normal_2 = normals[index_2];
                    Vector3 normal_3 = normals[index_3];


                    Vertex vert = new Vertex(vert_1, uv1, normal_1);
                    Vertex nextVert = new Vertex(vert_2, uv2, normal_2);
                    Vertex prevVert = new Vertex(vert_3, uv3, normal_3);

                    CheckDuplicatesAndAddVertexToList(duplicateVertexDict, vertLists[i], indicesList[i], index_1, vert);
                    CheckDuplicatesAndAddVertexToList(duplicateVertexDict, vertLists[i], indicesList[i], index_2, nextVert);
                    CheckDuplicatesAndAddVertexToList(duplicateVertexDict, vertLists[i], indicesList[i], index_3, prevVert);
                }
            }
        }


        // The ref outputs are replaced with fresh jagged arrays, one row per LOD.
        vertList = new int[meshLODs.Length][];
        indexMap = new int[meshLODs.Length][];

        for(int i = 0; i < meshLODs.Length; i++)
        {
            vertList[i] = vertLists[i].ToArray();
            indexMap[i] = indicesList[i].ToArray();
        }
    }

    /// <summary>
    /// This is the dictionary key for merging vertices. Default struct equality compares the two
    /// packed fields, so vertices match when they agree to the quantisation step.
    /// </summary>
    struct Vertex
    {
        public long vert_normal;
        public int uv;

        public Vertex(Vector3 vert, Vector2 uv, Vector3 normal)
        {
            // The position is halved twice and shifted, mapping -2..2 to 0..1, and normals map
            // -1..1 to 0..1. For example, x = 1 becomes 0.75 and then 750, and normal x = 0
            // becomes 500.
            vert *= 0.5f;
            vert = vert * 0.5f + new Vector3(0.5f, 0.5f, 0.5f);
            normal = normal * 0.5f + new Vector3(0.5f, 0.5f, 0.5f);

            int x = Mathf.Min((int)(vert.x * 1000.0f), 999);
            int y = Mathf.Min((int)(vert.y * 1000.0f), 999);
            int z = Mathf.Min((int)(vert.z * 1000.0f), 999);

            int u = Mathf.Min((int)(normal.x * 1000.0f), 999);
            int v = Mathf.Min((int)(normal.y * 1000.0f), 999);
            int w = Mathf.Min((int)(normal.z * 1000.0f), 999);

            // Six fields of 0..999 are packed in base 1000 into one long. The top field reaches
            // 999 * 10^15, which is within the range of long.
            vert_normal = x + y * 1000L + z * 1000L * 1000 + u * 1000L * 1000 * 1000 + v * 1000L * 1000 * 1000 * 1000 + w * 1000L * 1000 * 1000 * 1000 * 1000;

            // The UV is quantised without remapping: u = 0.25 and v = 0.5 give 250 + 500 * 1000 =
            // 500250.
            int i = (int)(uv.x * 1000.0f);
            int j = (int)(uv.y * 1000.0f);

            this.uv = i + j * 1000;
        }
    }


    /// <summary>
    /// A new key takes the next slot: the slot goes into indexMap and the original index goes into
    /// newVertList. A repeated key only adds its existing slot. For example, keys A, B, A give two
    /// references and indexMap 0, 1, 0.
    /// </summary>
    static void CheckDuplicatesAndAddVertexToList(Dictionary<Vertex, int> duplicateVertexDictionary, List<int> newVertList, List<int> indexMap, int index, Vertex vertex)
    {
        if (!duplicateVertexDictionary.ContainsKey(vertex))
        {
            duplicateVertexDictionary.Add(vertex, newVertList.Count);
            indexMap.Add(newVertList.Count);
            newVertList.Add(index);
        }
        else
        {
            indexMap.Add(duplicateVertexDictionary[vertex]);
        }
    }

    static float GetTexValAtUV(Vector2 uv, Color[] maskTextureTop, int mipWidth)
    {
        //get the value of the top mask texture at this uv coordinate
        //what we want is for each uv coordinate, get the color and if it isnt going to be rendered so make it transparent
        int i = Mathf.Min((int)(mipWidth * uv.x), mipWidth - 1);
        // A u or v of exactly 1 would land one past the last column or row, so it is clamped to
        // the last one.
        int j = Mathf.Min((int)(mipWidth * uv.y), maskTextureTop.Length / mipWidth - 1);
        // Only the red channel is read, and the row count comes from the pixel count divided by
        // mipWidth. With mipWidth 256 and uv (0.5, 0.25), i is 128, j is 64, and the pixel read is
        // 64 * 256 + 128.
        float alpha = maskTextureTop[j * mipWidth + i].r;

        return alpha;
    }
}
