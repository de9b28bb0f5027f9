/*
 * Drives the level editor's object carrousel screen through one shared instance. ShowCarrousel
 * either creates that instance through UIManager or reuses it, and passes a CarrouselData bundle
 * to SetData. SetData rebuilds the category tabs and the filtered item array when the object
 * lists, game mode, tab model or category change, then applies the object selection. Filtering
 * keeps items whose placeable object is in the current object list, is not Hidden, and belongs to
 * the selected tab's categories; a folder is kept when any child passes. Broadcaster events for
 * category selection, item highlight and folder open/close update the bound properties, and each
 * setter raises a property change for the view.
 */
using System;
using System.Collections.Generic;
using Events;
using MIVAREX.Utility;
using Rennelor.Tools.MVVM;
using Albenia.Framework;
using BrisaRa.UI.Core;
using Rewired;
using ScriptableObjects;
using TreeView;
using UnityEngine;

public class LevelEditorCarrouselViewModel : ScreenViewModel
{
	#region Locals

	/// <summary>
	/// Used by SelectTab to turn the selected tab's LocTag into LocalizedTabName.
	/// </summary>
	[DefaultToFirstInstance(typeof(LocalisedStrings))]
	[SerializeField]
	private LocalisedStrings _localisedStrings;

	private CarrouselData _carrouselData;
	private LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData[] _carrouselItems;
	private int _selectedCategoryIndex;
	private int _selectedObjectIndex = 0;
	private CarrouselTabModel _tabData;
	/// <summary>
	/// Maps the selected variant's owning object to its position in CarrouselItems; cleared and
	/// refilled on every filter, so a later item with the same owner overwrites the earlier
	/// position.
	/// </summary>
	private Dictionary<PlaceableObjectData, int> _itemToVisualIndex = new Dictionary<PlaceableObjectData, int>();
	/// <summary>
	/// Maps each category to its tab's position in CategoryTabs; a category listed in two tabs ends
	/// up mapped to the later tab.
	/// </summary>
	private Dictionary<LevelEditorPlaceableObject.Category, int> _categoryIndexes = new Dictionary<LevelEditorPlaceableObject.Category, int>();

	private bool _isFolderOpen;
	private LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData[] _folderItems;
	private int _selectedFolderIndex;
	private bool _isCarrouselSelectionFolder;

	private string _localizedTabName;

	/// <summary>
	/// Set by ShowCarrousel and cleared in OnDestroy; IsShowing reports only whether it exists.
	/// </summary>
	private static LevelEditorCarrouselViewModel _instance;

	#endregion

	#region Properties

	public LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData[] CarrouselItems
	{
		get { return _carrouselItems; }

		set
		{
			_carrouselItems = value;
			RaisePropertyChanged(nameof(CarrouselItems), value);
		}
	}

	public int SelectedCategoryIndex
	{
		get { return _selectedCategoryIndex; }

		set
		{
			_selectedCategoryIndex = value;
			RaisePropertyChanged(nameof(SelectedCategoryIndex), value);
		}
	}

	public int SelectedObjectIndex
	{
		get { return _selectedObjectIndex; }

		set
		{
			_selectedObjectIndex = value;
			RaisePropertyChanged(nameof(SelectedObjectIndex), value);

			// True only when CarrouselItems exists, has more entries than the index, and that
			// entry has children; for example, index 5 with 3 items gives false.
			IsCarrouselSelectionFolder = CarrouselItems != null && CarrouselItems.Length > _selectedObjectIndex ? CarrouselItems[_selectedObjectIndex].ItemData.hasChildren : false;
		}
	}

	public CategoryVisualData[] CategoryTabs { get; set; }

	public bool IsFolderOpen
	{
		get { return _isFolderOpen; }

		set
		{
			_isFolderOpen = value;
			RaisePropertyChanged(nameof(IsFolderOpen), value);
		}
	}

	public LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData[] FolderItems
	{
		get { return _folderItems; }

		set
		{
			_folderItems = value;
			RaisePropertyChanged(nameof(FolderItems), value);
		}
	}

	public int SelectedFolderIndex
	{
		get { return _selectedFolderIndex; }

		set
		{
			_selectedFolderIndex = value;
			RaisePropertyChanged(nameof(SelectedFolderIndex), value);
		}
	}

	public bool IsCarrouselSelectionFolder
	{
		get { return _isCarrouselSelectionFolder; }

		set
		{
			_isCarrouselSelectionFolder = value;
			RaisePropertyChanged(nameof(IsCarrouselSelectionFolder), value);
		}
	}

	public string LocalizedTabName
	{
		get => _localizedTabName;
		private set
		{
			_localizedTabName = value;
			RaisePropertyChanged(nameof(LocalizedTabName), value);
		}
	}

	/// <summary>
	/// Nullable so that OnOpened registers the category handler only when none is held, and
	/// OnClosed can release it.
	/// </summary>
	private EventSystem.Handle? _categorySelectedHandle = null;

	#endregion

	#region Lifecycle

	protected override void Awake()
	{
		// Runs before base.Awake while CarrouselItems is still null, so the folder flag starts
		// false.
		SelectedCategoryIndex = 0;
		SelectedObjectIndex = 0;
		base.Awake();
	}

	/// <summary>
	/// Checks only that an instance exists, not whether the screen is currently visible.
	/// </summary>
	public static bool IsShowing()
	{
		if (UIManager.Instance == null)
		{
			return false;
		}

		return Helpers.IsNotNull(_instance);
	}

	public static void ShowCarrousel(LevelEditorObjectList[] objectLists, GameModeData gameMode, CarrouselTabModel tabModel, int selectedCategoryIndex, int selectedObjectIndex)
	{
		CarrouselData carrouselData = new CarrouselData
		{
			ObjectLists = objectLists,
			GameMode = gameMode,
			TabModel = tabModel,
			SelectedCategoryIndex = selectedCategoryIndex,
			SelectedObjectIndex = selectedObjectIndex
		};


		// The first call creates the screen with CacheDontDestroyOnPop. Later calls push the new
		// data into the existing instance and broadcast a cached-reopen event; both paths then
		// show the cached screen.
		if (Helpers.IsNull(_instance))
		{
			_instance = UIManager.Instance.ShowScreen<LevelEditorCarrouselViewModel>(new ScreenMetaData
			{
				Data = carrouselData,
				CacheDontDestroyOnPop = true
			});
		}
		else
		{
			_instance.SetData(carrouselData);
			Broadcaster.Instance.Broadcast(new CarrouselCachedReopenEvent());
		}

		UIManager.Instance.ShowCachedScreen<LevelEditorCarrouselViewModel>(ScreenStackType.Default);
	}

	public static void HideCarrousel()
	{
		if (IsShowing())
		{
			UIManager.Instance.HideScreen<LevelEditorCarrouselViewModel>();
		}
	}

	protected override void OnOpened()
	{
		gameObject.SetActive(true);
		// The ??= keeps repeated opens from registering the category handler twice.
		_categorySelectedHandle ??= Broadcaster.Instance.Register<CarrouselCategorySelectedEvent>(OnCategorySelected);
	}

	private void Start()
	{
		// Highlight and folder handlers stay registered for the object's whole life and are
		// removed in OnDestroy, unlike the category handler, which follows open and close.
		Broadcaster.Instance.Register<CarrouselItemHighlightedEvent>(OnItemHighlight);
		Broadcaster.Instance.Register<CarrouselFolderEvent>(OnFolderEvent);
	}

	protected override void OnDestroy()
	{
		Broadcaster.Instance.Deregister<CarrouselFolderEvent>(OnFolderEvent);
		Broadcaster.Instance.Deregister<CarrouselItemHighlightedEvent>(OnItemHighlight);
		base.OnDestroy();
		_instance = null;
	}

	protected override void OnClosed()
	{
		gameObject.SetActive(false);
		Broadcaster.Instance.Deregister(_categorySelectedHandle.Value);
		_categorySelectedHandle = null;

		// This object's own OnItemHighlight also receives this event, so closing resets
		// SelectedObjectIndex to 0.
		Broadcaster.Instance.RaiseEvent(new CarrouselItemHighlightedEvent(null, null, 0, CarrouselItemType.CarrouselItem));
	}

	#endregion

	#region Events

	public override void SetData(object data)
	{
		base.SetData(data);

		if (!(data is CarrouselData))
		{
			GDbg.DebugLogWarning("Data was not CarrouselData");
		}

		CarrouselData previousData = _carrouselData;
		_carrouselData = (CarrouselData) data;
		// Compared before the assignment below; for example, current 0 and incoming 2 gives true
		// and forces a rebuild even when the lists are the same.
		bool refreshCarousel = SelectedCategoryIndex != _carrouselData.SelectedCategoryIndex;
		SelectedCategoryIndex = _carrouselData.SelectedCategoryIndex;

		//switch tabs
		if (previousData.ObjectLists == null || !(System.Linq.Enumerable.SequenceEqual(_carrouselData.ObjectLists, previousData.ObjectLists) && _carrouselData.GameMode == previousData.GameMode) ||
		    _carrouselData.TabModel != previousData.TabModel || refreshCarousel)
		{
			// Tabs and items are rebuilt on the first data and when the lists, game mode, tab model
			// or category changed; otherwise the existing items and open folder are kept.
			SetupTabs();
			SelectTab();
			IsFolderOpen = false;
		}
		// Set after any rebuild so the folder flag is computed against the current items.
		SelectedObjectIndex = _carrouselData.SelectedObjectIndex;
	}

	/// <summary>
	/// Copies the tab model's tabs, writes each tab's position into its ListIndex, and rebuilds the
	/// category-to-tab map.
	/// </summary>
	private void SetupTabs()
	{
		_tabData = _carrouselData.TabModel;
		CategoryTabs = _tabData.CategoryTabData;

		_categoryIndexes.Clear();
		for (int i = 0; i < CategoryTabs.Length; i++)
		{
			var tabData = CategoryTabs[i];
			CategoryTabs[i].ListIndex = i;
			foreach (var category in tabData.Categories)
			{
				_categoryIndexes[category] = i;
			}
		}

		RaisePropertyChanged(nameof(CategoryTabs));
	}

	private void SelectTab()
	{
		// SelectedCategoryIndex indexes CategoryTabs directly, so it must be within the tab count.
		LocalizedTabName = _localisedStrings.GetString(CategoryTabs[SelectedCategoryIndex].LocTag);

		FilterCategoryItems();
	}

	/// <summary>
	/// Walks only the top-level children of each list, skipping null lists, lists with no children,
	/// null items and items with no Selected entry. Index numbers run on across lists; for example,
	/// 3 shown items in the first list and 2 in the second get 0 to 4.
	/// </summary>
	private void FilterCategoryItems()
	{
		_itemToVisualIndex.Clear();

		int index = 0;
		List<LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData> items = new List<LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData>();
		foreach (var list in _carrouselData.ObjectLists)
		{
			if(Helpers.IsNull(list) || Helpers.IsNull(list.CarouselItems.children))
				continue;

			foreach (VariantTreeElement item in list.CarouselItems.children) // > loop through and check all the items
			{
				if(Helpers.IsNull(item) || Helpers.IsNull(item.Selected))
					continue;
				
				if (!ShouldShow(item))
				{
					continue;
				}
				LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData data =
					new LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData
					{
						ItemData = item,
						Index = index,
						IsOpened = false,
						Type = CarrouselItemType.CarrouselItem,
						Variant = item.Selected.Variant
					};

				items.Add(data);
				_itemToVisualIndex[item.Selected.Variant.Owner] = index;
				index++;
			}
		}

		CarrouselItems = items.ToArray();
	}

	/// <summary>
	/// Recurses through ShouldShow, so a folder nested in a folder counts as visible when any
	/// descendant passes.
	/// </summary>
	public bool ShouldShowFolder(VariantTreeElement folder)
	{
		//check all children to see if we should open this folder, if it has any visible items when showing
		foreach (VariantTreeElement child in folder.children)
		{
			if (ShouldShow(child))
			{
				return true;
			}
		}

		return false;
	}

	public bool ShouldShow(VariantTreeElement item)
	{
		if (Helpers.IsNull(item))
		{
			return false;
		}

		if (item.hasChildren)
		{
			return ShouldShowFolder(item);
		}

		// A leaf without a variant or owner is logged and left out rather than shown.
		if (Helpers.IsNull(item.Variant) || Helpers.IsNull(item.Variant.Owner))
		{
			GDbg.DebugLogWarning("Found null POD in carrousel object list " + item.name);
			return false;
		}
		
		PlaceableObjectData carrouselItemData = item.Variant.Owner;
		// Hidden objects and objects not in the current object list are dropped before the
		// category test.
		if (carrouselItemData.Category == LevelEditorPlaceableObject.Category.Hidden || !LevelEditorObjectList.CurrentObjects.Contains(carrouselItemData))
		{
			return false;
		}
		

		// Only the categories of the currently selected tab are accepted.
		LevelEditorPlaceableObject.Category[] categories = CategoryTabs[SelectedCategoryIndex].Categories;
		foreach (LevelEditorPlaceableObject.Category category in categories)
		{
			if (carrouselItemData.Category == category)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Both next and previous only suspend mouse scrolling until the mouse moves; the selection
	/// itself is not changed here.
	/// </summary>
	public void ObjectPlacementMenuNextObject()
	{
		LevelEditorTweenOnToggleSubMenu.DisableMouseScrollUntilMovement();
	}

	public void ObjectPlacementMenuPrevObject()
	{
		LevelEditorTweenOnToggleSubMenu.DisableMouseScrollUntilMovement();
	}

	private void OnCategorySelected(CarrouselCategorySelectedEvent evt)
	{
		AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeLibraryTab);
		SelectedCategoryIndex = evt.CategoryIndex;
		// Rebuilds the item array for the newly selected tab.
		SelectTab();
		// Reset after the items are rebuilt so the folder flag is computed against the new tab's
		// list.
		SelectedObjectIndex = 0;
	}

	private void OnFolderEvent(CarrouselFolderEvent evt)
	{
		// Ignores requests that match the current folder state.
		if (evt.IsOpen == IsFolderOpen)
			return;

		// An empty item array or an index outside it leaves the folder state untouched.
		if(CarrouselItems == null || CarrouselItems.Length == 0 || evt.Index >= CarrouselItems.Length || evt.Index < 0)
			return;

		var item = CarrouselItems[evt.Index].ItemData;

		VariantTreeElement variantItem = item;
		bool hasChildren = variantItem.hasChildren;
		if (hasChildren)
		{
			// Because of the early return above, this is true exactly when the event closes the
			// folder.
			bool exitedFolder = IsFolderOpen != evt.IsOpen && !evt.IsOpen;
			if (evt.IsOpen)
			{
				int childCount = variantItem.children.Count;
				List<LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData> viewModels = new List<LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData>();

				// Numbered among shown children only; for example, children A (hidden), B and C
				// give B index 0 and C index 1.
				int index = 0;
				for (int i = 0; i < childCount; ++i)
				{
					var childVarTreeElement = (VariantTreeElement) variantItem.children[i];
					if(!ShouldShow(childVarTreeElement))
						continue;
					
					LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData data =
						new LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData
						{
							ItemData = childVarTreeElement,
							Index = index,
							IsOpened = false,
							Type = CarrouselItemType.FolderItem,
							Variant = childVarTreeElement.Variant
						};
					viewModels.Add(data);
					index++;
				}

				IsFolderOpen = true;
				FolderItems = viewModels.ToArray();
			}
			else
			{
				IsFolderOpen = false;
				FolderItems = Array.Empty<LevelEditorCarrouselItemViewModel.LevelEditorCarrouselItemViewModelData>();
			}
			
			
			// Counted among the shown children only, as the folder items are; -1 if the selected
			// variant is not shown.
			SelectedFolderIndex = variantItem.hasChildren ? variantItem.children.FindAll(child => ShouldShow((VariantTreeElement) child)).IndexOf(variantItem.Selected) : 0;
			if (exitedFolder)
			{
				// After leaving a folder, reselects the folder's own slot in the main carrousel,
				// which also recomputes IsCarrouselSelectionFolder.
				SelectedObjectIndex = evt.Index;
			}
		}
	}

	private void OnItemHighlight(CarrouselItemHighlightedEvent evt)
	{
		SelectedObjectIndex = evt.Index;
	}

	#endregion
}
