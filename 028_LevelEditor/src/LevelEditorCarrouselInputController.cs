/*
 * Turns menu input into carrousel actions for the level editor. Horizontal moves step the items
 * carrousel, or the folder carrousel while a folder is open, and select clicks the selected tile's
 * view model. Category buttons cycle the categories with wraparound, leave buttons return to the
 * previous editor state, and open and close buttons raise CarrouselFolderEvent. Handlers are
 * attached in OnEnable and detached in OnDisable. _carrouselIndex is shared state: it is fed by
 * folder and selection events and by opening a folder, and it names the folder that change events
 * and reselection refer to.
 */
using Events;
using BrisaRa;
using MIVAREX.Utility;
using Rewired;
using UnityEngine;
using static BrisaRa.LevelEditorInputPriorityController;
using UnityEngine.EventSystems;

public class LevelEditorCarrouselInputController : MenuInputHandler
{
    /// <summary>
    /// Raising these steps the categories carrousel, because OnEnable binds them to its
    /// NavigateNext and NavigatePrevious.
    /// </summary>
    public event CategoriesLeft onCategoriesLeft;

    public event CategoriesRight onCategoriesRight;

    public delegate void CategoriesLeft();

    public delegate void CategoriesRight();

    [SerializeField]
    private SimpleCarrouselInputHandler _categoriesCarrousel;

    [SerializeField]
    private SimpleCarrouselInputHandler _itemsCarrousel;

    [SerializeField]
    private SimpleCarrouselInputHandler _folderCarrousel;

    /// <summary>
    /// FolderClosedNavigation takes this as the starting point for its wraparound arithmetic.
    /// </summary>
    public int CategoryIndex { get; set; }

    private bool _isFolderOpen;

    private SimpleCarrouselInputHandler CurrentCarrousel
    {
        get
        {
            return IsFolderOpen ? _folderCarrousel : _itemsCarrousel;
        }
    }

    private SimpleCarrouselInputHandler OtherCarrousel
    {
        get
        {
            return IsFolderOpen ? _itemsCarrousel : _folderCarrousel;
        }
    }

    /// <summary>
    /// The setter stores the flag first, so CurrentCarrousel and OtherCarrousel resolve against the
    /// new value before one carrousel is enabled and the other disabled. Assigning the same value
    /// again re-applies the enable states.
    /// </summary>
    public bool IsFolderOpen
    {
        get
        {
            return _isFolderOpen;
        }
        set
        {
            _isFolderOpen = value;
            CurrentCarrousel.enabled = true;
            OtherCarrousel.enabled = false;
        }
    }

    [ActionIdProperty(typeof(RewiredConsts.Action))]
    public int NextCategoryAction = 117;
    [ActionIdProperty(typeof(RewiredConsts.Action))]
    public int PrevCategoryAction = 118;
    [ActionIdProperty(typeof(RewiredConsts.Action))]
    public int SelectItemAction = 120;
    [ActionIdProperty(typeof(RewiredConsts.Action))]
    public int LeaveAction = 119;

    public bool IsSelectedFolder { get; set; }

    protected void OnEnable()
    {
        onMoveRight += ItemsNext;
        onMoveLeft += ItemsPrevious;
        onSelect += OnSelectItem;

        onCategoriesRight += _categoriesCarrousel.NavigateNext;
        onCategoriesLeft += _categoriesCarrousel.NavigatePrevious;

        Broadcaster.Instance.Register<CarrouselItemHighlightedEvent>(OnItemHighlight);
        Broadcaster.Instance.Register<CarrouselFolderEvent>(OnFolderEvent);
        Broadcaster.Instance.Register<CarrouselItemSelectedEvent>(ItemSelectedEvent);
    }

    protected void OnDisable()
    {
        onMoveRight -= ItemsNext;
        onMoveLeft -= ItemsPrevious;
        onSelect -= OnSelectItem;

        onCategoriesRight -= _categoriesCarrousel.NavigateNext;
        onCategoriesLeft -= _categoriesCarrousel.NavigatePrevious;

        Broadcaster.Instance.Deregister<CarrouselItemHighlightedEvent>(OnItemHighlight);
        Broadcaster.Instance.Deregister<CarrouselFolderEvent>(OnFolderEvent);
        Broadcaster.Instance.Deregister<CarrouselItemSelectedEvent>(ItemSelectedEvent);

        // Raising a close event here lets item view models re-enable and un-dim their buttons when
        // this handler goes away with a folder still open.
        if (IsFolderOpen)
            SendFolderEvent(false);
    }

    private void ItemsNext()
    {
        // Mouse scrolling is paused through the tween helper before the step. Folder change events
        // follow only when a folder is open.
        LevelEditorTweenOnToggleSubMenu.DisableMouseScrollUntilMovement();
        CurrentCarrousel.NavigateNext();

        if(IsFolderOpen)
            SendFolderChangeEvent();
    }

    private void ItemsPrevious()
    {
        LevelEditorTweenOnToggleSubMenu.DisableMouseScrollUntilMovement();
        CurrentCarrousel.NavigatePrevious();

        if (IsFolderOpen)
            SendFolderChangeEvent();
    }

    private void OnItemHighlight(CarrouselItemHighlightedEvent evt)
    {
        SendFolderChangeEvent();
    }

    /// <summary>
    /// Holds the items-carrousel position of the folder whose contents are shown, and -1 until one
    /// is known. It is updated by every CarrouselFolderEvent, including the ones this class raises,
    /// by CarrouselItem selections, and when a folder is opened.
    /// </summary>
    private int _carrouselIndex = -1;

    private void OnFolderEvent(CarrouselFolderEvent evt)
    {
        _carrouselIndex = evt.Index;
    }


    private void ItemSelectedEvent(CarrouselItemSelectedEvent evt)
    {
        // Selections of other item types leave the stored folder position unchanged.
        if (evt.ItemType == CarrouselItemType.CarrouselItem)
            _carrouselIndex = evt.Index;
    }


    private void SendFolderChangeEvent()
    {
        if (!IsFolderOpen) return;

        // A negative result means neither the carrousel nor any toggle reports a selection, so no
        // event is sent.
        var prefabIndex = GetCurrentSelectedOptionIndex(CurrentCarrousel);

        if (prefabIndex < 0)
            return;

        // Item view models compare the first value with their own index and use the second as a
        // position in the open folder's item list.
        Broadcaster.Instance.Broadcast(
            new CarrouselFolderItemChangedEvent(_carrouselIndex, prefabIndex));
    }

    private void OnSelectItem()
    {
        // OnClicked on the view model ignores the click while its button is disabled.
        var vm = CurrentCarrousel.GetSelectedObject().GetComponent<LevelEditorCarrouselItemViewModel>();

        if (vm != null)
            vm.OnClicked();
    }

    /// <summary>
    /// Returns true when anything was handled this frame. It returns false without reading input
    /// until Rewired is ready and a player exists, then lets the base handler run before the
    /// folder-specific checks.
    /// </summary>
    protected override bool UpdateNavigationInput()
    {
        if (!ReInput.isReady || _rewiredPlayer == null)
            return false;

        var value = base.UpdateNavigationInput();

        if (IsFolderOpen)
            return value || FolderOpenedNavigation();

        return value || FolderClosedNavigation();
    }

    private bool FolderClosedNavigation()
    {
        bool value = false;

        if (LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, 118, Classification.MenuNavigation))
        {
            value = true;
            // Stepping back from the first category wraps to the last; with CategoryIndex 0 and
            // OptionLength 5, the new index is 4.
            var newCategory = CategoryIndex - 1 < 0 ? _categoriesCarrousel.OptionLength - 1 : CategoryIndex - 1;

            ChangeCategory(newCategory);
        }

        if (LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, 117, Classification.MenuNavigation))
        {
            value = true;
            // Stepping forward past the last category wraps to the first; with CategoryIndex 4 and
            // OptionLength 5, the new index is 0.
            var newCategory = CategoryIndex + 1 >= _categoriesCarrousel.OptionLength ? 0 : CategoryIndex + 1;

            ChangeCategory(newCategory);
        }

        // The open press is read now but acted on only after the leave check below.
        bool shouldOpenFolder = LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, 215, Classification.MenuNavigation);

        bool wasClicked =
            LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, 119, Classification.StateChange) ||
            LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, 109, Classification.StateChange);
        // Two buttons leave from any controller; a third counts only when a keyboard and mouse
        // controller is in use.
        bool shouldLeave = wasClicked || (LevelEditorStateReticleInputHandler.IsKeyboardMouseController() &&
            LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, 204, Classification.StateChange));

        if (shouldLeave)
        {
            value = true;

            AudioManager.PlayOneShot(AudioManager.EventMasterData.CreativeModeLibraryClose);

            Events.Broadcaster.Instance.RaiseEvent(new LoadPreviousLevelEditorEvent());
            LevelEditorInputPriorityController.Instance.Consume(Classification.StateChange);
        }

        if (shouldOpenFolder && !IsFolderOpen && IsSelectedFolder)
        {

            // The folder's position is captured before the event is raised, so the event carries
            // it.
            _carrouselIndex = GetCurrentSelectedOptionIndex(_itemsCarrousel);
            value = true;
            SendFolderEvent(true);
        }

        return value;
    }

    /// <summary>
    /// Closing reselects the folder tile in the items carrousel, using the stored position.
    /// </summary>
    public bool FolderOpenedNavigation()
    {
        bool value = false;

        bool shouldCloseFolder = 
            LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, 216, Classification.MenuNavigation) || 
            LevelEditorInputPriorityController.Instance.GetButtonDown(_rewiredPlayer, 109, Classification.StateChange);

        if (shouldCloseFolder && IsFolderOpen)
        {
            value = true;

            SendFolderEvent(false);
            // CurrentlyPlayingSFX is cleared only for the reselect and then set to true, whatever
            // its earlier value.
            TweenOnToggleSubMenu.CurrentlyPlayingSFX = false;
            _itemsCarrousel.SelectByIndex(_carrouselIndex);

            TweenOnToggleSubMenu.CurrentlyPlayingSFX = true;

            LevelEditorInputPriorityController.Instance.Consume(Classification.StateChange);
        }

        return value;
    }

    private void SendFolderEvent(bool isOpen)
    {
        // This class's own OnFolderEvent and every item view model receive the event.
        Broadcaster.Instance.RaiseEvent(new CarrouselFolderEvent(isOpen, _carrouselIndex));
    }

    private void ChangeCategory(int newIndex)
    {
        // While a folder is open, category changes are ignored.
        if (_isFolderOpen) return;

        _categoriesCarrousel.SelectByIndex(newIndex);

        GameObject buttonObj = _categoriesCarrousel.GetSelectedObject();
        // The submit is sent to the child that carries LevelEditor_UIButtonClickHandler. The
        // category button then runs its normal submit handling before the category event is
        // raised.
        buttonObj = buttonObj.GetComponentInChildren<LevelEditor_UIButtonClickHandler>().gameObject;

       ExecuteEvents.Execute(buttonObj, new BaseEventData(UnityEngine.EventSystems.EventSystem.current), ExecuteEvents.submitHandler);

        Events.Broadcaster.Instance.RaiseEvent(new CarrouselCategorySelectedEvent(newIndex));
    }

    /// <summary>
    /// Returns the carrousel's own index when it lies in [0, OptionLength). Otherwise it returns
    /// the first option whose UICustomToggle is on, skipping null objects. For example, a reported
    /// -1 with option 2 toggled on gives 2. If no toggle is on, the out-of-range value is returned
    /// unchanged.
    /// </summary>
    private int GetCurrentSelectedOptionIndex(SimpleCarrouselInputHandler carrousel)
    {
        int result = carrousel.GetCurrentSelectedOptionIndex();

        if (result >= 0 && result < carrousel.OptionLength)
            return result;

        for (int x = 0; x < carrousel.OptionLength; x++)
        {
            GameObject obj = carrousel.GetObject(x);

            if(Albenia.Framework.Helpers.IsNull(obj))
                continue;

            UICustomToggle toggle = obj.GetComponent<UICustomToggle>();

            if(Albenia.Framework.Helpers.IsNotNull(toggle) && toggle.isOn)
                return x;
        }

        return result;
    }
}
