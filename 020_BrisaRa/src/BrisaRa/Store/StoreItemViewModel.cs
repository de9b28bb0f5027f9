/*
 * Presents a StoreItemSlot to bound UI. SetData or SetStoreItem store the slot and pass its item
 * to the base and to an optional generic view model. RefreshView then toggles the currency icons
 * and the name or category text and raises change notifications for every property. The view also
 * refreshes when enabled and whenever a RefreshStoreEvent arrives, which it listens for from Awake
 * until OnDestroy.
 */
using FG.Common.Utils;
using UnityEngine;

namespace BrisaRa.Store
{
    public class StoreItemViewModel : ItemDefinitionViewModel
    {
        #region private fields
        [SerializeField]
        private StoreItemSlot _storeItem;

        [SerializeField]
        private GenericItemViewModel _genericItemViewModel;

        [Header("References")]
        [SerializeField]
        private GameObject _crownIcon;

        [SerializeField]
        private GameObject _kudosIcon;

        [Header("Show name/category")]
        [SerializeField]
        private bool _showNameOrCategory;

        [SerializeField]
        private GameObject _itemNameText;

        [SerializeField]
        private GameObject _itemCategoryText;
        #endregion

        private Events.EventSystem.Handle? _refreshStoreHandle;

        public StoreItemSlot StoreItem => _storeItem;
        public int Discount => _storeItem.discount;
        public int Price => _storeItem.price;
        public int FinalPrice => _storeItem.FinalPrice;
        public bool IsSoldOut => _storeItem.isSoldOut;
        public bool IsOwned => _storeItem.IsOwned;
        /// <summary>
        /// E.g. a discount of 20 gives "20% Off!".
        /// </summary>
        public string DiscountText => $"{Discount}% Off!";

        void Awake()
        {
            // Registered in Awake rather than OnEnable, so refresh events also reach disabled
            // instances.
            _refreshStoreHandle = Events.EventSystem.Instance.Register<RefreshStoreEvent>(OnRefreshStore);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Events.EventSystem.Instance.Deregister(_refreshStoreHandle);
        }

        void OnEnable()
        {
            RefreshView();
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            if (data is StoreItemSlot itemSlot)
            {
                SetStoreItem(itemSlot);
            }
        }
        public void SetStoreItem(StoreItemSlot item)
        {
            SetItem(item.item);
            _storeItem = item;

            // Is used to show valuables and categories as right side item
            if (_genericItemViewModel != null)
            {
                _genericItemViewModel.SetData(item.item);
            }

            RefreshView();
        }
        private void OnRefreshStore(RefreshStoreEvent evt)
        {
            RefreshView();
        }

        private void RefreshView()
        {
            // _kudosIcon and _crownIcon must be assigned; an InAppPurchase slot hides both icons.
            _kudosIcon.gameObject.SetActive(_storeItem.currency == StoreItemSlot.TargetCurrency.Kudos);
            _crownIcon.gameObject.SetActive(_storeItem.currency == StoreItemSlot.TargetCurrency.Crowns);

            RefreshShowNameOrCategory(_storeItem);

            // Raised after icons and texts change so bindings read the updated slot values.
            RaiseAllPropertiesChanged();
        }

        private void RefreshShowNameOrCategory(StoreItemSlot itemSlot)
        {
            // With this flag off, the name and category texts keep whatever state they already
            // had.
            if (!_showNameOrCategory)
                return;

            var isItemNickname = false;
            if (_storeItem?.item != null)
            {
                // A nickname shows its category text instead of its name; any other item, or no
                // item, shows the name.
                isItemNickname = itemSlot.item is NicknameOption;
            }

            _itemCategoryText.SetActiveIfNotNull(isItemNickname);
            _itemNameText.SetActiveIfNotNull(!isItemNickname);
        }
    }
}
