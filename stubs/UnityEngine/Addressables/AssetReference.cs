// Stand-in for the addressables asset references: a GUID (and sub-object name) that names an asset; loading it goes
// through Addressables, which holds no assets, so the load fails as for a missing asset.
using System;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference : IKeyEvaluator
    {
        [SerializeField] private string m_AssetGUID = string.Empty;
        [SerializeField] private string m_SubObjectName;
        private AsyncOperationHandle m_Operation;

        public AssetReference() { }
        public AssetReference(string guid) { m_AssetGUID = guid; }

        public virtual string AssetGUID => m_AssetGUID;
        public string SubObjectName { get => m_SubObjectName; set => m_SubObjectName = value; }
        public virtual object RuntimeKey => string.IsNullOrEmpty(m_SubObjectName) ? m_AssetGUID : $"{m_AssetGUID}[{m_SubObjectName}]";
        public virtual bool RuntimeKeyIsValid() => Guid.TryParse(m_AssetGUID, out _);
        public AsyncOperationHandle OperationHandle => m_Operation;
        public virtual Object Asset => m_Operation.IsValid() ? m_Operation.Result as Object : null;
        public bool IsValid() => m_Operation.IsValid();
        public bool IsDone => m_Operation.IsDone;

        public virtual AsyncOperationHandle<TObject> LoadAssetAsync<TObject>()
        {
            if (m_Operation.IsValid()) { Debug.LogError($"Attempting to load AssetReference that has already been loaded. Handle is exposed through getter OperationHandle"); return m_Operation.Convert<TObject>(); }
            AsyncOperationHandle<TObject> h = Addressables.LoadAssetAsync<TObject>(RuntimeKey);
            m_Operation = h;
            return h;
        }
        public virtual AsyncOperationHandle<GameObject> InstantiateAsync(Transform parent = null, bool instantiateInWorldSpace = false)
            => Addressables.InstantiateAsync(RuntimeKey, parent, instantiateInWorldSpace, true);
        public virtual AsyncOperationHandle<GameObject> InstantiateAsync(Vector3 position, Quaternion rotation, Transform parent = null)
            => Addressables.InstantiateAsync(RuntimeKey, position, rotation, parent, true);
        public virtual void ReleaseAsset()
        {
            if (!m_Operation.IsValid()) { Debug.LogWarning("Cannot release a null or unloaded asset."); return; }
            Addressables.Release(m_Operation);
            m_Operation = default;
        }
        /// <summary>
        /// Nothing is destroyed here, since Addressables.ReleaseInstance of a GameObject only
        /// returns false in this stub.
        /// </summary>
        public virtual void ReleaseInstance(GameObject obj) => Addressables.ReleaseInstance(obj);
        public virtual bool ValidateAsset(Object obj) => true;
        public virtual bool ValidateAsset(string path) => true;
        public override string ToString() => string.IsNullOrEmpty(m_SubObjectName) ? $"[{m_AssetGUID}]" : $"[{m_AssetGUID}]{m_SubObjectName}";
    }

    [Serializable]
    public class AssetReferenceT<TObject> : AssetReference where TObject : Object
    {
        public AssetReferenceT(string guid) : base(guid) { }
        public AsyncOperationHandle<TObject> LoadAssetAsync() => LoadAssetAsync<TObject>();
        public override bool ValidateAsset(Object obj) => obj is TObject;
    }

    [Serializable] public class AssetReferenceGameObject : AssetReferenceT<GameObject> { public AssetReferenceGameObject(string guid) : base(guid) { } }
    [Serializable] public class AssetReferenceSprite : AssetReferenceT<Sprite> { public AssetReferenceSprite(string guid) : base(guid) { } }
    [Serializable] public class AssetReferenceAtlasedSprite : AssetReferenceT<Sprite> { public AssetReferenceAtlasedSprite(string guid) : base(guid) { } }

    [Serializable]
    public class AssetLabelReference : IKeyEvaluator
    {
        [SerializeField] private string m_LabelString;
        public string labelString { get => m_LabelString; set => m_LabelString = value; }
        public object RuntimeKey => m_LabelString ?? string.Empty;
        public bool RuntimeKeyIsValid() => !string.IsNullOrEmpty(m_LabelString);
        public override string ToString() => m_LabelString;
    }
}
