/*
 * View model for one category button in the carrousel. SetData takes a CategoryVisualData, copies
 * its icon and aspect ratio into bindable properties and raises change notifications. OnClicked
 * broadcasts the category's list index.
 */
using Events;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;

public class CarrouselCategoriesItemViewModel : ViewModel
{
    public CategoryVisualData CategoryData { get; set; }

    public UnityEngine.Sprite CategorySprite { get; set; }

    public string CategoryName { get; set; }

    public float IconAspectRatio { get; set; }

    public override void SetData(object data)
    {
        // This is an exact type match, so a subclass instance is rejected, and a null argument
        // throws at GetType before the check.
        if (!data.GetType().Equals(typeof(CategoryVisualData)))
        {          
            GDbg.DebugLogError("LevelEditorCarrouselItemViewModel: Wrong Data being sent to button ");
            return;
        }
        else
        {
            CategoryData = (CategoryVisualData)data;
            CategorySprite = CategoryData.Icon;
            IconAspectRatio = CategoryData.IconAspectRatio;
            RaiseAllPropertiesChanged();
        }

    }

    public void OnClicked()
    {
        Broadcaster.Instance.RaiseEvent<CarrouselCategorySelectedEvent>(new CarrouselCategorySelectedEvent(CategoryData.ListIndex));
    }
}
