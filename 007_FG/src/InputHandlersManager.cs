/*
 * Singleton that groups MenuInputHandler components by InputHandlerType and lets one type at a
 * time be active. Handlers join through AddMenuInputHandler and leave through
 * RemoveMenuInputHandler. A FocusInputHandlerEvent broadcast, subscribed in Awake and released in
 * OnDestroy, enables every handler of the focused type and disables those of all other types. It
 * also records the focused type in CurrentInputHandlerType. The dictionary is created on the first
 * add.
 */
using System;
using System.Collections.Generic;
using Events;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;

public class InputHandlersManager : Singleton<InputHandlersManager>
{
    /// <summary>
    /// Values are spaced in blocks (0-3, 10-12, 20, 500) so related menus share a range; None is
    /// never registered.
    /// </summary>
    public enum InputHandlerType
    {
        None                                = 0,
        SeasonScreenRewards                 = 1,
        SeasonPassUpsellPopup               = 2,
        SeasonPassConfirmationPopup         = 3,
        SymphonyStore                       = 10,
        SymphonyStoreConfirmationScreen     = 11,
        SymphonyStoreCurrencyPopup          = 12,
        ChallengesTab                       = 20,
        InsufficientFundsPopup              = 500,
    }

    /// <summary>
    /// Broadcast payload; sending it through the Broadcaster is the only route into
    /// FocusInputHandler.
    /// </summary>
    public class FocusInputHandlerEvent : IEvent { public InputHandlerType InputHandlerType; public FocusInputHandlerEvent(InputHandlerType inputHandlerType) { InputHandlerType = inputHandlerType; } }

    //------------------------------------------------------------------------
    //-------***** Public Properties
    //------------------------------------------------------------------------
    public InputHandlerType CurrentInputHandlerType { get; private set; }

    //------------------------------------------------------------------------
    //-------***** Private Properties
    //------------------------------------------------------------------------
    private Dictionary<InputHandlerType, List<MenuInputHandler>> _inputHandlerList;
    private Events.EventSystem.Handle _focusInputHandlerEvent;
    //------------------------------------------------------------------------
    //-------***** Init
    //------------------------------------------------------------------------
    protected void Awake()
    {
        _focusInputHandlerEvent = Events.Broadcaster.Instance.Register<FocusInputHandlerEvent>((evt) => { FocusInputHandler(evt.InputHandlerType); });
    }

    protected override void OnDestroy()
    {
        // Drops the lambda registered in Awake, which captures this instance.
        Events.Broadcaster.Instance.Deregister(_focusInputHandlerEvent);
        base.OnDestroy();
    }

    public void AddMenuInputHandler(InputHandlerType inputHandlerType, MenuInputHandler menuInputHandler)
    {
        // Handlers given None are dropped, so focus changes never toggle them.
        if (inputHandlerType == InputHandlerType.None)
        {
            return;
        }

        Action insertInputHandler = () =>
        {
            // Starts a fresh one-element list for a type that has no entry yet.
            _inputHandlerList[inputHandlerType] = new List<MenuInputHandler>() {menuInputHandler};
        };
        
        if (_inputHandlerList == null)
        {
            _inputHandlerList = new Dictionary<InputHandlerType, List<MenuInputHandler>>();
            insertInputHandler();
            return;
        }

        // List.Add does not check for duplicates, so registering the same handler twice stores it
        // twice, and one RemoveMenuInputHandler call removes only the first copy.
        if (_inputHandlerList.TryGetValue(inputHandlerType, out var list))
        {
            list.Add(menuInputHandler);
        }
        else
        {
            insertInputHandler();
        }
    }

    public void RemoveMenuInputHandler(InputHandlerType inputHandlerType, MenuInputHandler menuInputHandler)
    {
        if (_inputHandlerList.TryGetValue(inputHandlerType, out var list))
        {
            if (list != null && list.Contains(menuInputHandler))
            {
                // An emptied list stays in the dictionary, so its type still takes part in the
                // focus loop with nothing to toggle.
                list.Remove(menuInputHandler);
            }
        }
    }

    private void FocusInputHandler(InputHandlerType inputHandlerType)
    {
        Action<List<MenuInputHandler>, bool> setInputHandlerEnabledBool = (list, valueToSet) =>
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].enabled = valueToSet;
            }
        };
        
        // When no handler was ever added the dictionary is null, so only the focused type is recorded.
        if (_inputHandlerList == null)
        {
            CurrentInputHandlerType = inputHandlerType;
            return;
        }

        // Example: with SeasonScreenRewards and ChallengesTab registered, focusing SymphonyStore
        // disables both, and SymphonyStore is recorded as current even with no handlers of its
        // own. Handlers added later keep their own enabled state, since AddMenuInputHandler does
        // not touch it.
        foreach (var inputHandlerTypeList in _inputHandlerList)
        {
            if (inputHandlerTypeList.Key == inputHandlerType)
            {
                setInputHandlerEnabledBool(inputHandlerTypeList.Value, true);
            }
            else
            {
                setInputHandlerEnabledBool(inputHandlerTypeList.Value, false);
            }
        }

        CurrentInputHandlerType = inputHandlerType;
    }
}
