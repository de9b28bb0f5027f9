/*
 * Holds the references for one vacuum tube section: its mesh filters, the pivot where the next
 * section attaches, the force effector parent and a set of prefabs. GetColourVariantMesh maps the
 * ColourVariant enum to one of four serialized meshes. When the object is selected in the editor,
 * a green sphere and an arrow are drawn from the tube to the next pivot.
 */
using System.Collections.Generic;
using FG.Common;
using MIVAREX.Utility;
using UnityEngine;

namespace Levels.Obstacles
{
    public class COMMON_VacuumTube : FGBehaviour
    {
        [ReadOnly]
        public List<MeshFilter> meshFilters;
        [ReadOnly]
        public GameObject nextSectionPivot;
        [ReadOnly]
        public GameObject forceEffectorParent;
        public VacuumTubePrefabScriptableObject vacuumTubePrefabs;

        public enum ColourVariant
        {
            Blue,
            Green,
            Red,
            Yellow
        }

        [Header("Colour Variants")]
        [SerializeField, ReadOnly]
        private Mesh _blueVariant;
        [SerializeField, ReadOnly]
        private Mesh _greenVariant;
        [SerializeField, ReadOnly]
        private Mesh _redVariant;
        [SerializeField, ReadOnly]
        private Mesh _yellowVariant;

        public Mesh GetColourVariantMesh(ColourVariant colourVariant)
        {
            switch (colourVariant)
            {
                case ColourVariant.Blue:
                    return _blueVariant;
                case ColourVariant.Green:
                    return _greenVariant;
                case ColourVariant.Red:
                    return _redVariant;
                case ColourVariant.Yellow:
                    return _yellowVariant;
                // Any value outside the four named members, such as a cast integer, yields null.
                default:
                    return null;
            }
        }

        private const string BlueVariant = "BlueVariant";
        private const string GreenVariant = "GreenVariant";
        private const string RedVariant = "RedVariant";
        private const string YellowVariant = "YellowVariant";
        
        private void OnDrawGizmosSelected()
        {
            // Without a pivot nothing is drawn; the sphere at the pivot has radius 0.2.
            if (nextSectionPivot != null)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(nextSectionPivot.transform.position, 0.2f);
                GizmosUtils.DrawArrow(transform.position, nextSectionPivot.transform.position, 1f, Color.green);
            }
        }
    }
}
