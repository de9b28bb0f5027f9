/*
 * ScriptableObject holding the ShowsData given to Init; Shows is null until then and is set only
 * here.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/ShowsSO")]
    public class ShowsSO : ScriptableObject
    {
        public ShowsData Shows { get; private set; }

        public void Init(ShowsData showsData)
        {
            Shows = showsData;
        }
    }
}
