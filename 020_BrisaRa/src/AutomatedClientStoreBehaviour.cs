/*
 * Navigates the main menu toward the store. On each menu call until the store is found, it tabs
 * right once, waits three seconds and looks for a StoreManagerViewModel. If neither that nor a
 * CameraTransitionSwitchableView exists, it presses confirm. After a success, menu calls do
 * nothing, and the other phases yield one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Levels;
using Levels.ScoreZone;
using UnityEngine;

using FG.Common;
using FG.Common.UI;

using MIVAREX.Utility;
using BrisaRa.Store;



public class AutomatedClientStoreBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;

    private StoreManagerViewModel _cachedStoreModel;
    /// <summary>
    /// Once true it stays true, since Reset is empty, so the search runs only until the first
    /// success.
    /// </summary>
    private bool _storeFound;

    public void Init(AutomatedClient client)
    {
        _client = client;
    }

    public IEnumerator MainMenuBehaviour()
    {
        if (!_storeFound)
        {
            _client.MenuController.TabRight();
            yield return new WaitForSeconds(3.0f);
            _cachedStoreModel = UnityEngine.Object.FindObjectOfType<StoreManagerViewModel>();
            if (_cachedStoreModel != null)
            {
                _storeFound = true;
            }
            else if (UnityEngine.Object.FindObjectOfType<CameraTransitionSwitchableView>() == null)
            {
                yield return _client.SelectConfirmButton();
            }
        }
    }

    public IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }

    public IEnumerator MatchBehaviour()
    {
        yield return null;
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    public void Reset()
    {
    }
}
