/*
 * Message box that writes its title into an optional label and tints that label material's outline
 * colour with a configured colour when it starts. With no label assigned, Start does nothing.
 */
using UnityEngine;
using TMPro;

namespace FG.Common
{
    public class Prefab_UI_Round_Ended : MessageBox
    {
        [SerializeField] private TMP_Text _LabelTitle = null;
        [SerializeField] private Color _Color;

        /// <summary>
        /// Hashed once and shared by all instances, so SetColor does not look up the property name
        /// each time.
        /// </summary>
        private static readonly HashedShaderString ShaderOutlineColor = new HashedShaderString("_OutlineColor");

        void Start()
        {
            if (_LabelTitle == null)
            {
                return;
            }

            MIVAREX.Utility.GDbg.assert(_LabelTitle != null);

            _LabelTitle.text = Title;

            _LabelTitle.material.SetColor(ShaderOutlineColor, _Color);
        }
    }
}
