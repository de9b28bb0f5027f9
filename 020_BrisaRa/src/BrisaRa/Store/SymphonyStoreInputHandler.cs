/*
 * Drives controller and keyboard navigation over a store laid out as storefronts, each holding
 * sections of bundle tiles. LoadBundlesInput builds a map from each bundle DTO to its storefront,
 * section and bundle position. It stamps that index onto every bundle view model found under this
 * object and records the section view models per storefront. Highlight then uses those lists to
 * move the highlight, the EventSystem selection and the vertical and horizontal scroll positions.
 * Directional moves pick the nearest tile by on-screen distance, and broadcast events step through
 * bundles, replace storefront data or scroll; nearly every method reads the shared
 * _currentFocusedIndexData.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Events;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using BrisaRa.CatapultServices;
using Rennelor.Logging;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrisaRa.Store
{
    public class SymphonyStoreInputHandler : MenuInputHandler
    {
        /// <summary>
        /// Invoked with the new storefront index when Highlight moves focus into a different
        /// storefront, and with the reset index when LoadBundlesInput resets focus.
        /// </summary>
        public Action<int> StorefrontFocusChanged = null;

        [SerializeField] private float _verticalTweenDuration = 0.15f;
        [SerializeField] private Ease _verticalEase = Ease.InOutSine;
        [SerializeField] private float _horizontalTweenDuration = 0.15f;
        [SerializeField] private Ease _horizontalEase = Ease.InOutSine;
        /// <summary>
        /// When true, FocusStorefront scrolls with a tween; when false it snaps the scroll
        /// position.
        /// </summary>
        [SerializeField] private bool _quickLinkTween = false;

        private bool _isInitialised = false;
        /// <summary>
        /// Set through SetBlockInput; while true, directional moves, select and wheel scroll return
        /// early, but the next/previous bundle events still move the highlight before their
        /// OnSelect call is ignored.
        /// </summary>
        private bool _blockInput = false;

        [SerializeField] private ScrollRect _verticalScrollRect = null;
        [SerializeField] private SymphonyStoreNavBarViewModel _symphonyStoreNavBarViewModel = null;

        /// <summary>
        /// Storefront data whose list positions define the storefront, section and bundle
        /// coordinates in UIIndexData; replacing it only takes effect at the next LoadBundlesInput.
        /// </summary>
        private List<SymphonyStorefrontData> _storefrontsData;
        private List<SymphonyStorefrontViewModel> _storefrontViewModels;
        /// <summary>
        /// One list per storefront, where a section view model's position is meant to match its
        /// section index; InitialiseContent treats a non-null value as already prepared.
        /// </summary>
        private List<List<SymphonyStoreSectionViewModel>> _sectionViewModels;

        /// <summary>
        /// Section position last reached by a vertical move; MoveUp and MoveDown compare it with
        /// the focused index to decide whether to step to another section or search the current
        /// one.
        /// </summary>
        private UIIndexData _currentOnScreenIndexData;
        private UIIndexData _currentFocusedIndexData;
        private SymphonyStoreBundleViewModel _currentBundleViewModel;

        /// <summary>
        /// Number of section view models found under this object, used as the denominator in
        /// VerticalScrollToFocus.
        /// </summary>
        private int _sectionCount = 0;

        /// <summary>
        /// Handles from Broadcaster registration, kept so OnDestroy can deregister each one.
        /// </summary>
        private Events.EventSystem.Handle? _storeFrontsChangedHandle = null;
        private Events.EventSystem.Handle? _previousBundleEventHandle = null;
        private Events.EventSystem.Handle? _nextBundleEventHandle = null;
        private Events.EventSystem.Handle? _wheelScrollEventHandle = null;

        /// <summary>
        /// Kept so a running vertical scroll can be killed by the next scroll or by OnSelect.
        /// </summary>
        private Tweener _verticalScrollTween;

        /// <summary>
        /// Registers for storefront updates, next/previous bundle requests and wheel scrolls; these
        /// stay registered until OnDestroy whatever the enable state.
        /// </summary>
        public override void Initialise()
        {
            base.Initialise();

            _storeFrontsChangedHandle = Broadcaster.Instance.Register<SymphonyStorefrontsUpdated>(OnStorefrontsChanged);

            _previousBundleEventHandle = Broadcaster.Instance.Register<PreviousBundleSelectedEvent>(OnPreviousBundleEvent);

            _nextBundleEventHandle = Broadcaster.Instance.Register<NextBundleSelectedEvent>(OnNextBundleEvent);

            _wheelScrollEventHandle = Broadcaster.Instance.Register<SymphonyStoreScrollEvent>(OnWheelScroll);
        }

        /// <summary>
        /// Hooks the base class move and select callbacks only when the Symphony store setting is
        /// on; OnDisable applies the same check so removals mirror these additions.
        /// </summary>
        private void OnEnable()
        {
            if (!PlayerTargetSettings.SymStoreEnabled)
            {
                return;
            }

            onMoveUp += OnMoveUp;
            onMoveDown += OnMoveDown;
            onMoveRight += OnMoveRight;
            onMoveLeft += OnMoveLeft;
            onSelect += OnSelect;
        }

        private void OnDisable()
        {
            if (!PlayerTargetSettings.SymStoreEnabled)
            {
                return;
            }

            onMoveUp -= OnMoveUp;
            onMoveDown -= OnMoveDown;
            onMoveRight -= OnMoveRight;
            onMoveLeft -= OnMoveLeft;
            onSelect -= OnSelect;
        }

        protected override void OnDestroy()
        {
            Broadcaster.Instance.Deregister(_storeFrontsChangedHandle);
            Broadcaster.Instance.Deregister(_previousBundleEventHandle);
            Broadcaster.Instance.Deregister(_nextBundleEventHandle);
            Broadcaster.Instance.Deregister(_wheelScrollEventHandle);

            base.OnDestroy();
        }

        /// <summary>
        /// Runs its body once. It returns early if section lists exist or the store service reports
        /// no store; in the latter case _isInitialised stays false, so the next LoadBundlesInput
        /// tries again. The full store reads every storefront from the manager view model, while
        /// the currency popup wraps the currency screen's single storefront in a list.
        /// </summary>
        private void InitialiseContent()
        {
            if (_sectionViewModels != null || !CatapultServices.CatapultServices.Instance.SymphonyStoreService.StoreExists)
                return;

            if (InputHandlerType == InputHandlersManager.InputHandlerType.SymphonyStore)
            {
                _storefrontsData = GetComponent<SymphonyStoreManagerViewModel>().Storefronts;
            }
            else if (InputHandlerType == InputHandlersManager.InputHandlerType.SymphonyStoreCurrencyPopup)
            {
                _storefrontsData = new List<SymphonyStorefrontData>()
                {
                    GetComponent<SymphonyStoreCurrencyScreenViewModel>().Storefront,
                };
            }

            // Only capacities are set here; ResetSections fills the section lists and
            // LoadBundlesInput replaces the storefront list.
            _sectionViewModels = new List<List<SymphonyStoreSectionViewModel>>(_storefrontsData.Count);
            _storefrontViewModels = new List<SymphonyStorefrontViewModel>(_storefrontsData.Count);

            _isInitialised = true;
        }

        /// <summary>
        /// Returns at once before the view model lists exist, or when indexData is already focused
        /// and force is false. Otherwise it clears the old bundle highlight, the old storefront's
        /// highlight when the storefront changes (raising StorefrontFocusChanged), and the old
        /// section's highlight when the section index changes. It then highlights the new
        /// storefront, section and bundle, selects the bundle in the EventSystem and scrolls to it
        /// if focusView is set.
        /// </summary>
        public void Highlight(UIIndexData indexData, bool focusView = true, bool tween = true, bool playSFX = true, bool force = false)
        {
            if (_storefrontViewModels == null || indexData.Equals(_currentFocusedIndexData) && !force)
            {
                return;
            }

            if (_currentBundleViewModel != null)
            {
                _currentBundleViewModel.SetHighlighted(false);
            }

            if (_currentFocusedIndexData.StorefrontIndex != indexData.StorefrontIndex)
            {
                _storefrontViewModels[_currentFocusedIndexData.StorefrontIndex].ToggleHighlight(false);
                StorefrontFocusChanged?.Invoke(indexData.StorefrontIndex);
            }

            if (_currentFocusedIndexData.SectionIndex != indexData.SectionIndex)
            {
                // Reads the old focused index, so it has to run before _currentFocusedIndexData is
                // overwritten below.
                _sectionViewModels[_currentFocusedIndexData.StorefrontIndex][_currentFocusedIndexData.SectionIndex]?.ToggleHighlight(false);
            }

            _currentFocusedIndexData = indexData;

            _storefrontViewModels[_currentFocusedIndexData.StorefrontIndex]?.ToggleHighlight(true);
            _sectionViewModels[_currentFocusedIndexData.StorefrontIndex][_currentFocusedIndexData.SectionIndex]?.ToggleHighlight(true);

            // GetBundleViewModel gives null when the index lies outside the tracked lists; the
            // bundle highlight, the selection and the horizontal scroll are then skipped.
            _currentBundleViewModel = GetBundleViewModel(_currentFocusedIndexData);
            _currentBundleViewModel?.SetHighlighted(true);

            if (_currentBundleViewModel != null && _currentBundleViewModel.gameObject != null && _currentBundleViewModel.gameObject.activeInHierarchy)
            {
                // Passes the inverse of playSFX into the select event data, so the selected object
                // can tell a silent highlight from an audible one.
                var currentEventSystem = UnityEngine.EventSystems.EventSystem.current;
                currentEventSystem?.SetSelectedGameObject(_currentBundleViewModel.gameObject,
                    new TweenOnToggleSubMenu.TweenOnToggleSelectEventData(!playSFX, currentEventSystem));
            }

            // Vertical scrolling runs first, and the horizontal step scrolls the target section to
            // the focused tile, once that tile is built.
            if (focusView)
            {
                VerticalScrollToFocus(_currentFocusedIndexData, tween);
                if (_currentBundleViewModel != null)
                {
                    HorizontalScrollToFocus(_currentFocusedIndexData, tween);
                }
            }
        }

        /// <summary>
        /// Also polls the nav bar view model for input on each update when one is assigned.
        /// </summary>
        protected override void UpdateMiscInput()
        {
            base.UpdateMiscInput();

            if (_symphonyStoreNavBarViewModel != null)
            {
                _symphonyStoreNavBarViewModel.UpdateInput();
            }
        }

        public void HighlightCurrentBundle(bool tween = true, bool playSFX = true)
        {
            Highlight(_currentFocusedIndexData, tween: tween, playSFX: playSFX);
        }

        /// <summary>
        /// Steps forward through the focused section and wraps: with 5 bundles, index 4 becomes 5,
        /// which is not below 5, so it becomes 0. The count comes from storefront data, not from
        /// the view models.
        /// </summary>
        private void OnNextBundleEvent(NextBundleSelectedEvent evt)
        {
            UIIndexData currentIndex = _currentFocusedIndexData;
            var sectionBundlesCount = _storefrontsData[currentIndex.StorefrontIndex].Sections[currentIndex.SectionIndex].Bundles.Count;

            currentIndex.BundleIndex++;
            if (currentIndex.BundleIndex >= sectionBundlesCount)
            {
                currentIndex.BundleIndex = 0;
            }

            Highlight(currentIndex);
            // Skipped while input is blocked, though the highlight above has already moved.
            OnSelect();

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericTabMove);
        }

        /// <summary>
        /// Steps backward and wraps: index 0 becomes -1, which is below 0, so it becomes count
        /// minus 1, e.g. 4 for 5 bundles.
        /// </summary>
        private void OnPreviousBundleEvent(PreviousBundleSelectedEvent evt)
        {
            UIIndexData currentIndex = _currentFocusedIndexData;

            currentIndex.BundleIndex--;
            if (currentIndex.BundleIndex < 0)
            {
                var sectionBundlesCount = _storefrontsData[currentIndex.StorefrontIndex].Sections[currentIndex.SectionIndex].Bundles.Count;
                currentIndex.BundleIndex = (sectionBundlesCount - 1);
            }

            Highlight(currentIndex);
            OnSelect();

            AudioManager.PlayOneShot(AudioManager.EventMasterData.GenericTabMove);
        }

        /// <summary>
        /// Only the full store follows storefront updates; the currency popup keeps its single
        /// storefront. Index maps and view model lists are not rebuilt here, only at the next
        /// LoadBundlesInput.
        /// </summary>
        private void OnStorefrontsChanged(SymphonyStorefrontsUpdated evt)
        {
            if (InputHandlerType == InputHandlersManager.InputHandlerType.SymphonyStore)
            {
                _storefrontsData = evt.Storefronts;
            }
        }

        /// <summary>
        /// Defers LoadBundlesInput by one frame through a UniRx NextFrame observable instead of
        /// running it now.
        /// </summary>
        public void LoadBundlesInputNextFrame()
        {
            Observable.NextFrame().Subscribe(x => LoadBundlesInput());
        }

        /// <summary>
        /// Gives each storefront in the data an empty section list, so AddSectionIfNotTracked can
        /// index any storefront the index map can produce.
        /// </summary>
        private void ResetSections()
        {
            _sectionViewModels.Clear();
            for (int i = 0; i < _storefrontsData.Count; i++)
            {
                _sectionViewModels.Add(new List<SymphonyStoreSectionViewModel>());
            }
        }

        /// <summary>
        /// Rebuilds navigation in a fixed order: the index map from the current data, then fresh
        /// section lists and reset focus, then the view models under this object. Each bundle view
        /// model receives its index and its section is recorded, and finally the first bundle of
        /// the first section of the first storefront is highlighted.
        /// </summary>
        public void LoadBundlesInput()
        {
            if (!_isInitialised)
            {
                InitialiseContent();
            }

            var indexMap = GenerateIndexMapDictionary();

            ResetSections();

            ResetCurrentFocusedIndex();

            var sections = GetComponentsInChildren<SymphonyStoreSectionViewModel>();
            _storefrontViewModels = new List<SymphonyStorefrontViewModel>(GetComponentsInChildren<SymphonyStorefrontViewModel>());
            // Counts every section component found, including sections none of whose bundles are
            // mapped.
            _sectionCount = sections.Length;

            foreach (var section in sections)
            {
                var bundleViewModels = section.BundleViewModels;
                foreach (var bundleViewModel in bundleViewModels)
                {
                    // A bundle whose DTO is not in the current data is logged and skipped: it gets
                    // no index and cannot register its section.
                    if (!indexMap.ContainsKey(bundleViewModel.BundleData.BundleDto))
                    {
                        Debug.LogError("BundleDto not mapped in SymphonyStoreInputHandler.");
                        continue;
                    }

                    var bundleUIIndex = indexMap[bundleViewModel.BundleData.BundleDto];
                    bundleViewModel.SetUIData(this, bundleUIIndex);

                    // Sections are appended in the order GetComponentsInChildren returns them, so
                    // list positions match section indices only when that order follows the data
                    // order.
                    AddSectionIfNotTracked(section, bundleUIIndex);
                }
            }
            indexMap.Clear();

            // force is required because ResetCurrentFocusedIndex already set focus to this same
            // default index, so Highlight would otherwise return early; tween is off so the view
            // snaps into place.
            Highlight(new UIIndexData(), tween: false, force: true);
        }

        /// <summary>
        /// Walks storefronts, sections and bundles in order and records each bundle DTO's three
        /// positions. A DTO that appears twice keeps its last position, since the indexer
        /// overwrites the earlier entry.
        /// </summary>
        private Dictionary<SymphonyStoreBundleDto, UIIndexData> GenerateIndexMapDictionary()
        {
            Dictionary<SymphonyStoreBundleDto, UIIndexData> indexMap = new Dictionary<SymphonyStoreBundleDto, UIIndexData>();

            for (int storefrontIndex = 0; storefrontIndex < _storefrontsData.Count; storefrontIndex++)
            {
                for (int sectionIndex = 0; sectionIndex < _storefrontsData[storefrontIndex].Sections.Count; sectionIndex++)
                {
                    for (int bundleIndex = 0; bundleIndex < _storefrontsData[storefrontIndex].Sections[sectionIndex].Bundles.Count; bundleIndex++)
                    {
                        indexMap[_storefrontsData[storefrontIndex].Sections[sectionIndex].Bundles[bundleIndex].BundleDto] = new UIIndexData()
                        {
                            StorefrontIndex = storefrontIndex,
                            SectionIndex = sectionIndex,
                            BundleIndex = bundleIndex,
                        };
                    }
                }
            }

            return indexMap;
        }

        /// <summary>
        /// Appends the section only while the storefront's list is not longer than the section
        /// index. Trace: the first bundle of section 0 sees count 0, which is at most 0, so the
        /// section is added. Later bundles of section 0 see count 1, which is above 0, so they are
        /// skipped. The first bundle of section 1 sees count 1, which is at most 1, so section 1 is
        /// added.
        /// </summary>
        private void AddSectionIfNotTracked(SymphonyStoreSectionViewModel section, UIIndexData indexData)
        {
            if (_sectionViewModels[indexData.StorefrontIndex] == null)
            {
                var numberOfSection = _storefrontsData[indexData.StorefrontIndex].StorefrontDto.Sections.Count;
                _sectionViewModels[indexData.StorefrontIndex] = new List<SymphonyStoreSectionViewModel>(numberOfSection);
            }

            if (_sectionViewModels[indexData.StorefrontIndex].Count <= indexData.SectionIndex)
            {
                _sectionViewModels[indexData.StorefrontIndex].Add(section);
            }
        }

        /// <summary>
        /// Bounds-checks storefront, section and bundle index against the tracked lists and returns
        /// null rather than indexing past their end.
        /// </summary>
        private SymphonyStoreBundleViewModel GetBundleViewModel(UIIndexData indexData)
        {
            if (_sectionViewModels.Count <= indexData.StorefrontIndex
                || _sectionViewModels[indexData.StorefrontIndex].Count <= indexData.SectionIndex
                || _sectionViewModels[indexData.StorefrontIndex][indexData.SectionIndex].BundleViewModels.Count <= indexData.BundleIndex)
            {
                return null;
            }

            return _sectionViewModels[indexData.StorefrontIndex][indexData.SectionIndex].BundleViewModels[indexData.BundleIndex];
        }

        private void OnMoveUp()
        {
            MoveUp();
        }

        /// <summary>
        /// At section 0 of storefront 0 nothing moves. At section 0 of a later storefront focus
        /// goes to the last tracked section of the previous storefront, and otherwise to the
        /// section above. When fullyOnScreen is false the section is not stepped, and the search
        /// runs in the focused section itself.
        /// </summary>
        private void MoveUp(bool skipToNextSection = false)
        {
            if (_blockInput)
            {
                return;
            }

            // Without a focused bundle there is no position to measure from, so the move is
            // abandoned with an error log.
            if (_currentBundleViewModel == null)
            {
                MTLog.Release.LogError(Category.Store, "_currentBundleViewModel is null, make sure all 1x1 tiles are setup in pairs");
                return;
            }

            var candidateIndexData = _currentFocusedIndexData;

            // fullyOnScreen is false when the focused section lies above the one recorded in
            // _currentOnScreenIndexData, either earlier in the same storefront or in an earlier
            // storefront.
            bool fullyOnScreen = !((candidateIndexData.SectionIndex < _currentOnScreenIndexData.SectionIndex
                && candidateIndexData.StorefrontIndex == _currentOnScreenIndexData.StorefrontIndex) ||
                (candidateIndexData.StorefrontIndex < _currentOnScreenIndexData.StorefrontIndex));

            bool targetIsTop = false;
            bool sectionIndexIsZero = candidateIndexData.SectionIndex == 0;
            if (sectionIndexIsZero)
            {
                targetIsTop = candidateIndexData.StorefrontIndex == 0;
                if (!targetIsTop && fullyOnScreen)
                {
                    candidateIndexData.StorefrontIndex--;
                    candidateIndexData.SectionIndex = _sectionViewModels[candidateIndexData.StorefrontIndex].Count - 1;
                }
            }
            else if (fullyOnScreen)
            {
                candidateIndexData.SectionIndex--;
            }

            _currentOnScreenIndexData = candidateIndexData;

            if (!targetIsTop)
            {
                var nextVertSectionViewModel = _sectionViewModels[candidateIndexData.StorefrontIndex][candidateIndexData.SectionIndex];

                // Puts the focused tile's position in the vertical scroll rect's space, the same
                // space FindClosestBundleInSection uses for Up and Down candidates.
                Vector3 bundlePos = _verticalScrollRect.transform.InverseTransformPoint(_currentBundleViewModel.CachedRectTransform.position);
                candidateIndexData = FindClosestBundleInSection(nextVertSectionViewModel, bundlePos, MoveDirection.Up);

                Highlight(candidateIndexData);
            }
        }

        private void OnMoveDown()
        {
            if (_blockInput)
            {
                return;
            }
            
            MoveDown();
        }

        /// <summary>
        /// Mirrors MoveUp: nothing moves at the last tracked section of the last storefront view
        /// model. From the last section of another storefront focus goes to section 0 of the next
        /// storefront, and otherwise to the section below, unless fullyOnScreen is false.
        /// </summary>
        private void MoveDown(bool skipToNextSection = false)
        {
            if (_blockInput)
            {
                return;
            }

            if (_currentBundleViewModel == null)
            {
                MTLog.Release.LogError(Category.Store, "_currentBundleViewModel is null, make sure all 1x1 tiles are setup in pairs");
                return;
            }

            var candidateIndexData = _currentFocusedIndexData;

            bool fullyOnScreen = !((candidateIndexData.SectionIndex > _currentOnScreenIndexData.SectionIndex
                && candidateIndexData.StorefrontIndex == _currentOnScreenIndexData.StorefrontIndex) ||
                (candidateIndexData.StorefrontIndex > _currentOnScreenIndexData.StorefrontIndex));

            bool targetIsBottom = false;
            // The end of a storefront comes from the tracked section list, while the last
            // storefront comes from the number of storefront view models found under this object.
            bool sectionIndexIsEndSection = candidateIndexData.SectionIndex == _sectionViewModels[candidateIndexData.StorefrontIndex].Count - 1;
            if (sectionIndexIsEndSection)
            {
                targetIsBottom = candidateIndexData.StorefrontIndex == _storefrontViewModels.Count - 1;
                if (!targetIsBottom && fullyOnScreen)
                {
                    candidateIndexData.StorefrontIndex++;
                    candidateIndexData.SectionIndex = 0;
                }
            }
            else if (fullyOnScreen)
            {
                candidateIndexData.SectionIndex++;
            }

            _currentOnScreenIndexData = candidateIndexData;

            if (!targetIsBottom)
            {
                var nextVertSectionViewModel = _sectionViewModels[candidateIndexData.StorefrontIndex][candidateIndexData.SectionIndex];

                Vector3 bundlePos = _verticalScrollRect.transform.InverseTransformPoint(_currentBundleViewModel.CachedRectTransform.position);
                candidateIndexData = FindClosestBundleInSection(nextVertSectionViewModel, bundlePos, MoveDirection.Down);

                Highlight(candidateIndexData);
            }
        }

        /// <summary>
        /// Moves right within the focused section. Tiles with Size.y of 1 are treated as stacked
        /// pairs, so two 1-high tiles at the end form the last column. With 6 bundles, focus on
        /// index 4 with tiles 4 and 5 both 1 high does nothing; at index 5 the first clause stops
        /// the move, and short-circuiting skips the index+1 lookup.
        /// </summary>
        private void OnMoveRight()
        {
            if (_blockInput)
            {
                return;
            }

            var chosenSection = _sectionViewModels[_currentFocusedIndexData.StorefrontIndex][_currentFocusedIndexData.SectionIndex];

            bool nextIsLastBundle = (_currentFocusedIndexData.BundleIndex == chosenSection.BundleViewModels.Count - 1)
                || (_currentBundleViewModel.Size.y == 1 && chosenSection.BundleViewModels[_currentFocusedIndexData.BundleIndex + 1].Size.y == 1 && _currentFocusedIndexData.BundleIndex == chosenSection.BundleViewModels.Count - 2);

            if (!nextIsLastBundle)
            {
                // The search starts from the focused tile's position shifted right by half its
                // width, in the section's scroll space.
                Vector3 bundlePos = chosenSection.ScrollRectTransform.InverseTransformPoint(_currentBundleViewModel.CachedRectTransform.position)
                    + (Vector3.right * (_currentBundleViewModel.CachedRectTransform.sizeDelta.x) / 2);

                UIIndexData candidateIndexData = FindClosestBundleInSection(chosenSection, bundlePos, MoveDirection.Right);
                Highlight(candidateIndexData);
            }
        }

        private void OnMoveLeft()
        {
            if (_blockInput)
            {
                return;
            }

            var chosenSection = _sectionViewModels[_currentFocusedIndexData.StorefrontIndex][_currentFocusedIndexData.SectionIndex];

            // Same rule mirrored: at index 0, or at index 1 when tiles 0 and 1 are both 1 high,
            // there is no tile further left.
            bool lastIsFirstBundle = (_currentFocusedIndexData.BundleIndex == 0)
                || (_currentBundleViewModel.Size.y == 1 && chosenSection.BundleViewModels[_currentFocusedIndexData.BundleIndex - 1].Size.y == 1 && _currentFocusedIndexData.BundleIndex == 1);

            if (!lastIsFirstBundle)
            {
                Vector3 bundlePos = chosenSection.ScrollRectTransform.InverseTransformPoint(_currentBundleViewModel.CachedRectTransform.position)
                    + (Vector3.left * (_currentBundleViewModel.CachedRectTransform.sizeDelta.x / 2));
                UIIndexData candidateIndexData = FindClosestBundleInSection(chosenSection, bundlePos, MoveDirection.Left);
                Highlight(candidateIndexData);
            }
        }

        /// <summary>
        /// Kills a running vertical scroll tween without completing it, then activates the focused
        /// bundle if there is one.
        /// </summary>
        private void OnSelect()
        {
            if (_blockInput)
            {
                return;
            }

            if (_verticalScrollTween != null && _verticalScrollTween.IsPlaying())
            {
                _verticalScrollTween.Kill();
            }

            _currentBundleViewModel?.Select();
        }

        /// <summary>
        /// Returns the UIIndex of the tile nearest pos, skipping the focused tile; if no other tile
        /// exists, the focused index comes back unchanged. Each candidate is moved into the space
        /// of pos and offset by one rect edge: yMax for Down, yMin for Up, xMax for Left and xMin
        /// for Right.
        /// </summary>
        private UIIndexData FindClosestBundleInSection(SymphonyStoreSectionViewModel section, Vector3 pos, MoveDirection direction)
        {
            UIIndexData candidateIndexData = _currentFocusedIndexData;

            float closest = float.PositiveInfinity;
            foreach (var bundleViewModel in section.BundleViewModels)
            {
                if (bundleViewModel == _currentBundleViewModel)
                {
                    continue;
                }

                Vector3 bundleModelPos = bundleViewModel.CachedRectTransform.position;

                switch (direction)
                {
                    case MoveDirection.Down:
                        bundleModelPos = _verticalScrollRect.transform.InverseTransformPoint(bundleModelPos);
                        bundleModelPos.y += bundleViewModel.CachedRectTransform.rect.yMax;
                        break;
                    case MoveDirection.Up:
                        bundleModelPos = _verticalScrollRect.transform.InverseTransformPoint(bundleModelPos);
                        bundleModelPos.y += bundleViewModel.CachedRectTransform.rect.yMin;
                        break;
                    case MoveDirection.Left:
                        bundleModelPos = section.ScrollRectTransform.InverseTransformPoint(bundleModelPos);
                        bundleModelPos.x += bundleViewModel.CachedRectTransform.rect.xMax;
                        break;
                    case MoveDirection.Right:
                        bundleModelPos = section.ScrollRectTransform.InverseTransformPoint(bundleModelPos);
                        bundleModelPos.x += bundleViewModel.CachedRectTransform.rect.xMin;
                        break;
                    default:
                        break;
                }

                // Distances are truncated to whole units and only a strictly smaller one wins, so
                // when 12.2 and 12.7 both become 12, the tile earlier in BundleViewModels is kept.
                float dist = (int)(bundleModelPos - pos).magnitude;
                if (dist < closest)
                {
                    closest = dist;
                    candidateIndexData = bundleViewModel.UIIndex;
                }
            }

            return candidateIndexData;
        }

        /// <summary>
        /// Focuses the first bundle of the first section of the given storefront.
        /// </summary>
        public void FocusStorefront(int storefrontIndex)
        {
            UIIndexData indexData = new UIIndexData()
            {
                StorefrontIndex = storefrontIndex,
            };

            Highlight(indexData, tween: _quickLinkTween);
        }

        /// <summary>
        /// Sets the vertical normalized position from the focused section's rank among all
        /// sections: 1 at the first section and 0 at the last. Example: storefronts with 3 and 2
        /// sections give _sectionCount 5. Focus on storefront 1, section 1 gives traversed 3 + 1 =
        /// 4 and destination 1 - 4/4 = 0. Focus on storefront 0, section 0 gives 1.
        /// </summary>
        private void VerticalScrollToFocus(UIIndexData focusIndexData, bool tween = true)
        {
            if (_verticalScrollTween != null && _verticalScrollTween.IsPlaying())
            {
                // Kill(true) completes the previous tween, so its end position is applied before
                // the new scroll starts.
                _verticalScrollTween.Kill(true);
            }

            if (_verticalScrollRect != null)
            {
                int traversed = 0;
                for (int i = 0; i < focusIndexData.StorefrontIndex; i++)
                {
                    traversed += _sectionViewModels[i].Count;
                }
                traversed += focusIndexData.SectionIndex;

                float destination = 0.0f;
                // With one section or none the denominator would be 0, so the destination stays 0.
                if (_sectionCount > 1)
                {
                    destination = 1f - (traversed / (float)(_sectionCount - 1));
                }

                if (tween)
                {
                    _verticalScrollTween = _verticalScrollRect.DOVerticalNormalizedPos(destination, _verticalTweenDuration).SetEase(_verticalEase); ;
                }
                else
                {
                    _verticalScrollRect.verticalNormalizedPosition = destination;
                }
            }
        }

        /// <summary>
        /// Hands the bundle index to the focused section's own scroller, with a tween or
        /// immediately.
        /// </summary>
        private void HorizontalScrollToFocus(UIIndexData focusIndexData, bool tween = true)
        {
            SymphonyStoreSectionViewModel horizontalScroll = _sectionViewModels[focusIndexData.StorefrontIndex][focusIndexData.SectionIndex];

            if (tween)
            {
                horizontalScroll.ScrollToIndexWithTween(focusIndexData.BundleIndex, _horizontalTweenDuration, _horizontalEase);
            }
            else
            {
                horizontalScroll.ScrollToIndex(focusIndexData.BundleIndex);
            }
        }

        /// <summary>
        /// Wheel scrolling maps only Up and Down to the vertical moves; other directions are
        /// ignored.
        /// </summary>
        private void OnWheelScroll(SymphonyStoreScrollEvent evt)
        {
            if (_blockInput)
            {
                return;
            }
            
            switch (evt.ScrollDirection)
            {
                case MoveDirection.Up:
                    MoveUp(skipToNextSection: true);
                    break;
                case MoveDirection.Down:
                    MoveDown(skipToNextSection: true);
                    break;
                default:
                    break;
            }
        }

        public void SetBlockInput(bool shouldBlock)
        {
            _blockInput = shouldBlock;
        }
        
        /// <summary>
        /// Sets both the focused and the on-screen index to the default index and reports that
        /// storefront through StorefrontFocusChanged.
        /// </summary>
        private void ResetCurrentFocusedIndex()
        {
            _currentFocusedIndexData = new UIIndexData();
            _currentOnScreenIndexData = new UIIndexData();
            
            StorefrontFocusChanged?.Invoke(_currentFocusedIndexData.StorefrontIndex);
        }
    }
}
