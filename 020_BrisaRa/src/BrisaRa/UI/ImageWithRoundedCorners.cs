/*
 * Gives a UI Image rounded corners by supplying a shared default material and writing the sprite's
 * texture rectangle and a corner radius into that material. The Radius setter calls
 * SetMaterialDirty, and RefreshMaterialImplementation later pushes the current values.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    [ExecuteAlways]
    [RequireComponent(typeof(Image))]
    public class ImageWithRoundedCorners : ImageInstancedMaterialBase
    {
        private static Material _defaultMaterial;
        /// <summary>
        /// Loaded on first use and cached in a static field shared by all instances. If the
        /// resource is missing, Resources.Load gives null and the load is tried again on the next
        /// access.
        /// </summary>
        private static Material DefaultMaterial
        {
            get
            {
                if (_defaultMaterial == null)
                {
                    _defaultMaterial = Resources.Load<Material>("UI_Default_RoundedCorners");
                }

                return _defaultMaterial;
            }
        }

        protected override Material GetDefaultMaterial()
        {
            return DefaultMaterial;
        }
        
        [SerializeField]
        [FormerlySerializedAs("radius")][Range(0,1)] private float _radius = 0.1f;
        
        public float Radius
        {
            get => _radius;

            set
            {
                _radius = value;
                SetMaterialDirty();
            }
        }
        
        protected override void RefreshMaterialImplementation()
        {
            if(image == null || image.sprite == null)
                return;
            
            var sprite = image.sprite;
            
            //Vector is coordinate + size of sprite
            Vector4 vec = new Vector4(sprite.textureRect.position.x, sprite.textureRect.position.y, sprite.textureRect.size.x, sprite.textureRect.size.y);
            
            //This finds it to make changes based on sprite not texture
            //The RECT is used as there can be multiple sprites points to the same texture.
            material.SetVector(ShaderConstants.AtlasPositionID, vec);
            material.SetFloat(ShaderConstants.RadiusID, Radius);
        }
    }
}
