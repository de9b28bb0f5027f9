using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Base for one entry of a settings page. It edits a value of the player profile, tells its page
    /// whether the value changed and what to report for it, and writes the value back on Save.
    /// </summary>
    public abstract partial class OptionViewModel : ViewModel
    {
        [SerializeField, DefaultToFirstInstance(typeof(PlayerProfile))]
        protected PlayerProfile _playerProfile = null;

        [SerializeField]
        protected SettingConfigurationViewModel _settingConfigurationViewModel = null;

        /// <summary>
        /// The page's input handler; the subclasses take it from their page on Awake.
        /// </summary>
        protected SettingsInputHandler _screenInputHandler;

        public abstract string TrackingCategory { get; }
        public abstract string TrackingID { get; }
        public abstract string TrackingOldValue { get; }
        public abstract string TrackingNewValue { get; }

        public abstract bool HasOptionsChanged();

        public virtual void ResetToDefaults()
        {
        }

        public virtual void Save()
        {
        }

        /// <summary>
        /// Joins the page above it, which asks its options for changes on save and on reset.
        /// </summary>
        protected virtual void Start()
        {
            OptionsViewModel page = GetComponentInParent<OptionsViewModel>();
            if (page != null)
            {
                page.AddOption(this);
            }
        }
    }
}
