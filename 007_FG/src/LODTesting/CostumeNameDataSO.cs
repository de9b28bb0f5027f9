/*
 * Creatable asset that stores two serialized string lists: top names and bottom names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LODTesting
{
    [CreateAssetMenu(menuName = "LOD Tools/CostumeNamesSO")]
    public class CostumeNameDataSO : ScriptableObject
    {
        public List<string> TopNames;
        public List<string> BottomNames;
    }
}
