/*
 * Extends the rounded-corner image with a pattern material that takes two colours, each with its
 * own smoothness and metallic value. Every property setter stores its value and calls
 * SetMaterialDirty. The refresh writes all six values to the material, then calls the base
 * refresh, which adds the sprite rectangle and radius.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    [ExecuteAlways]
    [RequireComponent(typeof(Image))]
    public class SkinPatternWithRoundedCorners : ImageWithRoundedCorners
    {
        /// <summary>
        /// This static is separate from the base class's private one, so this type caches its own
        /// pattern material while the base class keeps its own.
        /// </summary>
        private static Material _defaultMaterial;
        private static Material DefaultMaterial
        {
            get
            {
                // Unity's bool conversion also treats a destroyed material as missing, which leads
                // to a reload.
                if(!_defaultMaterial)
                {
                    _defaultMaterial = Resources.Load<Material>("UI_Pattern_RoundedCorners");
                }

                return _defaultMaterial;
            }
        }
        
        /// <summary>
        /// ColorUsage(true, true) shows alpha and allows HDR values in the inspector picker; the
        /// defaults are plain red and green.
        /// </summary>
        [ColorUsage(true,true), SerializeField] private Color _primaryColour = Color.red;
        [ColorUsage(true,true), SerializeField] private Color _secondaryColour = Color.green;
        
        [SerializeField] private float _primarySmoothness;
        [SerializeField] private float _primaryMetallic;
        
        [SerializeField] private float _secondarySmoothness;
        [SerializeField] private float _secondaryMetallic;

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
        
        public float PrimarySmoothness
        {
            get => _primarySmoothness;

            set
            {
                _primarySmoothness = value;
                SetMaterialDirty();
            }
        }

        public float PrimaryMetallic
        {
            get => _primaryMetallic;

            set
            {
                _primaryMetallic = value;
                SetMaterialDirty();
            }
        }
        
        public float SecondarySmoothness
        {
            get => _secondarySmoothness;

            set
            {
                _secondarySmoothness = value;
                SetMaterialDirty();
            }
        }

        public float SecondaryMetallic
        {
            get => _secondaryMetallic;

            set
            {
                _secondaryMetallic = value;
                SetMaterialDirty();
            }
        }
        
        
        /// <summary>
        /// Replaces the base class's default material, so instances of this type start from the
        /// pattern material.
        /// </summary>
        protected override Material GetDefaultMaterial()
        {
            return DefaultMaterial;
        }

        protected override void RefreshMaterialImplementation()
        {
            // These values are written before base.RefreshMaterialImplementation, which returns
            // early when there is no image or sprite. In that case the colours and surface values
            // still reach the material, and only the rectangle and radius are skipped.
            material.SetColor(ShaderConstants.PrimaryColourID, _primaryColour);
            material.SetColor(ShaderConstants.SecondaryColourID, _secondaryColour);
            
            material.SetFloat(ShaderConstants.PrimarySmoothnessID, _primarySmoothness);
            material.SetFloat(ShaderConstants.PrimaryMetallicID, _primaryMetallic);
            
            material.SetFloat(ShaderConstants.SecondarySmoothnessID, _secondarySmoothness);
            material.SetFloat(ShaderConstants.SecondaryMetallicID, _secondaryMetallic);

            base.RefreshMaterialImplementation();
        }
    }
}
