/*
 * Holds a serialized, inspector-editable list of shader pairs, each naming an original shader and
 * its replacement.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMobileShaderSwitch : MonoBehaviour
    {
        [SerializeField] private ReplacementList m_ReplacementList;


        private void OnEnable()
        {

        }


        [Serializable]
        public class ReplacementDefinition
        {
            public Shader original = null;
            public Shader replacement = null;
        }


        [Serializable]
        public class ReplacementList
        {
            /// <summary>
            /// Starts as an empty array rather than null, so code reading items needs no null
            /// check.
            /// </summary>
            public ReplacementDefinition[] items = new ReplacementDefinition[0];
        }
    }
}
