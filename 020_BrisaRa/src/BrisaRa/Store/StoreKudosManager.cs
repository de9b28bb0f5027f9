/*
 * Lists the packs from the store service's secondary store in a carousel, sorted by granted kudos,
 * and starts a purchase when an option is chosen. Awake links carousel selection to
 * OnClickKudosPack. Each OnEnable refreshes the language flag, registers for completed
 * transactions, reloads the packs and publishes navigation prompts. OnDisable undoes the
 * registration. A carousel option's sibling index is the index into KudosPacks, so the carousel
 * order must follow the sorted list.
 */
using System.Collections.Generic;
using System.Linq;
using Rennelor.Tools.MVVM;
using UnityEngine;

namespace BrisaRa.Store
{
    public class StoreKudosManager : ViewModel
    {
        [Header("References")]
        [SerializeField] private FocusableCarousel _carousel;
        
        [SerializeField] private StoreManagerViewModel _storeManager;

        private bool _isJapaneseLanguage;
        
        private Rewired.Player _player;
        
        /// <summary>
        /// Starts empty, so the bounds check in OnClickKudosPack rejects every index until
        /// PopulateStore succeeds. PopulateStore replaces the whole list rather than editing it.
        /// </summary>
        public List<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto> KudosPacks { get; private set; } = new List<FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto>();
        
        /// <summary>
        /// Set in OnEnable and handed to Deregister in OnDisable, so only one handler is active
        /// while the view is enabled.
        /// </summary>
        private Events.EventSystem.Handle? _storeTransactionCompletedHandle;

        public bool IsJapaneseLanguage
        {
            set
            {
                _isJapaneseLanguage = value;
                // Notifies bound views on every set, even when the value has not changed.
                this.RaisePropertyChanged(nameof(IsJapaneseLanguage));
            }
            get => _isJapaneseLanguage;
        }

        private void Awake()
        {
            _player = Rewired.ReInput.players.GetPlayer(0);
            // Added once in Awake rather than in OnEnable, so repeated enable and disable cycles
            // never stack duplicate listeners.
            _carousel.OnSelectGridOption.AddListener(OnClickKudosPack);
        }

        private void OnEnable()
        {
            IsJapaneseLanguage = Localisation.LocalisationUtils.LanguageCode == "ja";
            _storeTransactionCompletedHandle = Events.Broadcaster.Instance.Register<StoreTransactionCompletedEvent>(OnStoreTransactionCompleted);
            _carousel.SetHighlightFirstItem(0.1f, true);
            PopulateStore();
            // Select and Confirm get null actions. Back and TouchBack both return to the previous
            // view.
            Events.Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, System.Action>
            {
                {NavPrompt.Select, null},
                {NavPrompt.Confirm, null},
                {NavPrompt.Back, _storeManager.SetPreviousView },
                {NavPrompt.TouchBack, _storeManager.SetPreviousView },
            }));
        }

        private void OnDisable()
        {
            // Force deselect, forces styling to update
            Events.Broadcaster.Instance.Broadcast(new MenuSubscreenOpenCloseEvent(false, true, 1));
            Events.Broadcaster.Instance.Deregister(_storeTransactionCompletedHandle);
        }

        private void Update()
        {
            // Pressing the action with id 16 returns to the previous view, the same as the Back
            // prompt.
            if (_player.GetButtonDown(16))
                _storeManager.SetPreviousView();
        }

        /// <summary> Populate store with data from catapult </summary>
        private void PopulateStore()
        {
            // On any early return, KudosPacks keeps its earlier contents.
            if (BrisaRa.CatapultServices.CatapultServices.Instance == null)
            {
                return;
            }
            
            FallGuys.Store.Protocol.Client.Dtos.StoreDto keudosStore = BrisaRa.CatapultServices.CatapultServices.Instance.StoreService?.SecondaryStore;
            
            if (keudosStore == null || keudosStore.Sections == null || keudosStore.Sections.Count == 0)
                return;
            
            // Only the first section is used, sorted ascending. For example, packs granting 500,
            // 100 and 1000 become 100, 500 and 1000.
            KudosPacks = keudosStore.Sections[0].Bundles.OrderBy(x => RewardDtoUtils.GetGrantedKudos(x.Reward)).ToList();
            
            this.RaisePropertyChanged(nameof(KudosPacks));
        }
        private void OnClickKudosPack(GridOption option)
        {
            Debug.Log($"Selected Kudos Pack: {option.name} - Index: {option.transform.GetSiblingIndex()}");

            int index = option.transform.GetSiblingIndex();
            if (index < 0 || index >= KudosPacks.Count)
                return;

            FallGuys.Store.Protocol.Client.Dtos.StoreBundleDto bundle = KudosPacks[index];
            if (bundle != null)
            {
                // Always uses the bundle's first payment option.
                BrisaRa.CatapultServices.FGProduct product = new BrisaRa.CatapultServices.FGProduct("kudos_top_ups", "kudos_top_ups", bundle.Id, bundle.PaymentOptions[0]);
                _storeManager.BeginTransactionRequest(product);
            }

            if (bundle?.Id != null)
                CatapultAnalytics.NavigationEvent.TrackEvent($"store/kudosstore/{bundle.Id}");
        }

        public void OnClickCurrentSelectedPack()
        {
            // Does nothing unless the carousel has focus.
            if (_carousel.HasFocus)
            {
                _carousel.SelectOption();
            }
        }

        private void OnStoreTransactionCompleted(StoreTransactionCompletedEvent evt)
        {
            // The event's contents are not inspected, so any completed transaction closes this
            // view.
            _storeManager.SetPreviousView();
        }
    }
}
