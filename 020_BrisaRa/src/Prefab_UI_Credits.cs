/*
 * A credits screen that scrolls its content upward and closes itself when the content has passed
 * the top. On each enable it hides the content far off screen and builds one department entry per
 * CMS name, once per instance. A frame later, when the layout has sizes, it places the content
 * just below the view, and Update moves it until the target is reached. While focused, Back and
 * TouchBack call Close.
 */
using FG.Common;
using FG.Common.CMS;
using BrisaRa;
using Rewired;
using UnityEngine;
using Rennelor.Tools.ParsingUtils;
using static CatapultAnalytics;
using Events;
using System.Collections;
using System.Collections.Generic;

public class Prefab_UI_Credits : OptionsViewModel
{
    [SerializeField]
    private RectTransform _scrollArea = null;

    [SerializeField]
    private RectTransform _content = null;

    [SerializeField]
    private float _scrollSpeed = 0f;

    public RectTransform Content
    {
        get => _content;
    }

    [Header("Departments")]
    [SerializeField]
    private CreditsScreenDepartmentViewModel _departmentViewModel = null;

    [SerializeField]
    private Transform _departmentsContent = null;

    /// <summary>
    /// Far enough down to keep the content out of view while departments are created and the layout
    /// is not yet sized.
    /// </summary>
    private static readonly float ContentOffscreenPosition = -30000f;

    private bool _departmentsInitialized = false;

    //Rewired
    private Player _rewiredPlayer;

    //Scroll
    private bool _scrollInitialized = false;    
    private float _targetContentPositionY = 0f;

    private MainMenuManager _mainMenuManager = null;        

    public void Start()
    {
        // Player 0 and the main menu manager are looked up here, and are not read in any of this
        // class's methods.
        _rewiredPlayer = ReInput.players.GetPlayer(0);
        _mainMenuManager = ServiceLocator.Service<MainMenuManager>.Get();
    }

    public void OnEnable()
    {
        StartCoroutine(Initialize());
        NavigationEvent.TrackEvent("settings/credits", CatapultAnalyticsService.EventPriority.Immediate);
    }

    public override void OnGainFocus()
    {
        base.OnGainFocus();

        Broadcaster.Instance.RaiseEvent(new NavPromptChanged(new Dictionary<NavPrompt, System.Action>()
        {
            { NavPrompt.Back, Close },
            { NavPrompt.TouchBack, Close }
        }));
    }

    public override void OnLoseFocus()
    {
        base.OnLoseFocus();
        // An empty prompt map is raised, so the Back bindings set on gaining focus are cleared.
        Broadcaster.Instance.RaiseEvent(new NavPromptChanged());
    }

    private IEnumerator Initialize()
    {
        _scrollInitialized = false;
        Vector3 contentPosition = _content.localPosition;
        contentPosition.y = ContentOffscreenPosition;
        _content.localPosition = contentPosition;

        InitializeDepartments();

        // The one-frame wait lets the layout size the new department entries before
        // InitializeScroll reads the content height.
        yield return null;

        InitializeScroll();
    }

    /// <summary>
    /// Puts the content fully below the view and sets the target to fully above it. For example,
    /// with content height 2000 and view height 1000, it starts at y -1500 and must reach 1500.
    /// </summary>
    private void InitializeScroll()
    {        
        float contentHalfHeight = _content.rect.size.y * 0.5f;
        float scrollAreaHalfHeight = _scrollArea.rect.size.y * 0.5f;

        _targetContentPositionY = contentHalfHeight + scrollAreaHalfHeight;

        //Sets content container position
        Vector3 contentPosition = _content.localPosition;
        contentPosition.y = -contentHalfHeight - scrollAreaHalfHeight;
        _content.localPosition = contentPosition;

        _scrollInitialized = true;
    }

    protected override void Update()
    {
        base.Update();

        // Scrolling waits until InitializeScroll has run, so the content does not move while it is
        // parked off screen.
        if (_scrollInitialized)
        {
            UpdateScroll();
        }
    }
  
    public void UpdateScroll()
    {
        Vector3 contentPosition = _content.localPosition;
        contentPosition.y += _scrollSpeed * Time.deltaTime;
        _content.localPosition = contentPosition;
        // Moves the content up by _scrollSpeed units per second. Close is called once its y
        // reaches the target.
        if (contentPosition.y >= _targetContentPositionY)
            Close();
    }

    private void InitializeDepartments()
    {
        // The flag is set only when the CMS entry exists, so a missing entry is looked up again on
        // the next enable.
        if (!_departmentsInitialized)
        {            
            GetDepartmentsDataFromCMS();
        }
    }

    private void GetDepartmentsDataFromCMS()
    {
        if (CMSLoader.Instance.CMSData.CreditsDepartments.TryGetValue("department_names", out CMSCreditsDepartmentsSchema creditsDepartments))
        {
            foreach (CreditsDepartments_DepartmentName_Item departmentName in creditsDepartments.DepartmentNames)
            {
                CreditsScreenDepartmentViewModel newDepartmentVM = GameObject.Instantiate(_departmentViewModel, _departmentsContent);
                newDepartmentVM.InitWithCMSData(departmentName.DepartmentName.Id);
            }
            _departmentsInitialized = true;
        }
    }
}
