/*
 * Describes one placeable editor object: display names and keys, menu sprite, category, its
 * variant assets, and its rotation and cost handlers. Several getters fall back to an Owner
 * PlaceableObjectData when the local value is empty and an owner is set. The Guid survives Unity
 * serialization through a 16-byte array, and its string form keys this object's CMS budget entry.
 * OnEnable makes this asset the owner of each variant, then pushes CMS cost data into the cost
 * handler, either at once if the loader is ready or later when a CMSDataParsedEvent arrives.
 */
namespace ScriptableObjects
{
    using System;

    using FG.Common;
    using FG.Common.CMS;

    using System.Collections.Generic;

    using UnityEngine;

    using Albenia.Framework;

    public class PlaceableObjectData : ScriptableObject, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Unity cannot serialize System.Guid, so the Guid is stored here as bytes by
        /// OnBeforeSerialize and read back by OnAfterDeserialize.
        /// </summary>
        [SerializeField, HideInNormalInspector]
        private byte[] serializedGuid;

        [Header("Presence")]
        [SerializeField]
        private string objectName;

        [SerializeField]
        private string objectNameKey;

        [SerializeField, Multiline]
        private string objectDescription;

        [SerializeField]
        private string objectDescriptionKey;

        [SerializeField]
        private Sprite menuSprite;

        [SerializeField]
        private LevelEditorPlaceableObject.Category category;

        [SerializeField]
        private PlaceableVariant_Base[] objectVariants;

        [SerializeField]
        private PlaceableVariant_Base defaultVariant;

        [Header("Metaverse")]
        [SerializeField]
        private PlaceableObjectRotationHandler rotationHandler;

        [Header("Metaverse")]
        [SerializeField]
        private PlaceableObjectCostHandler costHandler;

        [SerializeField]
        private bool highlightAsBaseForMultiselect = false;

        private Events.EventSystem.Handle? _cmsDataParsedHandle;

        public Guid Guid = Guid.Empty;
        /// <summary>
        /// If the local name is empty and an owner exists, the owner's name is used. Otherwise a
        /// non-empty key is preferred over the local name, so setting both returns the key.
        /// ObjectDescription follows the same pattern.
        /// </summary>
        public string ObjectName => !(!string.IsNullOrEmpty(objectName) || Helpers.IsNull(Owner)) ? Owner.ObjectName : !string.IsNullOrEmpty(objectNameKey) ? objectNameKey : objectName;
        public string ObjectNameKey => objectNameKey;
        public string ObjectDescription => !(!string.IsNullOrEmpty(objectDescription) || Helpers.IsNull(Owner)) ? Owner.ObjectDescription : !string.IsNullOrEmpty(objectDescriptionKey) ? objectDescriptionKey : objectDescription;
        public string ObjectDescriptionKey => objectDescriptionKey;
        /// <summary>
        /// Unlike the neighbouring getters, this prefers the owner's category whenever an owner
        /// exists, even when a local category is set.
        /// </summary>
        public LevelEditorPlaceableObject.Category Category => !Helpers.IsNull(Owner) ? Owner.Category : category;
        /// <summary>
        /// This getter and the two below use the local asset if one is assigned and the owner's
        /// otherwise.
        /// </summary>
        public Sprite MenuSprite => !(!Helpers.IsNull(menuSprite) || Helpers.IsNull(Owner)) ? Owner.MenuSprite : menuSprite;
        public PlaceableObjectRotationHandler RotationHandler => !(!Helpers.IsNull(rotationHandler) || Helpers.IsNull(Owner)) ? Owner.RotationHandler : rotationHandler;
        public PlaceableObjectCostHandler GetCostHandler() => !(!Helpers.IsNull(costHandler) || Helpers.IsNull(Owner)) ? Owner.GetCostHandler() : costHandler;
        public bool HighlightAsBaseForMultiselect => highlightAsBaseForMultiselect;
        public PlaceableVariant_Base DefaultVariant => defaultVariant;

        private PlaceableObjectData _owner;

        public PlaceableObjectData Owner => _owner;

        public void OnBeforeSerialize()
        {
            // An empty Guid is not written, so whatever bytes were stored before remain.
            if (Guid != Guid.Empty)
            {
                serializedGuid = Guid.ToByteArray();
            }
        }

        public void OnAfterDeserialize()
        {
            // Any array that is not exactly 16 bytes leaves Guid as it is, since the Guid byte
            // constructor needs 16 bytes.
            if (serializedGuid != null && serializedGuid.Length == 16)
            {
                Guid = new Guid(serializedGuid);
            }
        }

        public void SetOwner(PlaceableObjectData placeableObjectData)
        {
            _owner = placeableObjectData;
        }

        private void OnEnable()
        {
            bool isClient = true;
            if (isClient)
            {
                for(int i = 0; i < objectVariants.Length; i++)
                {
                   // Variants read their Owner from this call, so they have none until this asset
                   // is enabled.
                   objectVariants[i].SetOwner(this);
                }

                // Cost data is applied now only when the loader exists, has data and is Ready;
                // otherwise the update waits for the parsed event.
                if (CMSLoader.Instance != null && CMSLoader.Instance.CMSData != null && CMSLoader.Instance.State == CMSLoaderState.Ready)
                {
                    UpdateCostDataFromCMS(CMSLoader.Instance.CMSData);
                }
                else
                {
                    _cmsDataParsedHandle = Events.Broadcaster.Instance.Register<CMSDataParsedEvent>(UpdateCostDataFromCMS);
                }
            }
        }

        private void OnDisable()
        {
            Events.Broadcaster.Instance.Deregister(_cmsDataParsedHandle);
        }

        public void UpdateCostDataFromCMS(CMSDataParsedEvent evt)
        {
            UpdateCostDataFromCMS(evt.CMSData);
        }

        public void UpdateCostDataFromCMS(FallGuysCMSData cmsData)
        {
            // Standalone servers never receive CMS cost data, so their handlers keep inspector
            // values.
            if (GameStateView.Instance.IsStandaloneServer)
                return;

            PlaceableObjectCostHandler handler = GetCostHandler();
            if (Helpers.IsNull(handler) || Helpers.IsNull(CMSLoader.Instance))
                return;
            // Guid.ToString gives the hyphenated 36-character form, which must match the
            // FraggleBudget key.
            handler.SetCMSCostData(cmsData, Guid.ToString());
        }

        /// <summary>
        /// Returns the first variant of type T in array order, or null if there is none.
        /// </summary>
        public T GetVariant<T>() where T : PlaceableVariant_Base
        {
            for (var i = 0; i < objectVariants.Length; i++)
            {
                PlaceableVariant_Base objectVariant = objectVariants[i];
                if (objectVariant is T same)
                    return same;
            }

            return default;
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing matches, so callers must check, as
        /// GetObjectSizes and GetObjectVariant do. The capacity is the full variant count.
        /// </summary>
        public List<T> GetVariants<T>() where T : PlaceableVariant_Base
        {
            List<T> list = null;

            for (int i = 0; i < objectVariants.Length; i++)
            {
                if (objectVariants[i] is T variant)
                {
                    if (list == null)
                        list = new List<T>(objectVariants.Length);

                    list.Add(variant);
                }
            }

            return list;
        }

        /// <summary>
        /// Sizes come back in variant order and may repeat; null means the object has no size
        /// variants.
        /// </summary>
        public List<ObjectSize> GetObjectSizes()
        {
            var variants = GetVariants<PlaceableVariant_Size>();
            if (variants == null)
            {
                return null;
            }
            var variantsLength = variants.Count;
            List<ObjectSize> list = new List<ObjectSize>(variantsLength);
            for (var variantIndex = 0; variantIndex < variantsLength; variantIndex++)
            {
                var variant = variants[variantIndex];
                list.Add(variant.Size);
            }

            return list;
        }

        public GameObject GetDefaultObject()
        {
            return defaultVariant.Prefab;
        }

        /// <summary>
        /// Returns the first size variant with the requested size; later variants with the same
        /// size are never reached.
        /// </summary>
        public PlaceableVariant_Base GetObjectVariant(ObjectSize size)
        {
            var variants = GetVariants<PlaceableVariant_Size>();
            if (variants == null) return null;

            for (int i = 0, limit = variants.Count; i < limit; i++)
            {
                PlaceableVariant_Size versionVariant = variants[i];
                if (versionVariant.Size == size)
                {
                    return versionVariant;
                }
            }

            return null;
        }

        public enum ObjectSize
        {
            ExtraSmall,
            Small,
            Medium,
            Large,
            ExtraLarge
        }

        [Serializable]
        private struct SizedObject
        {
            public ObjectSize Size;
            public GameObject prefab;
        }
    }
}
