/*
 * Keeps one flag per feature that says whether the feature uses fake or real data. The flags are
 * stored in PlayerPrefs. Awake reads the saved flag for every enum value except None, with a
 * default of false. It then subscribes to SwapFakeableDataModeEvent, and OnDestroy unsubscribes. A
 * swap event changes the in-memory flag and the saved one, then logs the new mode. Features
 * without an entry always report real data.
 */
using Events;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace FakeableData
{
  public class FakeableDataManager : Singleton<FakeableDataManager>
  {
    public enum FakeableFeature
    {
      None,
      Fraggle,
      Test,
    }

    /// <summary>
    /// The saved key is this prefix plus the enum name, for example "fakeabledata.Fraggle".
    /// </summary>
    protected const string PlayerPrefsPrefixKey = "fakeabledata.";
    /// <summary>
    /// Entries are only added during Awake. None never gets one, and later events can only change
    /// entries that already exist.
    /// </summary>
    private Dictionary<FakeableFeature, bool> _fakeableFeatureUsingFakeData = new Dictionary<FakeableFeature, bool>();

    private void Awake()
    {
      foreach (FakeableFeature fakeableFeature in System.Enum.GetValues(typeof(FakeableFeature)))
      {
        if (fakeableFeature != FakeableFeature.None)
        {
          InitFromPlayerPrefs(fakeableFeature);
        }
      }
      // Registration happens after all entries exist, so the first event always finds its feature
      // already loaded.
      RegisterEvents();
    }

    protected override void OnDestroy()
    {
      UnregisterEvents();
      base.OnDestroy();
    }

    public bool IsFakeableFeatureUsingFakeData(FakeableFeature fakeableFeature)
    {
      if (!_fakeableFeatureUsingFakeData.ContainsKey(fakeableFeature))
      {
        // This covers None and any query made before Awake has run.
        return false;
      }
      return _fakeableFeatureUsingFakeData[fakeableFeature];
    }

    private void InitFromPlayerPrefs(FakeableFeature fakeableFeature)
    {
      bool usingFakeData = PlayerPrefsWrapper.GetBool(PlayerPrefsPrefixKey + fakeableFeature.ToString(), false);
      TryAddNewEntry(fakeableFeature, usingFakeData);
      LogDataModeState(fakeableFeature);
    }

    private void TryAddNewEntry(FakeableFeature fakeableFeature, bool usingFakeData) {
      // Can't add a fakeable feature that the dictionary already has an entry for.
      if (!_fakeableFeatureUsingFakeData.ContainsKey(fakeableFeature)) {
        _fakeableFeatureUsingFakeData.Add(fakeableFeature, usingFakeData);
      }
    }

    private void UpdateEntry(FakeableFeature fakeableFeature, bool usingFakeData) {
      // An event for None or for an unknown feature is ignored, so it neither adds a key nor
      // writes to PlayerPrefs.
      if (fakeableFeature != FakeableFeature.None && _fakeableFeatureUsingFakeData.ContainsKey(fakeableFeature)) {
        _fakeableFeatureUsingFakeData[fakeableFeature] = usingFakeData;
        PlayerPrefsWrapper.SetBool(PlayerPrefsPrefixKey + fakeableFeature.ToString(), usingFakeData);
      }
    }

    private void LogDataModeState(FakeableFeature fakeableFeature)
    {
      string debugMessage = $"FakeableDataManager: {fakeableFeature} ";
      // The dictionary is indexed directly, so the feature must already have an entry.
      if (_fakeableFeatureUsingFakeData[fakeableFeature])
      {
        debugMessage += $"is now using Fake Data!";
      } else {
        debugMessage += $"is now using Real Data!";
      }
      MIVAREX.Utility.GDbg.DebugLog(debugMessage);
    }

    private void RegisterEvents() {
      Broadcaster.Instance.Register<SwapFakeableDataModeEvent>(OnSwapFakeableDataModeEventHandler);
    }

    private void UnregisterEvents() {
      Broadcaster.Instance.Deregister<SwapFakeableDataModeEvent>(OnSwapFakeableDataModeEventHandler);
    }

    private void OnSwapFakeableDataModeEventHandler(SwapFakeableDataModeEvent evt) {
      // A null event is ignored.
      if (evt != null) {
        UpdateEntry(evt.FakeableFeature, evt.UsingFakeData);
        LogDataModeState(evt.FakeableFeature);
      }
    }
  }

  /// <summary>
  /// Broadcast through Broadcaster to switch one feature's data mode; FakeableDataManager applies
  /// it and saves it.
  /// </summary>
  public class SwapFakeableDataModeEvent : IEvent {
    public bool UsingFakeData;
    public FakeableDataManager.FakeableFeature FakeableFeature;

    public SwapFakeableDataModeEvent(bool usingFakeData, FakeableDataManager.FakeableFeature fakeableFeature)
    {
      UsingFakeData = usingFakeData;
      FakeableFeature = fakeableFeature;
    }
  }

}
