/*
 * ScriptableObject storing the CustomiserFaceplatesData passed to Init; Faceplates remains null
 * until Init runs, and only this class can assign it.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/FaceplateSO")]
    public class CostumesFaceplatesSO : ScriptableObject
    {
        public CustomiserFaceplatesData Faceplates { get; private set; }

        public void Init(CustomiserFaceplatesData faceplates)
        {
            Faceplates = faceplates;
        }
    }
}
