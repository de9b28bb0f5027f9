/*
 * A ScriptableObject asset, creatable from the editor's Create menu, that serialises an array of
 * CharacterPolyOptimiser index and vertex-reference array pairs.
 */
using UnityEngine;

namespace FG.Common
{
    [CreateAssetMenu(menuName = "Fall Guys Optimiser/Character Poly Optimisation Data")]
    public class CharacterPolyOptimisationData : ScriptableObject
    {
        [SerializeField]
        public CharacterPolyOptimiser.IndicesAndVertexReferenceArrayPair[] _indexAndVertexListPerLOD;
    }
}
