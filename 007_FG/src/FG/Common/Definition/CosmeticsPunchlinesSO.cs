/*
 * ScriptableObject holding the CustomiserPunchlinesData given to Init; Punchlines stays null until
 * Init runs, and only this class sets it.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/PunchlinesSO")]
    public class CosmeticsPunchlinesSO : ScriptableObject
    {
        public CustomiserPunchlinesData Punchlines { get; private set; }

        public void Init(CustomiserPunchlinesData punchlines)
        {
            Punchlines = punchlines;
        }
    }
}
