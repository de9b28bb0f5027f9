/*
 * Gives an Image its own copy of a default material, so that per-instance shader values can change
 * without touching the shared asset. Subclasses supply the default material and write their values
 * in RefreshMaterialImplementation. Callers only mark the material dirty, and LateUpdate then runs
 * the refresh at most once per frame; a change of sprite also triggers it. The copy is created on
 * first access to material, attached to the Image on enable, detached on disable and destroyed on
 * destroy, after which material returns null for good.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.UI
{
    public abstract class ImageInstancedMaterialBase : MonoBehaviour, IMaterialModifier
    {
        /// <summary>
        /// Shared by all instances and only ever incremented, it gives each copy a four-digit
        /// suffix: the thirteenth copy made from a material named Mat is called Mat_0012.
        /// </summary>
        private static       int      _instancedMaterialCount = 0;
        private              Material _material               = null;
        private              Image    _image;
        private              Sprite   _lastSprite;
        private              bool     _isDirty;
        /// <summary>
        /// Once set, material returns null and never builds a new copy for this component.
        /// </summary>
        private              bool     _materialReleased;

        protected abstract Material GetDefaultMaterial();
        protected abstract void     RefreshMaterialImplementation();

        protected Material material
        {
            get
            {
                if (_materialReleased)
                {
                    return null;
                }
                
                if (_material == null)
                {
                    // HideFlags.DontSave keeps the copy out of saved scenes and out of automatic
                    // unloading, so it lives until ReleaseMaterial destroys it.
                    _material = new Material(GetDefaultMaterial())
                    {
                        hideFlags = HideFlags.DontSave
                    };
                    _material.name = $"{_material.name}_{_instancedMaterialCount++:0000}";
                }

                return _material;
            }
        }

        protected Image image
        {
            get
            {
                if (_image == null)
                {
                    _image = GetComponent<Image>();
                }

                return _image;
            }
        }

        private void OnEnable()
        {
            // The current sprite is recorded so that the next LateUpdate does not treat it as a
            // change.
            _lastSprite       = image.sprite;
            image.material = material;
            SetMaterialDirty();
        }

        private void OnDisable()
        {
            _lastSprite       = null;
            image.material = null;
        }

        private void LateUpdate()
        {
            // A sprite swapped by any code path, not only SetSprite, is caught here and forces a
            // refresh.
            if (image.sprite != _lastSprite)
            {
                _lastSprite = _image.sprite;
                _isDirty    = true;
            }

            if (_isDirty)
            {
                _lastSprite = image.sprite;
                _isDirty    = false;
                RefreshMaterial();
            }
        }

        private void OnDestroy()
        {
            _lastSprite = null;
            image.material = null;
            ReleaseMaterial();
        }

        private void OnRectTransformDimensionsChange()
        {
            SetMaterialDirty();
        }

        public void RefreshMaterial()
        {
            // Refreshing is skipped while disabled; the dirty flag has already been cleared by
            // LateUpdate, so a later enable relies on OnEnable marking it dirty again.
            if (!enabled || image == null)
                return;

            RefreshMaterialImplementation();

            //force the graphic to check what material it should be using (usually base material)
            image.enabled = false;
            image.enabled = true;
        }

        public void SetMaterialDirty()
        {
            _isDirty = true;
        }

        public void SetSprite(Sprite sprite)
        {
            image.sprite = sprite;
            SetMaterialDirty();
        }

        private void ReleaseMaterial()
        {
            // The guard turns repeated calls into no-ops and skips a copy that was never created.
            if (_material == null || _materialReleased)
                return;

            // Destroy is used rather than an immediate destroy, so the object goes away at the end
            // of the frame.
            Destroy(_material);
            _material = null;
            _materialReleased = true;
        }
        
        public Material GetModifiedMaterial(Material baseMaterial)
        {
            //additional handling happens on the RefreshMaterialImplementation level
            return baseMaterial;
        }
    }
}
