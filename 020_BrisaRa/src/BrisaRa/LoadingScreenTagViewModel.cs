/*
 * Fills a loading-screen tag from a LevelTag: its name, a small icon looked up in the archetype
 * data, and a background tinted from the tag's colour string. HasIcon is derived from Icon, so
 * each change to Icon also raises HasIcon.
 */
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa
{
    public class LoadingScreenTagViewModel : ViewModel
    {
        [SerializeField] Image _tagBackgroundImage = null;
        [SerializeField] [DefaultToFirstInstance(typeof(ArchetypeDataSO))] ArchetypeDataSO _archetypeDataSO = null;

        private string _tagName;
        public string TagName
        {
            get
            {
                return _tagName;
            }
            set
            {
                _tagName = value;
                RaisePropertyChanged("TagName");
            }
        }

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
                RaisePropertyChanged("HasIcon");
            }
        }

        public bool HasIcon
        {
            get
            {
                return Icon != null;
            }
        }
        private Sprite _icon = null;


        public override void SetData(object data)
        {
            if (data is LevelTag tagData)
            {
                TagName = tagData.Name;
                SetIcon(_archetypeDataSO.GetIconSmall(tagData.Icon));
                InitBackground(tagData.Colour);
            }
            // Raised even when data is not a LevelTag, so bindings re-read HasIcon from the
            // current icon.
            RaisePropertyChanged("HasIcon");
        }
        public void SetIcon(Sprite icon)
        {
            Icon = icon;
        }

        private void InitBackground(string tagHexColour)
        {
            Color color;
            // The colour goes through Unity's HTML colour parser, so "#FF8800" parses while
            // "FF8800" fails. On failure the background keeps its previous colour and a warning
            // names the tag.
            if (ColorUtility.TryParseHtmlString(tagHexColour, out color))
            {
                _tagBackgroundImage.color = color;
            }
            else
            {
                Debug.LogWarning("Impossible to parse tag colour - check " + TagName + " in CMS archetype group, maybe a '#' is missing?");
            }
        }

    }

}
