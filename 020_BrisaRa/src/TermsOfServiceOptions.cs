/*
 * Drives a list of terms-of-service options. Two frames after Start it gathers every active child
 * GridOption into a list and highlights the first one. Up and down input plays a navigation sound
 * and moves the highlight with wrap-around, and select fires the highlighted option's
 * OnClickOption event. Child options call SetHighlightedOption and SelectOption through their own
 * callbacks, so pointer and directional input share one current index. Until the list exists,
 * moves and highlights are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class TermsOfServiceOptions : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private MenuInputHandler _inputHandler;

    #region Uninitialized Fields

    /// <summary>
    /// -1 means nothing is highlighted yet; OnSelect does nothing in that state.
    /// </summary>
    private int _currentSelectedIndex = -1;

    private GridOption _highlightedOption = null;
    private List<GridOption> _options = null;

    #endregion

    public List<GridOption> Options => _options;

    void Start()
    {
        StartCoroutine(SetupOptions());
    }

    void OnEnable()
    {
        // These subscriptions are mirrored in OnDisable, so a disabled menu stops reacting to
        // input.
        _inputHandler.onMoveUp += OnMoveUp;
        _inputHandler.onMoveDown += OnMoveDown;
        _inputHandler.onSelect += OnSelect;
    }

    void OnDisable()
    {
        _inputHandler.onMoveUp -= OnMoveUp;
        _inputHandler.onMoveDown -= OnMoveDown;
        _inputHandler.onSelect -= OnSelect;
    }

    private void OnSelect()
    {
        if( _currentSelectedIndex == -1 )
            return;
        
        // Fires the UnityEvent on the TermsOfServiceGridOption component of the highlighted
        // option.
        GetOptionAtIndex( _currentSelectedIndex ).GetComponent<TermsOfServiceGridOption>().OnClickOption.Invoke();
    }

    private void OnMoveUp()
    {
        if (GetOptionsCount() == 0)
            return;

        AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation, Vector3.zero);
        SetHighlightedOption(_currentSelectedIndex - 1);
    }

    private void OnMoveDown()
    {
        if (GetOptionsCount() == 0)
            return;

        AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation, Vector3.zero);
        SetHighlightedOption(_currentSelectedIndex + 1);
    }

    /// <summary>
    /// The first click on an option highlights it and plays the sound, and a second click on the
    /// same index selects it.
    /// </summary>
    public void SelectOption(int index)
    {
        if( _currentSelectedIndex != index )
        {
            SetHighlightedOption(index);
            AudioManager.PlayOneShot(AudioManager.EventMasterData.CustomiserNavigation, Vector3.zero);
        }
        else
        {
            OnSelect();
        }
    }

    public void SetHighlightedOption(int targetOptionIndex)
    {
        if (GetOptionsCount() == 0)
            return;

        int numOptions = GetOptionsCount();
        // Wraps by one step. Example with 4 options: moving up from 0 gives (-1 + 4) % 4 = 3, and
        // moving down from 3 gives (4 + 4) % 4 = 0.
        targetOptionIndex = (targetOptionIndex + numOptions) % numOptions;

        _currentSelectedIndex = targetOptionIndex;

        // The old option is un-highlighted before the new one is looked up, so only one option
        // shows as highlighted.
        if (_highlightedOption != null)
        {
            _highlightedOption.SetHighlighted(false, false);
        }

        _highlightedOption = GetOptionAtIndex(targetOptionIndex);

        if (_highlightedOption != null)
        {
            _highlightedOption.SetHighlighted(true, false);
        }
    }

    IEnumerator SetupOptions()
    {
        // Two frames pass before gathering. GetComponentsInChildren finds only children that are
        // active at that moment.
        yield return null;
        yield return null;

        // Hierarchy order sets each option's index, and so the order that up and down follow.
        _options = GetComponentsInChildren<GridOption>().ToList();

        SetHighlightedOption(0);
    }

    private GridOption GetOptionAtIndex(int index)
    {
        // Null while the options have not been gathered.
        return _options?[index];
    }
    private int GetOptionsCount()
    {
        return _options?.Count ?? 0;
    }
}
