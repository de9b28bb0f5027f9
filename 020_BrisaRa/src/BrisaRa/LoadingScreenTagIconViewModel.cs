/*
 * Binds the icon for a level tag: SetData looks up the tag's icon key in the archetype data and
 * publishes the resulting sprite through Icon.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa
{
    public class LoadingScreenTagIconViewModel : ViewModel
    {
        [SerializeField] [DefaultToFirstInstance(typeof(ArchetypeDataSO))] ArchetypeDataSO _archetypeDataSO = null;

        public Sprite Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
                RaisePropertyChanged("Icon");
            }
        }
        private Sprite _icon = null;

        public override void SetData(object data)
        {
            // Data that is not a LevelTag is ignored, and the current icon is kept.
            if (data is LevelTag tagData)
            {
                SetIcon(_archetypeDataSO.GetIcon(tagData.Icon));
            }
        }
        public void SetIcon(Sprite icon)
        {
            Icon = icon;
        }
    }

}
