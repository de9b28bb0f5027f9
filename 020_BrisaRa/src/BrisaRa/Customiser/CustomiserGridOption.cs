/*
 * Registers itself with the nearest CustomiserGridOptionSelection found from this object upward
 * while it is enabled, and removes itself when disabled or destroyed. It also exposes favourite,
 * none-item and emote flags that come from view models on the same object. Awake must cache the
 * parent selection before OnEnable uses it. An index override replaces the base index, and the
 * option is then registered again so the selection re-applies highlight and selected state for the
 * new index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Customiser
{
    public class CustomiserGridOption : GridOption
    {
        [Header("View Model References")]
        [SerializeField]
        private CustomiserEmoteOptionViewModel _emoteOptionViewModel = null;

        private CustomiserGridOptionSelection _gridOptionSelection;

        private FavouriteOptionViewModel _favouriteOptionViewModel;

        /// <summary>
        /// When true, GetOptionIndex returns _indexOverride instead of the base index.
        /// </summary>
        private bool _useIndexOverride = false;
        private int _indexOverride = 0;

        /// <summary>
        /// Both OnDisable and OnDestroy unregister, so this flag stops a second removal and stops
        /// unhook calls on an option that never registered.
        /// </summary>
        private bool _registeredOnGrid = false;

        public FavouriteOptionViewModel GetFavouriteViewModel => _favouriteOptionViewModel;
        /// <summary>
        /// This is false when no FavouriteOptionViewModel sits on this GameObject, because the
        /// component's Unity bool check fails first.
        /// </summary>
        public bool IsOptionFavourite => _favouriteOptionViewModel && _favouriteOptionViewModel.IsFavourite;
        public bool IsNoneOption => _favouriteOptionViewModel && _favouriteOptionViewModel.IsNoneItemID;
        /// <summary>
        /// This reads the serialized view model directly, so _emoteOptionViewModel must be assigned
        /// in the inspector.
        /// </summary>
        public bool IsEmoteOption => _emoteOptionViewModel.isActiveAndEnabled;

        public CustomiserGridOptionSelection GetCustomiserGridSelection => _gridOptionSelection;
        protected override void Awake()
        {
            base.Awake();
            _gridOptionSelection = GetComponentInParent<CustomiserGridOptionSelection>();

            _favouriteOptionViewModel =  GetComponent<FavouriteOptionViewModel>();
        }

        private void OnEnable()
        {
            _gridOptionSelection.RegisterGridOption(this);
            _registeredOnGrid = true;
        }

        private void OnDisable()
        {
            if (_registeredOnGrid)
            {
                _gridOptionSelection.UnregisterOption(this);
                _registeredOnGrid = false;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_registeredOnGrid)
            {
                _gridOptionSelection.UnregisterOption(this);
                _registeredOnGrid = false;
            }
        }

        public void SetIndexOverride(int indexOverride)
        {
            _useIndexOverride = true;
            _indexOverride = indexOverride;

            // The option is removed before it is added again, because RegisterGridOption appends
            // to the list and a plain second register would leave a duplicate entry. Registering
            // again compares the new index with the current highlighted and selected indices and
            // refreshes this option's visuals.
            if (_registeredOnGrid)
            {
                _gridOptionSelection.UnregisterOption(this);
                _gridOptionSelection.RegisterGridOption(this);
            }
        }

        public override int GetOptionIndex()
        {
            if (_useIndexOverride)
            {
                return _indexOverride;
            }
            return base.GetOptionIndex();
        }
    }
}
