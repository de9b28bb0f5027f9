/*
 * Base for a settings submenu that owns a list of option view models registered through AddOption.
 * Saving reports each option whose value changed as one analytics event, and Close hands control
 * back to the parent settings screen. Subclasses override ResetToDefaults and SaveSettings; an
 * override of SaveSettings that skips the base call also skips the tracking.
 */
using static CatapultAnalyticsClient;
using FG.Common.UI;
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;

namespace BrisaRa
{
    public class OptionsViewModel : FocusableViewModel
    {
        [SerializeField]
        protected SettingsScreenViewModel _settingsScreen = null;
        protected List<OptionViewModel> _options = new List<OptionViewModel>();

        public void AddOption(OptionViewModel option)
        {
            _options.Add(option);
        }

        public virtual void ResetToDefaults()
        {
        }

        public virtual void SaveSettings()
        {
            TrackChangedOptions();
        }

        public void Close()
        {
            if (_settingsScreen != null)
            {
                _settingsScreen.ExitSubMenu();
            }
        }

        /// <summary>
        /// Stops at the first changed option, and returns false for an empty list.
        /// </summary>
        protected virtual bool HasAnySettingChanged()
        {
            foreach (OptionViewModel option in _options)
            {
                if (option.HasOptionsChanged())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the tracking id, category, old value and new value of each changed option. For
        /// example, with three options of which one changed, the event carries one entry; when
        /// nothing changed, no event is sent.
        /// </summary>
        protected void TrackChangedOptions()
        {
            List<SettingsChangedInfo> changedOptions = new List<SettingsChangedInfo>();
            foreach (OptionViewModel option in _options)
            {
                if (option.HasOptionsChanged())
                {
                    changedOptions.Add(new SettingsChangedInfo
                    {
                        Id = option.TrackingID,
                        Category = option.TrackingCategory,
                        NewValue = option.TrackingNewValue,
                        OldValue = option.TrackingOldValue
                    });
                }
            }

            if (changedOptions.Count > 0)
            {
                CatapultAnalyticsClient.Settings.UpdatedSettingsEvent.TrackEvent(changedOptions);
            }
        }
    }
}
