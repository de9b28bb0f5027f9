/*
 * Shows short timed messages raised anywhere through the event broadcaster. While it is enabled,
 * the view model listens for ToastPopupData events. Each event localises its message key, formats
 * it with any parameters, and starts a coroutine that shows the popup for DisplayDuration seconds
 * and then hides it. Disabling deregisters the listener and hides the popup.
 */
using TMPro;
using System.Collections;
using Localisation;
using Rennelor.Tools.MVVM;
using Rennelor.Tools.Utils;
using UnityEngine;
using Events;

public class ToastPopupData : IEvent
{
    public string Message = null;
    public string[] MessageParams = null;
    /// <summary>
    /// Seconds the toast stays visible, 4 by default.
    /// </summary>
    public float DisplayDuration = 4.0f;
}

public class ToastPopupViewModel : Rennelor.Tools.MVVM.ViewModel
{
    public bool ShowPopup
    {
        get => this.showPopup;
        set
        {
            this.showPopup = value;
            this.RaisePropertyChanged(propertyValue: value);
        }
    }
    
    public string Message
    {
        get => this.message;
        set
        {
            this.message = value;
            this.RaisePropertyChanged(propertyValue: value);
        }
    }

    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField] protected LocalisedStrings _localisedStrings = default;

    /// <summary>
    /// Set only when registration succeeds in OnEnable. OnDisable uses it to tell whether there is
    /// anything to deregister.
    /// </summary>
    private EventSystem.Handle? _eventHandle = null;

    private float _displayDuration = 0.0f;
    private bool showPopup = false;
    private string message = null;

    private void OnEnable()
    {
        if (Broadcaster.Instance != null)
        {
            // Registration is skipped when no broadcaster exists. The toast then receives nothing
            // until it is enabled again.
            this._eventHandle = Broadcaster.Instance.Register<ToastPopupData>(SetToastData);
        }
    }
    
    private void OnDisable()
    {
        // ShowPopup is cleared only on this path, that is when a registration was made.
        if (Broadcaster.Instance != null && this._eventHandle.HasValue)
        {
            Broadcaster.Instance.Deregister(this._eventHandle);
            this._eventHandle = null;

            this.ShowPopup = false;
        }
    }

    private IEnumerator DisplayDuration()
    {
        // Show Popup
        this.ShowPopup = true;

        yield return CoroutineUtils.WaitForSeconds.Get(this._displayDuration);

        // Close Popup
        this.ShowPopup = false;
    }

    private void SetToastData(ToastPopupData args)
    {
        // Message is a localisation key. MessageParams fill {0}, {1} and so on in the localised
        // text, e.g. a text "{0} joined" with ["Player"] gives "Player joined".
        var stringToLocalise = this._localisedStrings.GetString(args.Message);
        
        if (args.MessageParams != null)
        {
            this.Message = string.Format(stringToLocalise, args.MessageParams);
        }
        else
        {
            this.Message = stringToLocalise;
        }

        // The duration is stored in a field before the coroutine starts, because the coroutine
        // reads it from there.
        this._displayDuration = args.DisplayDuration;
        StartCoroutine(DisplayDuration());
    }
}
