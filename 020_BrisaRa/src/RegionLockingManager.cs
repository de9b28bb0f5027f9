/*
 * Holds the player's country code from the Epic Online Services platform and answers whether that
 * code is in a given list of locked regions. SetRegion reads the active country code for the local
 * user and notifies OnRegionCodeSet listeners. A debug override event can set a code, which then
 * takes precedence in HasLockedRegion.
 */
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;
using Events;
using System;
using Epic.OnlineServices;
using Epic.OnlineServices.UI;
using Epic.OnlineServices.Platform;
using PlayEveryWare.EpicOnlineServices;
using System.Linq;

public class RegionLockingManager : Singleton<RegionLockingManager>
{
	public Action<string> OnRegionCodeSet;

	public string RegionCode => _regionCode;
	string _regionCode;
	string _overrideRegionCode;
	EventSystem.Handle? _loginSuccessfully;

    private void Awake()
	{
		Broadcaster.Instance.Register<SROptions.OverrideCountryCodeEvent>(OverrideCountryCode);
    }

	void OverrideCountryCode(SROptions.OverrideCountryCodeEvent Override)
	{
		_overrideRegionCode = Override.OverrideCode;
		OnRegionCodeSet?.Invoke(_overrideRegionCode);
    }

	public void SetRegion()
	{
		EOSManager.Instance.GetEOSPlatformInterface().GetActiveCountryCode(EOSManager.Instance.GetLocalUserId(), out Utf8String CountryCode);
		_regionCode = CountryCode;
		OnRegionCodeSet?.Invoke(_regionCode);
    }

	public bool HasLockedRegion(string[] regions)
	{
		if (regions == null)
		{
			throw new ArgumentNullException("regions");
		}

		// Override the region code is needed for debugging.
		var currentRegion = _overrideRegionCode ?? _regionCode;
		// The match is exact and case-sensitive. If neither code is set, currentRegion is null and
		// only a list that contains null returns true.
		return regions.Contains(currentRegion);
	}
}
