/*
 * Drives controller navigation over one page of level browser tiles and acts only while its page
 * is the focused one. It keeps an array of tile view models that matches _menuOptions and treats a
 * move onto a null or empty tile as leaving the grid. Row and column overruns become
 * LevelBrowserPageEvent broadcasts for the filter tabs or for the next or previous page. OnEnable
 * adds the event subscriptions and the registration with the screen view model, and OnDisable
 * removes them. UpdateInput reads the page scroll, delete and duplicate buttons after the base
 * input has run.
 */
using FG.Common;
using System.Collections;
using FG.Common.LevelEditor;
using BrisaRa;
using BrisaRa.UI.Core;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;
using Albenia.Framework;

public class LevelBrowserPageGridInputHandler : GridCarrouselInputHandler
{
	private bool _isPageFocused = false;
	
	/// <summary>
	/// -1 means no page is assigned; SetPageSelectedIndex never focuses such a handler.
	/// </summary>
	public int _pageIndex = -1;
	public int PageIndex
	{
		get { return _pageIndex; }
		set { _pageIndex = value; }
	}
	
	[SerializeField, ActionIdProperty(typeof(RewiredConsts.Action))]
	private int _scrollPageButton = 218;
	
	[SerializeField, ActionIdProperty(typeof(RewiredConsts.Action))]
	private int _deleteItemButton = 126;
	
	[SerializeField, ActionIdProperty(typeof(RewiredConsts.Action))]
	private int _duplicateItemButton = 127;
	
	[SerializeField] private LevelEditor_LevelBrowserScreenViewModel _viewModel;

	protected override void OnEnable()
	{
		// Reset before base.OnEnable so that every enable starts at the top-left tile.
		_currentIndex = 0;
		_currentRow = 0;
		_currentCol = 0;
		
		base.OnEnable();
		SetMenuInputHandlerEventsRegistered(true);
		Events.Broadcaster.Instance.Register<LevelBrowserPartyInviteAcceptedEvent>(OnPartyInviteAcceptedEvent);
	}

	private IEnumerator _delayClick;
	public override void SetOptions(GameObject[,] options, int currentRow = 0, int currentColumn = 0)
	{
		base.SetOptions(options, currentRow, currentColumn);

		if (_menuOptions.IsNotNull())
		{
			// Has one entry for each _menuOptions element at the same index, so CheckOutOfBounds
			// can look up a tile's view model by its flattened index. Null slots stay null.
			_viewModelOptions = new LevelEditor_LevelBrowserTileViewModel[_menuOptions.Length];
			for (int i = 0; i < _menuOptions.Length; i++)
			{
				if (_menuOptions[i].IsNotNull())
				{
					_viewModelOptions[i] = _menuOptions[i].GetComponent<LevelEditor_LevelBrowserTileViewModel>();
				}
				else
				{
					_viewModelOptions[i] = null;
				}
			}
		}
	}

	private LevelEditor_LevelBrowserTileViewModel[] _viewModelOptions;

	/// <summary>
	/// Each subscription added with true is removed with false, so the enable and disable calls
	/// must stay paired.
	/// </summary>
	private void SetMenuInputHandlerEventsRegistered(bool enable)
	{
		if (enable)
		{
			_outOfBoundsRowEvent += OnRowEvent;
			_outOfBoundsColEvent += OnColEvent;
			onCancel += OnCancelLevelBrowser;
			onSelect += DoSelect;

			Events.Broadcaster.Instance.Register<LevelBrowserPageEvent>(OnPageScrollEvent);
			Events.Broadcaster.Instance.Register<LevelBrowserPageSelectEvent>(OnPageSelectEvent);
			Events.Broadcaster.Instance.Register<LevelBrowserViewModelClose>(OnCancelLevelBrowserEvent);
			_viewModel.AddInputHandler(this);
		}
		else
		{
			_outOfBoundsRowEvent -= OnRowEvent;
			_outOfBoundsColEvent -= OnColEvent;
			onCancel -= OnCancelLevelBrowser;
			onSelect -= DoSelect;

			Events.Broadcaster.Instance.Deregister<LevelBrowserPageEvent>(OnPageScrollEvent);
			Events.Broadcaster.Instance.Deregister<LevelBrowserPageSelectEvent>(OnPageSelectEvent);
			Events.Broadcaster.Instance.Deregister<LevelBrowserViewModelClose>(OnCancelLevelBrowserEvent);
			_viewModel.RemoveInputHandler(this);
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		SetMenuInputHandlerEventsRegistered(false);

		if (Singleton<LevelEditorManagerProxy>.HasInstance)
		{
			// Releases the loading block so that input is not left blocked after this handler goes
			// away.
			Singleton<LevelEditorManagerProxy>.Instance.BlockInputForLoading = false;
		}
		
		Events.Broadcaster.Instance.Deregister<LevelBrowserPartyInviteAcceptedEvent>(OnPartyInviteAcceptedEvent);
	}

	private void DoSelect()
	{
		Events.Broadcaster.Instance.Broadcast(new LevelBrowserTileClickedEvent());
	}

	/// <summary>
	/// Only moving up past the top row has an effect. It broadcasts FilterTabs, and
	/// OnPageScrollEvent answers that by resetting the position to 0,0.
	/// </summary>
	private void OnRowEvent(bool isIncrement)
	{
		if (isIncrement)
		{
			//do nothing on increment row
		}
		else
		{
			//Decrement row : go to the filter tabs
			Events.Broadcaster.Instance.Broadcast(new LevelBrowserPageEvent(LevelBrowserPageEvent.ScrollType.FilterTabs, 0, 0));
		}
	}

	private void OnColEvent(bool isIncrement)
	{
		LevelBrowserPageEvent.ScrollType scrollType = isIncrement ? LevelBrowserPageEvent.ScrollType.NextPage : LevelBrowserPageEvent.ScrollType.PreviousPage;
		// The cursor keeps its row and enters the new page from the matching edge. Next page lands
		// on column 0; previous page lands on the last column, which is 3 when _maxColumn is 4.
		int pageColumnIndex = isIncrement ? 0 : _maxColumn - 1;
		Events.Broadcaster.Instance.Broadcast(new LevelBrowserPageEvent(scrollType, _currentRow, pageColumnIndex));
	}

	private void OnCancelLevelBrowserEvent(LevelBrowserViewModelClose closeEvent)
	{
		OnCancelLevelBrowser();
	}

	private void OnCancelLevelBrowser()
	{
		// A handler whose page is not focused ignores the cancel, so only the focused page closes
		// the browser.
		if(!_isPageFocused)
			return;
		
		LevelEditor_LevelBrowserScreenViewModel.CloseScreen(false);

		var vm = Singleton<UIManager>.Instance.GetScreen<MainMenuBuilder>(ScreenStackType.Default).LevelEditorScreen;
		if (vm)
		{
			vm.BackToLevelEditorMenu(true);
		}
	}
	
	private void OnPageScrollEvent(LevelBrowserPageEvent scrollEvent)
	{
		switch (scrollEvent.EventScrollType)
		{
			case LevelBrowserPageEvent.ScrollType.Pages:
				break;
			case LevelBrowserPageEvent.ScrollType.FilterTabs:
				_currentIndex = 0;
				_currentCol = 0;
				_currentRow = 0;
				break;
		}
	}

	private void OnPageSelectEvent(LevelBrowserPageSelectEvent pageEvent)
	{
		SetPageSelectedIndex(pageEvent.PageIndex);
	}

	private void OnPartyInviteAcceptedEvent(LevelBrowserPartyInviteAcceptedEvent evt)
	{
		OnCancelLevelBrowser();
	}

	public void SetPageSelectedIndex(int selectedIndex)
	{
		// For example, a page at index 2 becomes focused only when selectedIndex is 2. A
		// selectedIndex of -1 unfocuses every page.
		_isPageFocused = selectedIndex >= 0 && PageIndex >= 0 && selectedIndex == PageIndex;
	}

	protected override void UpdateInput()
	{
		if (_isPageFocused)
		{
			// While loading blocks input, nothing is read, including base navigation.
			if (Singleton<LevelEditorManagerProxy>.Instance.BlockInputForLoading == false)
			{
				base.UpdateInput();
				
				if (_canAcceptNavigationInput)
				{
					if (_rewiredPlayer.GetNegativeButtonDown(_scrollPageButton))
					{
						ScrollTo(LevelBrowserPageEvent.ScrollType.PreviousPage);
					}
					else if (_rewiredPlayer.GetButtonDown(_scrollPageButton))
					{
						ScrollTo(LevelBrowserPageEvent.ScrollType.NextPage);
					}

					// GetButtonDown is a press check, so delete or duplicate is requested once per
					// press.
					if (_rewiredPlayer.GetButtonDown(_deleteItemButton))
						_viewModel.OnDeleteAction();
					else if (_rewiredPlayer.GetButtonDown(_duplicateItemButton))
						_viewModel.OnDuplicateAction();
				}
			}
		}
	}

	private void ScrollTo(LevelBrowserPageEvent.ScrollType scrollType)
	{
		// A scroll still waiting for the end of the frame is dropped, so only the latest request
		// is broadcast.
		if (_delayClick.IsNotNull())
		{
			StopCoroutine(_delayClick);
		}
		_delayClick = DelayClick(scrollType);
		StartCoroutine(_delayClick);
	}

	private IEnumerator DelayClick(LevelBrowserPageEvent.ScrollType scrolltype)
	{
		// Navigation input stays off until the scroll has been broadcast at the end of the frame.
		_canAcceptNavigationInput = false;
		yield return new WaitForEndOfFrame();
		
		//Scroll to leftmost tile and change index
		LevelBrowserPageScrollerButton.ScrollTo(scrolltype);
		_canAcceptNavigationInput = true;
	}

	public override void SelectOption(bool allowAnimation = true)
	{
		// The index is row times _maxColumn plus column. For example, row 1, column 2 with 4
		// columns gives 6. An empty or null option array gives 0.
		_currentIndex = _menuOptions.IsNotNull() && _menuOptions.Length > 0 ? (_currentRow * _maxColumn) + _currentCol : 0;

		if (_menuOptions != null && _currentIndex < _menuOptions.Length)
		{
			// Selecting is skipped when the tile has no view model or holds empty data.
			var viewModel = _menuOptions[_currentIndex].GetComponent<LevelEditor_LevelBrowserTileViewModel>();
			if(viewModel.IsNotNull() && !viewModel.IsEmptyData)
				base.SelectOption(allowAnimation);	
		}
	}

	protected override void NavigateTo(int row, int col)
	{
		// Ignored while the page is not focused or has no options.
		if (_options.IsNull() || _options.Length <= 0 || !_isPageFocused)
			return;

		//clamp row and columns to bounds
		int currentRow = Mathf.Clamp(row, 0, _maxRow - 1);
		// Clamping keeps the stored position inside the grid. For example, with _maxRow 3, a
		// request for row 3 is stored as row 2.
		int currentColumn = Mathf.Clamp(col, 0, _maxColumn - 1);

		//get where it expected to be before being clamped.
		bool preNavRootMenu = CheckOutOfBounds(currentRow, row, currentColumn, col);

		// The clamped position is stored even when the move overruns, but the option is selected
		// only when it does not.
		_currentRow = currentRow;
		_currentCol = currentColumn;
		
		if (preNavRootMenu)
		{
			//if tile is empty , return
			return;
		}
		
		SelectOption();
	}


	public override bool CheckOutOfBounds(int nextRow, int expectedRow, int nextCol, int expectedCol)
	{
		// The base check runs first, and any overrun it reports is returned as it is.
		bool isBaseBoundsSet = base.CheckOutOfBounds( nextRow, expectedRow, nextCol, expectedCol );
		if (isBaseBoundsSet)
		{
			return isBaseBoundsSet;
		}
		
		// Reached only when the base check found no overrun, so the requested row and column give
		// the tile index.
		int index = _menuOptions.IsNotNull() && _menuOptions.Length > 0 ? (expectedRow * _maxColumn) + expectedCol : 0;
		var viewModel = _viewModelOptions[index];
		if( viewModel.IsNull() || viewModel.IsEmptyData )
		{
			// A move onto a null or empty tile is handled like leaving the grid through the last
			// column, and the caller does not select it.
			InvokeOutOfBoundsCol(true);
			return true;
		}

		return false;
	}
}
