using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A horizontal row of reward options: left and right move the highlight over the child options,
/// confirm selects the highlighted one. Children before StartChildIndex are not rewards, so the grid
/// index of a reward is its reward index plus one.
/// </summary>
public class RewardGrid : MonoBehaviour
{
    [SerializeField]
    protected MenuInputHandler _inputHandler;
    [SerializeField]
    protected ScrollRect _scrollRect;
    [SerializeField]
    private int _startChildIndex = 1;

    /// <summary>
    /// -1 until an option has been highlighted.
    /// </summary>
    protected int _currentSelectedIndex = -1;
    protected GridOption _highlightedOption = null;
    private GridOption _selectedOption = null;

    public GridOption HighlightedOption => _highlightedOption;
    public int StartChildIndex => _startChildIndex;

    protected virtual void OnEnable()
    {
        if (_inputHandler != null)
        {
            _inputHandler.onMoveLeft += OnMoveLeft;
            _inputHandler.onMoveRight += OnMoveRight;
            _inputHandler.onSelect += OnSelect;
        }
    }

    protected virtual void OnDisable()
    {
        if (_inputHandler != null)
        {
            _inputHandler.onMoveLeft -= OnMoveLeft;
            _inputHandler.onMoveRight -= OnMoveRight;
            _inputHandler.onSelect -= OnSelect;
        }
    }

    private void OnMoveLeft()
    {
        SetHighlightedOption(Mathf.Max(_startChildIndex, _currentSelectedIndex - 1));
    }

    private void OnMoveRight()
    {
        SetHighlightedOption(Mathf.Min(transform.childCount - 1, _currentSelectedIndex + 1));
    }

    public void EnterOption(int gridIndex)
    {
        SetHighlightedOption(gridIndex);
    }

    public void SelectOption(int gridIndex)
    {
        SetHighlightedOption(gridIndex);
        OnSelect();
    }

    public void SetHightlightedReward(int rewardIndex)
    {
        SetHighlightedOption(rewardIndex + 1);
    }

    protected virtual void OnSelect()
    {
        if (_highlightedOption == null)
        {
            return;
        }

        if (_selectedOption != null && _selectedOption != _highlightedOption)
        {
            _selectedOption.SetSelected(false);
        }

        _selectedOption = _highlightedOption;
        _selectedOption.SetSelected(true);
    }

    /// <summary>
    /// An index outside the children, or a child that is not an option, leaves the highlight as it is.
    /// </summary>
    protected virtual void SetHighlightedOption(int childGridIndex)
    {
        if (childGridIndex < 0 || childGridIndex >= transform.childCount)
        {
            return;
        }

        GridOption option = transform.GetChild(childGridIndex).GetComponent<GridOption>();
        if (option == null)
        {
            return;
        }

        if (_highlightedOption != null && _highlightedOption != option)
        {
            _highlightedOption.SetHighlighted(false);
        }

        _currentSelectedIndex = childGridIndex;
        _highlightedOption = option;
        _highlightedOption.SetHighlighted(true);
    }
}
