/*
 * Extends the horizontal loop layout to account for items placed before the looping collection and
 * for an instant-rewards group. The count set by SetNumberOfItemsBeforeCollection is added to the
 * items-before-content count, the scroll target and every slot position. Content size adds the
 * instant-rewards group's preferred width and spacing.
 */
using UnityEngine;
using UnityEngine.UI;
using Rennelor.Tools.MVVM;
using Object = UnityEngine.Object;

public class SeasonPassFameLayoutGroup : HorizontalLoopCollectionBindingLayoutGroup
{
    [SerializeField]
    protected HorizontalOrVerticalLayoutGroup _instantRewardsHorizontalOrVerticalLayoutGroup;
    
    private int _numberOfItemsBeforeCollection;

    protected override int LeftElementsOutsideContent => _numberOfItemsBeforeCollection + base.LeftElementsOutsideContent;
    
    protected override float GetPositionOffset(int axis)
    {
        float offset = 0f;
        var collectionLeftOffset = GetCollectionLeftOffset(axis);
        
        // The prefix count is already inside LeftElementsOutsideContent, so it is added to the
        // threshold as well.
        if (LeftElementsOutsideContent > collectionLeftOffset + _numberOfItemsBeforeCollection)
        {
            offset = _cachedElementsCulled * _itemSizePlusPadding;
        }

        return offset;
    }

    public override float GetLoopableCollectionPositionIndex(int index, int axis)
    {
        // Example: stride 110, item 100, no prefix gives 10 + 110 = 120 before the base position;
        // with 2 prefix items it gives 220 + 110 = 330.
        return ((_numberOfItemsBeforeCollection == 0 ? _itemSizePlusPadding - _itemSize : _numberOfItemsBeforeCollection * _itemSizePlusPadding) + _itemSizePlusPadding) + base.GetLoopableCollectionPositionIndex(index, axis);
    }

    public void SetNumberOfItemsBeforeCollection(int value)
    {
        _numberOfItemsBeforeCollection = value;
    }

    protected override float GetTargetPosition(int axis)
    {
        float position = base.GetTargetPosition(axis);
        if (_numberOfItemsBeforeCollection > 0)
        {
            position += _itemSizePlusPadding * _numberOfItemsBeforeCollection;
        }
        return position;
    }

    protected override float GetContentSize(int axis)
    {
        return base.GetContentSize(axis) + _instantRewardsHorizontalOrVerticalLayoutGroup.preferredWidth + _instantRewardsHorizontalOrVerticalLayoutGroup.spacing;
    }
}
