/*
 * Shows a popup each time a time attack item is collected, reusing a pool of child
 * TimeAttackItemPopup objects. Awake subscribes to TimeAttackItemCollectedEvent and OnDestroy
 * drops that subscription. Init gathers the pool, including inactive children, passes each popup
 * the localised strings and stores the game manager that the handler uses for difficulty.
 */
using BrisaRa;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using UnityEngine;

public class TimeAttackItemPopupManagerViewModel : ViewModel
{
    [SerializeField]
    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    private LocalisedStrings _localisedStrings;

    private ClientGameManager _clientGameManager;
    
    private System.Nullable<Events.EventSystem.Handle> _handleTimeAttackItemCollected = null;
    private TimeAttackItemPopup[] _timeAttackItemPopups;

    void Awake()
    {
        _handleTimeAttackItemCollected = Events.Broadcaster.Instance.Register<TimeAttackItemCollectedEvent>((evt) =>
        {
            HandleTimeAttackItemCollected(evt);
        });
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (_handleTimeAttackItemCollected != null)
        {
            Events.Broadcaster.Instance.Deregister(_handleTimeAttackItemCollected);
            // Clearing the handle stops a later OnDestroy call from deregistering a second time.
            _handleTimeAttackItemCollected = null;
        }
    }

    public void Init(ClientGameManager clientGameManager)
    {
        _clientGameManager = clientGameManager;
        _timeAttackItemPopups = GetComponentsInChildren<TimeAttackItemPopup>(true);
        foreach (TimeAttackItemPopup Item in _timeAttackItemPopups)
        {
            Item.Init(_localisedStrings);
        }
    }

    private void HandleTimeAttackItemCollected(TimeAttackItemCollectedEvent evt)
    {
        if (!_timeAttackItemPopups.IsNullOrEmpty())
        {
            // if no items in the pool are free, we will just spawn one over the first box to show the new collected score
            int itemToUse = 0;
            // Picks the first popup that is not tweening. If all are busy, index 0 is reused and
            // its tween restarted. Example: with three popups where 0 and 1 are moving, popup 2 is
            // used.
            for(int i = 0; i < _timeAttackItemPopups.Length; i++)
            {
                if (!_timeAttackItemPopups[i].IsTweening())
                {
                    itemToUse = i;
                    break;
                }
            }

            // The same pause time is both the value shown and the input for the difficulty lookup.
            _timeAttackItemPopups[itemToUse].SetText(evt.pauseTime, _clientGameManager.GetTimeAttackItemDifficulty(evt.pauseTime));
            
            _timeAttackItemPopups[itemToUse].BeginTween();
        }
        else
        {
            GDbg.DebugLogWarning("[TimeAttackItemPopupManagerViewModel] HandleTimeAttackItemCollected: _timeAttackItemPopupParent or tween objects not setup properly");
        }
    }
}
