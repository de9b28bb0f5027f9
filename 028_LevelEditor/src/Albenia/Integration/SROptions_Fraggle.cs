/*
 * Registers two groups of debug options with the SRDebug console and lets other code read or set
 * their properties by name. Each private container derives from FraggleOptionsContainer and caches
 * its values and pin state in nullable fields. These load from player preferences on first read
 * and are written back on change. AddOptions adds every container, then pushes each stored pin
 * state to the console, and RemoveOptions undoes the registration. GetDebugPropertyValue and
 * SetPropertyValue look the key up by reflection in each container in list order, and succeed only
 * on properties marked PubliclyAccessible for that kind of access.
 */
#define FG_CUSTOMLEVELS

namespace Albenia.Integration
{
    using Cinemachine;
    using FG.Common;
    using BrisaRa;
    using JetBrains.Annotations;
    using MIVAREX.Utility;
    using Rennelor.Tools.Utils;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Albenia.Framework;


    /// <summary>
    /// Adds a set of debug options to the mobile debug console.
    /// <para/>
    /// This class contains public properties that let you view and
    /// manipulate the state of gameplay.
    /// </summary>
    public class SROptions_Fraggle
    {
        /// <summary>
        /// Category shared by every container's pin toggle, so all pin switches appear together in
        /// the console.
        /// </summary>
        private const string _PinningCategoryName = "Fraggle - Pinning";

        /// <summary>
        /// Holds whether the level browser uses dummy data and shows local levels. Both are marked
        /// Get only, so they can be read by name, but SetPropertyValue cannot change them.
        /// </summary>
        private class SROptions_Fraggle_LevelBrowser : FraggleOptionsContainer
        {
            const string _CategoryName = "level Browser";
            const string _CategoryHeader = "Fraggle - level Browser";
            const string _PrefLevelBrowserUseDummyData = "PREF_LEVEL_BROWSER_USE_DUMMY_DATA";
            const string _PrefLevelBrowserShowLocalLevels = "PREF_LEVEL_BROWSER_SHOW_LOCAL_LEVELS";
#pragma warning disable CA1823
            /// <summary>
            /// Null until first read, then holds the loaded preference, so preferences are read at
            /// most once unless the setter runs first.
            /// </summary>
            private bool? _levelBrowserUseDummyData;
            private bool? _levelBrowserShowLocalLevels;
#pragma warning restore CA1823

            // constructor
            public SROptions_Fraggle_LevelBrowser() : base(_CategoryName, _CategoryHeader) { }

            /// <summary>
            /// Writing this saves the pin preference and at once pins or unpins the category header
            /// in the console.
            /// </summary>
            [Category(_PinningCategoryName)]
            [SROptions.DisplayName("Always Pin Level Browser Category")]
            public bool PinLevelBrowserCategory { get => GetCategoryPinned(); set => SetCategoryPinned(value); }

            [Category(_CategoryHeader)]
            [SROptions.DisplayName("Level Browser Uses Dummy Data")]
            [PubliclyAccessible(PubliclyAccessible.AccessType.Get)]
            public bool LevelBrowserUseDummyData
            {
                get
                {
                    if (!_levelBrowserUseDummyData.HasValue)
                    {
                        _levelBrowserUseDummyData = PlayerPrefsWrapper.GetBool(_PrefLevelBrowserUseDummyData, false);
                    }
                    return _levelBrowserUseDummyData.GetValueOrDefault(false);
                }
                set
                {
                    // The comparison is against the nullable field, so a set before any get always
                    // counts as a change and writes the preference.
                    if (value != _levelBrowserUseDummyData)
                    {
                        _levelBrowserUseDummyData = value;
                        PlayerPrefsWrapper.SetBool(_PrefLevelBrowserUseDummyData, (bool)value);
                    }
                }
            }

            [Category(_CategoryHeader)]
            [SROptions.DisplayName("Level Browser Show Local Levels")]
            [PubliclyAccessible(PubliclyAccessible.AccessType.Get)]
            public bool LevelBrowserShowLocalLevels
            {
                get
                {
                    if (!_levelBrowserShowLocalLevels.HasValue)
                    {
                        // Defaults to true when no preference is stored, while the dummy-data
                        // option defaults to false.
                        _levelBrowserShowLocalLevels = PlayerPrefsWrapper.GetBool(_PrefLevelBrowserShowLocalLevels, true);
                    }
                    return _levelBrowserShowLocalLevels.Value;
                }
                set
                {
                    if (value != _levelBrowserShowLocalLevels)
                    {
                        _levelBrowserShowLocalLevels = value;
                        PlayerPrefsWrapper.SetBool(_PrefLevelBrowserShowLocalLevels, (bool)value);
                    }
                }
            }
        }

        /// <summary>
        /// These are the keys for GetDebugPropertyValue and SetPropertyValue, and nameof keeps them
        /// equal to the property names.
        /// </summary>
        public const string LevelBrowserUseDummyDataMethodName = nameof(SROptions_Fraggle_LevelBrowser.LevelBrowserUseDummyData);
        public const string LevelBrowserShowLocalLevelsMethodName = nameof(SROptions_Fraggle_LevelBrowser.LevelBrowserShowLocalLevels);

        /// <summary>
        /// Holds the editor's reticle mode and selection sub-mode and raises PropertyChanged when
        /// either changes. Both setters are private and marked Set only. Outside code changes them
        /// through SetPropertyValue, which calls the private setter by reflection, and cannot read
        /// them through GetDebugPropertyValue.
        /// </summary>
        private class SROptions_Fraggle_Reticle : FraggleOptionsContainer, INotifyPropertyChanged
        {
            const string _CategoryName = "Reticle";
            const string _CategoryHeader = "Fraggle - " + _CategoryName;

            // constructor
            public SROptions_Fraggle_Reticle() : base(_CategoryName, _CategoryHeader) { }

            [Category(_PinningCategoryName)]
            [SROptions.DisplayName("Always Pin Reticle Category")]
            public bool PinReticleCategory { get => GetCategoryPinned(); set => SetCategoryPinned(value); }

            private LevelEditorStateReticleBase.ReticleMode _reticleMode;
            /// <summary>
            /// Raises PropertyChanged only when the value differs, passing the same name that
            /// ReticleModeMethodName holds.
            /// </summary>
            [Category(_CategoryHeader)]
            [PubliclyAccessible(PubliclyAccessible.AccessType.Set)]
            public LevelEditorStateReticleBase.ReticleMode ReticleMode { get => _reticleMode; private set { if (_reticleMode != value) { _reticleMode = value; OnPropertyChanged(ReticleModeMethodName); } } }

            private LevelEditorStateReticleInputHandler.ReticleSelectionSubMode _reticleSelectionSubMode;

            [Category(_CategoryHeader)]
            [PubliclyAccessible(PubliclyAccessible.AccessType.Set)]
            public LevelEditorStateReticleInputHandler.ReticleSelectionSubMode ReticleSelectionSubMode { get => _reticleSelectionSubMode; private set { if (_reticleSelectionSubMode != value) { _reticleSelectionSubMode = value; OnPropertyChanged(ReticleSelectionSubModeMethodName); } } }

            public event PropertyChangedEventHandler PropertyChanged;

            [NotifyPropertyChangedInvocator]
            private void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public const string ReticleModeMethodName = nameof(SROptions_Fraggle_Reticle.ReticleMode);
        public const string ReticleSelectionSubModeMethodName = nameof(SROptions_Fraggle_Reticle.ReticleSelectionSubMode);


        /// <summary>
        /// Static initializers run in text order, so Instance exists before the container list. It
        /// carries the one per-instance piece of state, the added flag.
        /// </summary>
        public static readonly SROptions_Fraggle Instance = new SROptions_Fraggle();

        /// <summary>
        /// List order sets lookup order: both by-name accessors stop at the first container that
        /// answers.
        /// </summary>
        private static readonly List<FraggleOptionsContainer> _optionsContainers = new List<FraggleOptionsContainer> {
            new SROptions_Fraggle_Reticle(),
            new SROptions_Fraggle_LevelBrowser()
        };

        public SROptions_Fraggle() { }

        private bool _optionsAdded = false;

        /// <summary>
        /// Registers the containers with SRDebug once, and a repeat call only logs a warning. If
        /// SRDebug.Instance is null, nothing is added and the flag stays false, so a later call can
        /// still succeed.
        /// </summary>
        public static void AddOptions()
        {
            if (Instance._optionsAdded)
            {
                GDbg.DebugLogWarning($"SROptions_Fraggle options have already been added.");
                return;
            }
            if (Helpers.IsNotNull(SRDebug.Instance) && Helpers.IsNotNull(Instance))
            {
                foreach (FraggleOptionsContainer container in _optionsContainers)
                {
                    SRDebug.Instance.AddOptionContainer(container);
                }
                Instance._optionsAdded = true;
                // Runs after registration, so each container's stored pin preference reaches the
                // console for its newly added category.
                RefreshPinnedCategories();
            }
        }

        /// <summary>
        /// Clears the flag after unregistering. Pin preferences stay stored and are applied again
        /// by the next AddOptions.
        /// </summary>
        public static void RemoveOptions()
        {
            if (!Instance._optionsAdded)
            {
                GDbg.DebugLogWarning($"SROptions_Fraggle options cannot be removed, they have not yet been added.");
                return;
            }
            if (Helpers.IsNotNull(SRDebug.Instance) && Helpers.IsNotNull(Instance))
            {
                foreach (FraggleOptionsContainer container in _optionsContainers)
                {
                    SRDebug.Instance.RemoveOptionContainer(container);
                }
                Instance._optionsAdded = false;
            }
        }

        private static void RefreshPinnedCategories()
        {
            foreach (var container in _optionsContainers)
                container.UpdateCategoryPinned();
        }

        /// <summary>
        /// This is where a container's pin state reaches SRDebug: every option under the category
        /// header is pinned or unpinned together.
        /// </summary>
        private static void SetCategoryPinned(string categoryName, bool pin)
        {
            if (pin) SRDebug.Instance.PinAllOptions(categoryName);
            else SRDebug.Instance.UnpinAllOptions(categoryName);
        }

        /// <summary>
        /// Goes through each container's setter, so the new state is also saved to preferences, and
        /// a container whose cached state already matches does nothing.
        /// </summary>
        public static void PinAllOptions()
        {
            if (Helpers.IsNotNull(SRDebug.Instance) && Helpers.IsNotNull(Instance))
            {
                foreach (FraggleOptionsContainer container in _optionsContainers)
                    container.SetCategoryPinned(true);
            }
        }

        public static void UnpinAllOptions()
        {
            if (Helpers.IsNotNull(SRDebug.Instance) && Helpers.IsNotNull(Instance))
            {
                foreach (FraggleOptionsContainer container in _optionsContainers)
                    container.SetCategoryPinned(false);
            }
        }

        /// <summary>
        /// Returns the first non-null value a container gives for the key, else defaultValue. A
        /// container that lacks the property gives null, as does one whose attribute lacks Get. A
        /// matching name with a different type, or with no PubliclyAccessible attribute, throws
        /// instead of being skipped. Example: ReticleMode is Set only, so reading it returns
        /// defaultValue.
        /// </summary>
        public static T GetDebugPropertyValue<T>(string key, T defaultValue = default) where T : struct
        {
            foreach (var container in _optionsContainers)
            {
                T? value = container.GetPropertyValue<T>(key);
                if (value.HasValue) return value.Value;
            }
            return defaultValue;
        }
        /// <summary>
        /// Stops at the first container that accepts the write. With allowFail false, a key that no
        /// container accepts throws InvalidOperationException naming the caller.
        /// LevelBrowserUseDummyData is one such key, since its attribute allows only Get.
        /// </summary>
        public static void SetPropertyValue<T>(string key, T value, bool allowFail = false, [CallerMemberName] string callerName = null) where T : struct
        {
            foreach (var container in _optionsContainers)
            {
                if (container.SetPropertyValue(key, value)) return;
            }
            if (!allowFail)
                throw new InvalidOperationException($"Cannot set {key} to {value} from {callerName}");
        }

        /// <summary>
        /// Base for each option group: it builds the pin preference key from the category name and
        /// gives typed property access by reflection, gated by PubliclyAccessible.
        /// </summary>
        private abstract class FraggleOptionsContainer
        {
            private readonly string _categoryHeader;
            private readonly string _pinCategoryPrefName;
            private bool? _pinCategory;

            protected FraggleOptionsContainer(string categoryName, string categoryHeader)
            {
                // Example: "level Browser" becomes LEVEL_BROWSER, giving the key
                // PREF_PIN_LEVEL_BROWSER_CATEGORY, and "Reticle" gives PREF_PIN_RETICLE_CATEGORY.
                string prefCategoryName = categoryName.Replace(" ", "_").ToUpper();
                _pinCategoryPrefName = "PREF_PIN_" + prefCategoryName + "_CATEGORY";
                _categoryHeader = categoryHeader;
            }

            private bool CategoryPinnedInternal
            {
                get
                {
                    if (!_pinCategory.HasValue)
                    {
                        _pinCategory = PlayerPrefsWrapper.GetBool(_pinCategoryPrefName, false);
                    }
                    return _pinCategory.GetValueOrDefault(false);
                }
                set
                {
                    // A change is saved and pushed to the console at once, while setting the
                    // cached value again does nothing.
                    if (value != _pinCategory)
                    {
                        _pinCategory = value;
                        PlayerPrefsWrapper.SetBool(_pinCategoryPrefName, value);
                        UpdateCategoryPinned();
                    }
                }
            }

            public void UpdateCategoryPinned()
            {
                SROptions_Fraggle.SetCategoryPinned(_categoryHeader, CategoryPinnedInternal);
            }

            protected bool GetCategoryPinned() => CategoryPinnedInternal;

            public void SetCategoryPinned(bool pin)
            {
                CategoryPinnedInternal = pin;
            }

            public T? GetPropertyValue<T>(string propertyName) where T : struct
            {
                // GetType() is the concrete container, so lookup covers that container's public
                // properties. A missing name returns null, and the caller moves on to the next
                // container.
                PropertyInfo property = GetType().GetProperty(propertyName);
                if (property == null) return null;
                return GetPropertyValue<T>(property);
            }

            private T? GetPropertyValue<T>(PropertyInfo property) where T : struct
            {
                if (property == null)
                    throw new NullReferenceException();
                if (property.PropertyType != typeof(T))
                    throw new ArgumentException($"Requested Property is of incorrect type ({property.PropertyType}), not {typeof(T)} as specified.");
                if (!property.CanRead)
                    throw new MethodAccessException("Requested Property is not readable.");

                if (CheckAccessToProperty(property, PubliclyAccessible.AccessType.Get))
                    return (T)property.GetValue(this);
                return null;
            }

            public bool SetPropertyValue<T>(string propertyName, T value) where T : struct
            {
                PropertyInfo property = GetType().GetProperty(propertyName);
                return property != null && SetPropertyValue(property, value);
            }

            private bool SetPropertyValue<T>(PropertyInfo property, T value) where T : struct
            {
                if (property == null)
                    throw new NullReferenceException();
                if (property.PropertyType != typeof(T))
                    throw new ArgumentException($"Requested Property is of incorrect type ({property.PropertyType}), not {typeof(T)} as specified.");
                // A property with no set accessor returns false, so the next container is tried. A
                // private setter still counts as writable, and GetSetMethod(true) reaches it.
                if (!property.CanWrite)
                    return false;

                if (CheckAccessToProperty(property, PubliclyAccessible.AccessType.Set))
                {
                    property.GetSetMethod(true).Invoke(this, new object[] { value });
                    return true;
                }
                return false;
            }

            private static bool CheckAccessToProperty(PropertyInfo property, PubliclyAccessible.AccessType accessType, bool allowFailure = false)
            {
                Type attributeType = typeof(PubliclyAccessible);
                // Matches only an attribute whose exact type is PubliclyAccessible.
                object attribute = ArrayUtils.Find(property.GetCustomAttributes(true), attr => attr.GetType() == attributeType);
                if (attribute is PubliclyAccessible publiclyAccessible)
                    return publiclyAccessible.CheckAccess(accessType);

                // Both callers leave allowFailure false, so a property without the attribute
                // throws on reads as well as writes.
                if (!allowFailure)
                    throw new MethodAccessException($"Requested Property is not writable. Decorate it with the {attributeType} attribute.");
                return false;
            }

            [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
            protected class PubliclyAccessible : Attribute
            {
                [Flags]
                public enum AccessType
                {
                    Get = 1,
                    Set = 2,
                    GetAndSet = 3,
                }

                private readonly AccessType _accessType;

                /// <summary>
                /// Only the three named values are accepted, and 0 or any other number throws
                /// ArgumentException.
                /// </summary>
                public PubliclyAccessible(AccessType accessType)
                {
                    if (Enum.IsDefined(typeof(AccessType), accessType))
                        _accessType = accessType;
                    else
                        throw new ArgumentException("Invalid argument: accessType");
                }

                /// <summary>
                /// Grants access only when every requested bit is present. With GetAndSet (3), a
                /// Get request gives 1 &amp; 3 = 1 and is allowed. With Set (2), a Get request
                /// gives 1 &amp; 2 = 0 and is refused.
                /// </summary>
                public bool CheckAccess(AccessType accessType)
                {
                    return (accessType & _accessType) == accessType;
                }
            }
        }
    }
}
