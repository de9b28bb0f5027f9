/*
 * View model for one food entry with an icon and a check mark. SetData accepts a
 * KitchenFoodWithCheckMark and copies its icon and flag through the properties, so each value
 * raises a property change. Data of any other type is ignored.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace Levels.Kitchen
{
    public class KitchenFoodEntryViewModel : ViewModel
    {
        private Sprite _sprite = null;
        private bool _displayCheckMark = false;

        public Sprite Sprite
        {
            get
            {
                return _sprite;
            }
            set
            {
                // The change is raised on every set, even when the value is unchanged.
                _sprite = value;
                RaisePropertyChanged(nameof(Sprite), null, false);
            }
        }

        public bool DisplayCheckMark
        {
            get
            {
                return _displayCheckMark;
            }
            set
            {
                _displayCheckMark = value;
                RaisePropertyChanged(nameof(DisplayCheckMark), null, false);
            }
        }

        public override void SetData(object data)
        {
            if (data is KitchenFoodWithCheckMark foodData)
            {
                Sprite = foodData.Food.Icon;
                DisplayCheckMark = foodData.CheckMark;
            }
        }
    }
}
