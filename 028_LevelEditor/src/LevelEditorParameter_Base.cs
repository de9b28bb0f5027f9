/*
 * Holds an option index and its count, and moves the index up or down with either wrap-around or
 * clamping, playing a sound and reporting the new index through a callback. Subclasses override
 * Increment, Decrement and SetIndex, call the base first, then refresh their own display.
 * Selection runs the registered select callback. Deselection is passed on to a
 * TweenOnToggleSubMenu on the same object when one exists.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using MIVAREX.Utility;
using UnityEngine.EventSystems;

public class LevelEditorParameter_Base : MonoBehaviour, IDeselectHandler, ISelectHandler
{
    public TextMeshProUGUI Label;
    public Button LeftButton;
    public Button RightButton;

    public enum WrapMode
    {
        NoWrap = 0,
        Wrap = 1
    }

    public delegate void ChangedIndex(int newIndex);
    public delegate void ChangedInt(int newValue);
    public delegate void ChangedFloat(float newValue);
    public delegate void ChangedBool(bool newBool);
    public delegate void OnSelectedCallback();

    protected int _selectedOption;
    protected int _numOptions;
    protected WrapMode _wrap;
    protected ChangedIndex _onChangedIndex;
    protected OnSelectedCallback _onSelected;
    
    public bool HasOnSelectedCallback => _onSelected != null;

    public void SetLabel(string txt)
    {
        Label.text = txt;
    }

    public void SetWrap(WrapMode wrap)
    {
        _wrap = wrap;
    }

    /// <summary>
    /// Steps the index up by one. With Wrap, going past the last option returns to 0 (with 3
    /// options, 2 becomes 0); otherwise it stays on the last option (2 stays 2). The sound and the
    /// index callback fire even when the index did not change.
    /// </summary>
    public virtual void Increment()
    {
        _selectedOption++;
        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept);
        if (_wrap == WrapMode.Wrap)
        {
            if (_selectedOption >= _numOptions)
                _selectedOption = 0;
        }
        else
        {
            if (_selectedOption >= _numOptions)
                _selectedOption = _numOptions - 1;
        }
        _onChangedIndex?.Invoke(_selectedOption);
    }

    /// <summary>
    /// Mirrors Increment: with 3 options, 0 wraps to 2, or stays at 0 without wrap.
    /// </summary>
    public virtual void Decrement()
    {
        _selectedOption--;
        AudioManager.PlayOneShot(AudioConsts.LevelEditorEvents.LevelEditorAccept);

        if (_wrap == WrapMode.Wrap)
        {
            if (_selectedOption < 0) {
                _selectedOption = _numOptions - 1;
            }
        }
        else
        {
            if (_selectedOption < 0)
            {
                _selectedOption = 0;
            }
        }
        _onChangedIndex?.Invoke(_selectedOption);
    }

    public void OnDeselect(BaseEventData data)
    {
        if (TryGetComponent(out TweenOnToggleSubMenu tweenOnToggleSubMenu))
        {
            tweenOnToggleSubMenu.OnDeselect(data);
        }
    }

    public void OnSelect(BaseEventData data)
    {
        _onSelected?.Invoke();
    }

    public void SetDelegate(ChangedIndex callback)
    {
        _onChangedIndex = callback;
    }

    public void SetSelectedDelegate(OnSelectedCallback callback)
    {
        _onSelected = callback;
    }

    /// <summary>
    /// Clamps into 0.._numOptions-1 without firing the index callback, so the option count must be
    /// set first.
    /// </summary>
    public virtual void SetIndex(int idx)
    {
        _selectedOption = Mathf.Clamp(idx, 0, _numOptions - 1);
    }
}
