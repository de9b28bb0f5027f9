/*
 * Adds two colours on top of the inherited rounded-corner image behaviour and writes them into the
 * material under the shader IDs held in ShaderConstants. Setting either colour only marks the
 * material dirty. The values reach the material the next time RefreshMaterialImplementation runs,
 * which writes both colours before handing on to the inherited implementation.
 */
using BrisaRa;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    [ExecuteAlways]
    [RequireComponent(typeof(Image))]
    public class FaceplateWithRoundedCorners : ImageWithRoundedCorners
    {
        [SerializeField]
        private Color _primaryColour = Color.red;

        [SerializeField]
        private Color _secondaryColour = Color.green;
        
        public Color PrimaryColour
        {
            get => _primaryColour;
            set
            {
                _primaryColour = value;
                SetMaterialDirty();
            }
        }

        public Color SecondaryColour
        {
            get => _secondaryColour;
            set
            {
                _secondaryColour = value;
                SetMaterialDirty();
            }
        }

        private static Material _defaultMaterial = null;

        /// <summary>
        /// Loaded from Resources on first use and shared by every instance; if the asset is not
        /// found the field stays null and the load is tried again on each access.
        /// </summary>
        private static Material DefaultMaterial
        {
            get
            {
                if (_defaultMaterial == null)
                {
                    _defaultMaterial = Resources.Load<Material>("UI_Faceplate_RoundedCorners");
                }

                return _defaultMaterial;
            }
        }

        protected override Material GetDefaultMaterial()
        {
            return DefaultMaterial;
        }

        protected override void RefreshMaterialImplementation()
        {
            material.SetColor(ShaderConstants.PrimaryColourID, _primaryColour);
            material.SetColor(ShaderConstants.SecondaryColourID, _secondaryColour);
            
            // The colours are written first, then the inherited implementation continues with its
            // own material values.
            base.RefreshMaterialImplementation();
        }
    }
}
