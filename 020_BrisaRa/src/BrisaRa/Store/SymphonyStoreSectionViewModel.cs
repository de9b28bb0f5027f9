/*
 * Shows one store section as a horizontal row of bundle tiles with a subtitle and an optional
 * refresh timer. SetData stores the section data, sets the subtitle and timer and dims the
 * section. A currency popup builds its tiles at once; any other section only raises
 * SymphonyStoreSectionInstantiatedEvent, and its tiles appear when GenerateBundleTiles is called.
 * The build runs as a coroutine that clears old tiles, places each tile and caches the layout
 * padding and row width that ScrollToIndex and ScrollToIndexWithTween need to bring a tile into
 * view. Broadcast events for confirmation screens and the menu's state turn the timer and
 * raycaster on or off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using FG.Common.CMS;
using Rennelor.Tools.MVVM;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRa.Store
{
	public class SymphonyStoreSectionViewModel : ViewModel
	{
		public RectTransform ScrollRectTransform => _scrollRectTransform;

		public List<SymphonyStoreBundleViewModel> BundleViewModels => _bundleTileViewModels;
		public string Subtitle { get; private set; }
		public bool ShowTimer { get; private set; }
		public int BundleDataCount => _sectionData.Bundles.Count;
		public float UnfocusedOpacity => _unfocusedOpacity;

		[Header("References")]
		[SerializeField]
		private RemainingTimeViewModel _nextRefreshTimeViewModel;
		[SerializeField]
		private Transform _bundleItemTilesParent;
		[SerializeField]
		private ScrollRect _horizontalScrollRect;
		[SerializeField]
		private HorizontalLayoutGroup _horizontalLayout;
		[SerializeField]
		private RectTransform _scrollRectTransform;
		[SerializeField]
		private GraphicRaycaster _graphicRaycaster;

		[Space]
		[Header("Data")]
		[SerializeField]
		[DefaultToFirstInstance]
		private SymphonyBundleTileDataSO _bundleTileSO;
		[DefaultToFirstInstance(typeof(LocalisedStrings))]
		[SerializeField]
		protected LocalisedStrings _localisedStrings;
		private SymphonyStoreSectionData _sectionData;
		private List<SymphonyStoreBundleViewModel> _bundleTileViewModels;
		private CMSStoreSymphonyBundlesData _storeBundleCMS;
		private ToggleGroup _parentToggleGroup;
		private Coroutine _generateBundlesCoroutine;
		private float _unfocusedOpacity = 1;
		private List<GameObject> _splitTiles = new List<GameObject>();
		[SerializeField]
		private bool _isCurrencyPopup;

		private bool _isDataSet = false;
		
		private DateTime? _nextRefreshTime => _sectionData.StoreSectionDto.NextRefreshAt;

		/// <summary>
		/// Both stay unset until a tile build finishes, so scrolling must wait until then.
		/// </summary>
		private RectOffset _layoutPadding = null;
		private float _scrollRectWidth = 0;

		private void Awake()
		{
			if (_parentToggleGroup == null)
			{
				_parentToggleGroup = this.GetComponentInParent<ToggleGroup>();
			}

            if (_graphicRaycaster == null)
            {
				_graphicRaycaster = GetComponent<GraphicRaycaster>();
			}

			// Registered in Awake and removed in OnDestroy, so the section keeps hearing these
			// events while disabled.
			Events.Broadcaster.Instance.Register<SymphonyStoreMenuEnabledStateEvent>(OnSymphonyStoreMenuEnabledStateEvent);
			Events.Broadcaster.Instance.Register<ConfirmationScreenOpen>(OnConfirmationScreenOpenedEvent);
			Events.Broadcaster.Instance.Register<ConfirmationScreenClosed>(OnConfirmationScreenClosedEvent);
			
		}

		private void OnEnable()
		{
			// Before SetData there is no section data to read the timer from.
			if (_isDataSet && ShowTimer)
			{
				SetRefreshTime();
			}
		}

		private void OnDestroy()
		{
			base.OnDestroy();

			Events.Broadcaster.Instance.Deregister<SymphonyStoreMenuEnabledStateEvent>(OnSymphonyStoreMenuEnabledStateEvent);
			Events.Broadcaster.Instance.Deregister<ConfirmationScreenOpen>(OnConfirmationScreenOpenedEvent);
			Events.Broadcaster.Instance.Deregister<ConfirmationScreenClosed>(OnConfirmationScreenClosedEvent);
		}

		public override void SetData(object data)
		{
			base.SetData(data);
			
			_storeBundleCMS = CMSLoader.Instance.CMSData.SymphonyStoreBundles;
			
			if (_horizontalLayout == null)
			{
				_horizontalLayout = _horizontalScrollRect.content.GetComponent<HorizontalLayoutGroup>();
			}
			
			if (_scrollRectTransform == null)
			{
				_scrollRectTransform = _horizontalScrollRect.GetComponent<RectTransform>();
			}

			if (data is SymphonyStoreSectionData storeSectionData)
			{
				_sectionData = storeSectionData;
				SetStoreSection(_sectionData);	
			}

			// A section starts dimmed to its unfocused opacity until it is highlighted.
			ToggleHighlight(false);

			_isDataSet = true;
		}

		private void SetStoreSection(SymphonyStoreSectionData storeSectionData)
		{
			Subtitle = _localisedStrings.GetString(storeSectionData.Subtitle);
			RaisePropertyChanged("Subtitle");

			SetRefreshTime();
			
			if (_isCurrencyPopup)
			{
				GenerateBundleTiles();
			}

			else
			{
				Events.Broadcaster.Instance.RaiseEvent(new SymphonyStoreSectionInstantiatedEvent() { SectionViewModel = this });
			}
		}

		private void SetRefreshTime()
		{
			if (_nextRefreshTimeViewModel != null)
			{
				// Shown only when the section asks for a timer and the DTO has a next refresh
				// time; without a timer view, ShowTimer keeps its last value.
				ShowTimer = _sectionData.ShowRefreshTimer && _nextRefreshTime.HasValue;

				if (ShowTimer)
				{
					_nextRefreshTimeViewModel.SetExpirationTime(_nextRefreshTime.Value);
				}

				RaisePropertyChanged("ShowTimer");
			}
		}

		private void CleanUp()
		{
			_isDataSet = false;

            if (_splitTiles != null && _splitTiles.Count > 0)
            {
                foreach (GameObject splitTile in _splitTiles)
                {
                    if (splitTile != null)
                    {
						// Deactivated first because Destroy takes effect at frame end; inactive
						// objects leave the layout at once, so new tiles are not laid out beside
						// old ones.
						splitTile.SetActive(false);
                        Destroy(splitTile);
                    }
                }
            }
		
            if (_bundleTileViewModels != null && _bundleTileViewModels.Count > 0)
			{
				foreach(SymphonyStoreBundleViewModel bundleTileViewModel in _bundleTileViewModels)
				{
					if (bundleTileViewModel != null && bundleTileViewModel.gameObject != null)
					{
						GameObject go = bundleTileViewModel.gameObject;
						go.SetActive(false);
						Destroy(go);
					}
				}
				
				_bundleTileViewModels.Clear();
			}
		}

		public void GenerateBundleTiles()
		{
			// Stops a running build so two builds do not add tiles at the same time.
			if (_generateBundlesCoroutine != null)
			{
				StopCoroutine(_generateBundlesCoroutine);
			}
			_generateBundlesCoroutine = StartCoroutine(GenerateBundleTilesCoroutine());
		}

		private IEnumerator GenerateBundleTilesCoroutine()
		{
			CleanUp();

			if (_sectionData.StoreSectionDto.Bundles != null)
			{
				List<SymphonyStoreBundleDto> bundles = _sectionData.StoreSectionDto.Bundles;

				int numOfSplitTilesCreated = 0;
				Transform currentSplitParentContainer = null;
				// Capacity comes from the DTO's bundle count, while the loop runs over the parsed
				// Bundles.
				_bundleTileViewModels = new List<SymphonyStoreBundleViewModel>(bundles.Count);
				Vector2Int gridPos = new Vector2Int(0, 0);

				for (int i = 0; i < _sectionData.Bundles.Count; i++)
				{
					bool smallTopContainer = false;
					// Each tile takes the slot layout its bundle was read with, as Bundles can be
					// shorter than Slots.
					SymphonyStoreBundleSlotLayout currentLayout = _sectionData.Bundles[i].SlotLayout;

					SymphonyStoreBundleViewModel currentBundleViewModel;
					// Split tiles share a container that takes Height tiles. The first split tile
					// opens a container at y 0 and does not advance x; later ones sit at y 1 and
					// advance x by their width. With Height 2 and two split tiles of width 1
					// starting at x 0, the first gets (0,0), the second (0,1), and the next tile
					// starts at x 1.
					if (_bundleTileSO != null && _bundleTileSO.IsSlotLayoutSplit(currentLayout))
					{
						gridPos.y = 1; // if the slot is split, the second smallest bundle will be in position 2,1

                        if (numOfSplitTilesCreated == 0)
						{
							gridPos.y = 0;
							smallTopContainer = true;
							currentSplitParentContainer = InstantiateSplitBundleContainer();
						}

						currentBundleViewModel = InstantiateBundleTile(currentLayout, currentSplitParentContainer);

						// After Height split tiles the group closes, and the next split tile opens
						// a new container.
						if(++numOfSplitTilesCreated == _sectionData.Height)
						{
							numOfSplitTilesCreated = 0;
							currentSplitParentContainer = null;
                        }
					}
					else
					{
						currentBundleViewModel = InstantiateBundleTile(currentLayout, _bundleItemTilesParent);
                    }

					currentBundleViewModel.SetToggleGroup(_parentToggleGroup);
					currentBundleViewModel.Size.x = currentLayout.Width;
					currentBundleViewModel.Size.y = currentLayout.Height;
					currentBundleViewModel.GridPos = gridPos;

					if(!smallTopContainer)
						gridPos.x += currentLayout.Width;

					// Reset so a following tile that is not split starts on row 0.
					gridPos.y = 0;

					//call the data bind here so the tile has the position info and will position correctly in the store tile.
					currentBundleViewModel.SetData(_sectionData.Bundles[i]);
					_bundleTileViewModels.Add(currentBundleViewModel);

					if (!_isCurrencyPopup)
					{
						// Outside a popup one tile is built per frame; a popup never yields, so
						// StartCoroutine runs the whole build before GenerateBundleTiles returns.
						yield return null;
					}
				}
			}
			OnFinishedBundleGeneration();
		}

		private SymphonyStoreBundleViewModel InstantiateBundleTile(SymphonyStoreBundleSlotLayout layout, Transform parentContainer)
		{
			SymphonyStoreBundleViewModel bundlePrefab = _bundleTileSO.GetBundleTilePrefab(layout);
			if (bundlePrefab != null)
			{
				return Instantiate(bundlePrefab, parentContainer);
			}
			else
			{
				Debug.LogErrorFormat("Layout width:{0} height:{1} could not be found in SymphonyBundleTileDataSO.", layout.Width, layout.Height);
				return null;
			}
		}

		private Transform InstantiateSplitBundleContainer()
		{
			GameObject spitTileContainer = Instantiate(_bundleTileSO.GetSplitTileContainerPrefab(), _bundleItemTilesParent);
			_splitTiles.Add(spitTileContainer);
			return spitTileContainer.transform;
		}

		private void OnFinishedBundleGeneration()
		{
			// Cached now that the tiles exist; ScrollToIndexInternal reads both.
			_layoutPadding = _horizontalLayout.padding;
			_scrollRectWidth = _scrollRectTransform.rect.width;
			
            if (!_isCurrencyPopup)
            {
				Events.Broadcaster.Instance.RaiseEvent(new SymphonyStoreSectionPopulatedEvent());
            }
		}
		
		public void ScrollToIndexWithTween(int bundleIndex, float tweenDuration, Ease ease)
		{
			ScrollToIndexInternal(bundleIndex, true, tweenDuration, ease);
		}
		
		public void ScrollToIndex(int bundleIndex)
		{
			ScrollToIndexInternal(bundleIndex, false);
		}
		
		private void ScrollToIndexInternal(int bundleIndex, bool tween = true, float tweenDuration = 0, Ease ease = Ease.Linear)
		{
			// The index is into the built tiles, in Bundles order.
			SymphonyStoreBundleViewModel bundleViewModel = _bundleTileViewModels[bundleIndex];

			// Tile centre in the scroll rect's local space; the checks against plus and minus half
			// the width treat the local origin as the rect's centre.
			Vector2 localPoint = _horizontalScrollRect.transform.InverseTransformPoint(bundleViewModel.transform.position);

			float bundleWidth = bundleViewModel.GetComponent<RectTransform>().rect.width;

			// Moves the content just enough to bring the tile's padded edge inside. With width
			// 1000, a tile at x 450 of width 200 and right padding 20 gives 570, which is 70 past
			// 500, so the content moves 70 left. A tile at x -450 likewise moves it 70 right; a
			// tile within both bounds leaves it unchanged.
			float displacementRight = localPoint.x + (bundleWidth / 2) + _layoutPadding.right;

			//check if displacement is greater than half the container width
			if (displacementRight > _scrollRectWidth / 2)
			{
				float distance = displacementRight - (_scrollRectWidth / 2);
				Vector3 anchoredPos = _horizontalScrollRect.content.anchoredPosition;
				anchoredPos.x -= distance;

				if (tween)
				{
					_horizontalScrollRect.content.DOAnchorPos(anchoredPos, tweenDuration).SetEase(ease);
				}
				else
				{
					_horizontalScrollRect.content.anchoredPosition = anchoredPos;
				}
			}
			else
			{
				float displacementLeft = localPoint.x - (bundleWidth / 2) - _layoutPadding.left;

				//check if displacement is less than half the container width
				if (displacementLeft < -(_scrollRectWidth / 2))
				{
					float distance = -(_scrollRectWidth / 2) - displacementLeft;
					Vector3 anchoredPos = _horizontalScrollRect.content.anchoredPosition;
					anchoredPos.x += distance;

					if (tween)
					{
						_horizontalScrollRect.content.DOAnchorPos(anchoredPos, tweenDuration).SetEase(ease);
					}
					else
					{
						_horizontalScrollRect.content.anchoredPosition = anchoredPos;
					}
				}
			}
		}

		public void ToggleHighlight(bool highlight)
		{
			// A highlighted section is fully opaque; any other uses the section's unfocused
			// opacity.
			_unfocusedOpacity = highlight ? 1 : _sectionData.UnfocusedOpacity;

			RaisePropertyChanged("UnfocusedOpacity");
		}

		private void OnConfirmationScreenOpenedEvent(ConfirmationScreenOpen evt)
		{
			// Turning off the timer view and raycaster stops pointer input on this section while a
			// confirmation screen is open.
			SetFunctionalComponentsEnabledState(false);
		}

		private void OnConfirmationScreenClosedEvent(ConfirmationScreenClosed evt)
		{
			SetFunctionalComponentsEnabledState(true);
		}

		private void OnSymphonyStoreMenuEnabledStateEvent(SymphonyStoreMenuEnabledStateEvent evt)
		{
			SetFunctionalComponentsEnabledState(evt.Enabled);
			if (evt.Enabled)
			{
				// Re-enabling reruns OnEnable to refresh the timer.
				OnEnable();
			}
			else
			{
				if (_generateBundlesCoroutine != null)
				{
					// A stopped build keeps the tiles made so far until the next
					// GenerateBundleTiles cleans them up.
					StopCoroutine(_generateBundlesCoroutine);
				}
			}
		}

		private void SetFunctionalComponentsEnabledState(bool value)
		{
			// The timer view is optional; the raycaster comes from the inspector or is found in
			// Awake.
			if (_nextRefreshTimeViewModel != null)
			{
				_nextRefreshTimeViewModel.enabled = value;
			}
			_graphicRaycaster.enabled = value;
		}
    }
}
