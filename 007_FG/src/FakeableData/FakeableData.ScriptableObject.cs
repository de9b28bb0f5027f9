/*
 * Wraps a real value together with a fake one that is read from a ScriptableObject asset. The fake
 * asset's key is just the asset type's name, because the path prefix is empty. The constructor
 * starts an Addressables load as a coroutine on the given MonoBehaviour. When the asset arrives,
 * its data goes to SetFakeData and IsReady is set. GetData holds callers back only while fake mode
 * is on and the asset is not yet ready.
 */
using FG.Common.Loadables;
using Rennelor.Tools.Utils;
using UnityEngine;

namespace FakeableData
{
  public abstract class FakeableData<T, TScriptableObject> : FakeableData<T> where TScriptableObject : FakeableDataSO<T>
  {
    protected string ScriptableObjectName => typeof(TScriptableObject).Name;
    protected string ScriptableObjectPath => "";
    /// <summary>
    /// For example, FakeableLevelJsonRoot loads the key "FakeableLevelJsonRootSO".
    /// </summary>
    private string ScriptableObjectFullPath => ScriptableObjectPath + ScriptableObjectName;
    protected MonoBehaviour _monoBehaviour;
    protected TScriptableObject _fakeScriptableObject;

    protected FakeableData(T realData, MonoBehaviour monoBehaviour) : base(realData)
    {
      // This is cleared before the load starts so that an early GetData waits instead of reading
      // unset fake data.
      IsReady = false;
      _monoBehaviour = monoBehaviour;
      LoadFromAddressablesAsync();
    }

    /// <summary>
    /// In fake-data mode defers the base call until the asset has loaded, which relies on the
    /// MonoBehaviour staying active to run the wait. Real data needs no asset.
    /// </summary>
    public override void GetData(System.Action<T> whenReady)
    {
      _monoBehaviour.ExecuteAfterPredicate(() => IsReady || !_isFakeData, () => base.GetData(whenReady));
    }

    private void LoadFromResources()
    {
      OnScriptableObjectLoaded(Resources.Load<TScriptableObject>(ScriptableObjectFullPath));
    }

    private void LoadFromAddressablesAsync()
    {
      _monoBehaviour.StartCoroutine(
              AddressableAssetManager.Instance.LoadAssetAsync<TScriptableObject>(ScriptableObjectFullPath, OnScriptableObjectLoaded)
        );
    }

    private void OnScriptableObjectLoaded(TScriptableObject scriptableObject) {
      _fakeScriptableObject = scriptableObject;
      // A null asset sets nothing and leaves IsReady false.
      if (_fakeScriptableObject != null)
      {
        SetFakeData(_fakeScriptableObject.GetScriptableObjectData());
        IsReady = true;
      }
    }
  }
}
