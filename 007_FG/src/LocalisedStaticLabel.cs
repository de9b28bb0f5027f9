/*
 * Shows the LocalisedStrings text for _key on the attached TMP_Text and keeps it current. SetKeys
 * or SetLocalisationKey, a StringsChangedEvent broadcast and OnEnable all refresh the text. When
 * the label cannot refresh at that moment, _needsToUpdate marks it so the next OnEnable does. A
 * ChangeStaticLabelsModeEvent broadcast or the PageUp, PageDown and Home keys switch the label
 * between its raw key, its value and its value wrapped in filler text.
 */
using UnityEngine;
using TMPro;
using Events;

using Debug = UnityEngine.Debug;
using Rewired;

/// <summary>
/// Guarantees that the GetComponent call in Awake finds a text component.
/// </summary>
[RequireComponent(typeof(TMP_Text))]
public class LocalisedStaticLabel : MonoBehaviour
{
    [SerializeField]
    private string _key;
    [SerializeField]
    private string _PS4KeyOverride;         // leaving these in so old labelssave on prefabs will still work
    [SerializeField]
    private string _PS5KeyOverride;
    [SerializeField]
    private string _SwitchKeyOverride;
    [SerializeField]
    private string _XB1KeyOverride;
    [SerializeField]
    private string _XSXKeyOverride;
    [SerializeField]
    [DefaultToFirstInstanceAttribute(typeof(LocalisedStrings))]
    private LocalisedStrings _localisedStrings;
    [SerializeField] 
    private bool _waitForLoad = false;
    
    //------------------------------------------------------------------------
    //-------***** Private Properties
    //------------------------------------------------------------------------
    private TMP_Text _text;
    private EventSystem.Handle? _stringsChangedHandle;
    /// <summary>
    /// Set while a refresh is owed to a label that could not update yet; ChangeKey clears it.
    /// </summary>
    private bool _needsToUpdate;
    private EventSystem.Handle _handleChangeStaticLabelsModeEvent;

    //------------------------------------------------------------------------
    //-------***** SROption
    //------------------------------------------------------------------------
    public void HandleChangeStaticLabelsMode(SROptions.ChangeStaticLabelsModeEvent evt)
    {
        ChangeLabelMode(evt.StaticLabelsMode);
    }

    //------------------------------------------------------------------------
    //-------***** Public Properties
    //------------------------------------------------------------------------
    public string Key => _key;

    /// <summary>
    /// Read through function to the overidden text if it exists
    /// Set function to set the LabelsData (meant for original editor setting, NOT Runtime!)
    /// </summary>
    public string SwitchOverride
    {
        get
        {
            return _SwitchKeyOverride;
        }
        set
        {
            _SwitchKeyOverride = value;
        }
    }

    public LocalisedStrings LocalisedStrings => _localisedStrings;

    //------------------------------------------------------------------------
    //-------***** Init
    //------------------------------------------------------------------------
    private void Awake()
    {
        // Both subscriptions are made in Awake rather than OnEnable, so events still arrive while
        // the label is disabled, and HandleLocalisedStringsChanged turns them into a pending
        // update.
        _handleChangeStaticLabelsModeEvent = Broadcaster.Instance.Register<SROptions.ChangeStaticLabelsModeEvent>(HandleChangeStaticLabelsMode);
        _stringsChangedHandle = Broadcaster.Instance.Register<LocalisedStrings.StringsChangedEvent>(HandleLocalisedStringsChanged);
        // Starts true so the first OnEnable fills in the text.
        _needsToUpdate = true;
        _text = GetComponent<TMP_Text>();
    }

    private void OnDestroy()
    {
        Broadcaster.Instance.Deregister(_stringsChangedHandle);
        Broadcaster.Instance.Deregister(_handleChangeStaticLabelsModeEvent);
    }

    private void Update()
    {
        // Update runs on every enabled label each frame, so one key press switches all of them at
        // once.
        if(ReInput.controllers.Keyboard.GetKeyDown(KeyCode.PageUp))
        {
            ChangeLabelMode(LocalisedStaticLabelMode.Value);
        }
        else if(ReInput.controllers.Keyboard.GetKeyDown(KeyCode.PageDown))
        {
            ChangeLabelMode(LocalisedStaticLabelMode.Key);
        }
        else if (ReInput.controllers.Keyboard.GetKeyDown(KeyCode.Home))
        {
            ChangeLabelMode(LocalisedStaticLabelMode.LongValue);
        }
    }

    private void ChangeLabelMode(LocalisedStaticLabelMode mode)
    {
        if(mode == LocalisedStaticLabelMode.Key)
        {
            // Key mode leaves _needsToUpdate as it is; the next StringsChangedEvent calls
            // ChangeKey and replaces the key with the value.
            TextMeshProUtils.ChangeText(_text, _key);
        }
        else if(mode == LocalisedStaticLabelMode.Value)
        {
            ChangeKey();
        }
        else if (mode == LocalisedStaticLabelMode.LongValue)
        {
            ChangeKey();
            // Built from GetString directly, so this text ignores _waitForLoad and shows what
            // GetString returns right now.
            _text.text = $"@!@!@!@!@!@!@!@!@!@!@!@{_localisedStrings.GetString(_key)}@!@!@!@!@!@!@!@!@!@!@!@";
        }
    }

    //------------------------------------------------------------------------
    //-------***** API
    //------------------------------------------------------------------------
    public void SetLocalisationKey(string localisationKey)
    {
        // Passes null for every platform override, clearing any set before.
        SetKeys(localisationKey, null, null, null, null, null);
    }

    /// <summary>
    /// For use if having different localisation key text for different screens (ps,switch,xbox)
    /// </summary>
    /// <param name="pS4KeyOverride"></param>
    /// <param name="pS5KeyOverride"></param>
    /// <param name="switchKeyOverride"></param>
    /// <param name="xb1KeyOverride"></param>
    /// <param name="xsxKeyOverride"></param>
    public void SetKeys(string localisationKey, string pS4KeyOverride, string pS5KeyOverride, string switchKeyOverride, string xb1KeyOverride, string xsxKeyOverride)
    {
        _key = localisationKey;
        _PS4KeyOverride = pS4KeyOverride;
        _PS5KeyOverride = pS5KeyOverride;
        _SwitchKeyOverride = switchKeyOverride;
        _XB1KeyOverride = xb1KeyOverride;
        _XSXKeyOverride = xsxKeyOverride;
        
        // Inactive labels are not updated here; _needsToUpdate is set so OnEnable shows the new
        // key.
        if(gameObject.activeInHierarchy)
        {
            ChangeKey();
        }
        else
        {
            _needsToUpdate = true;
        }
    }

    public void ChangeKey()
    {
        CheckForOverride();
        
        if (_waitForLoad)
        {
            // The key is passed by value when the request starts, so a later key change starts a
            // request of its own.
            _localisedStrings.AssignWhenReady(s => TextMeshProUtils.ChangeText(_text, s), _key);
        }
        else
        {
            TextMeshProUtils.ChangeText(_text, _localisedStrings.GetString(_key));
        }

        // Cleared even while the text is still waiting on AssignWhenReady.
        _needsToUpdate = false;
    }

    private void OnEnable()
    {
        if(_needsToUpdate)
        {
            ChangeKey();
        }
    }

    private void HandleLocalisedStringsChanged(LocalisedStrings.StringsChangedEvent e)
    {
        // Uses isActiveAndEnabled, while SetKeys checks only activeInHierarchy, so a disabled
        // label on an active object updates from SetKeys but defers here.
        if (isActiveAndEnabled)
        {
            ChangeKey();
        }
        else
        {
            _needsToUpdate = true;
        }
    }

    private void CheckForOverride()
    {
    }
}
