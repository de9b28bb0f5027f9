/*
 * ScriptableObject holding the CustomiserColoursData passed to Init; Colours is null before Init
 * and can be set only from inside this class.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/ColourSO")]
    public class CostumesColourSchemasSO : ScriptableObject
    {
        public CustomiserColoursData Colours { get; private set; }


        public void Init(CustomiserColoursData colours)
        {
            Colours = colours;

        }
    }
}
