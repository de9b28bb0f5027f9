/*
 * Runs a quick-play test harness scene with a start menu, level loading, spawned characters, a
 * free-fly camera and automated performance passes. The menu buttons change the selected level,
 * player count, costume and option toggles. StartLevel loads the chosen addressable scene, and
 * OnSceneLoaded then spawns the players and switches the quick-play flags. Every frame, Update
 * drives the free camera, respawns fallen characters, optionally cycles costumes and, during auto
 * testing, steps the fly camera through each level's saved transforms. At each step it stores a
 * performance sample, writes a CSV per level and then chains to the next level. The CameraDirector
 * broadcast handler must be registered before a level loads so that SpawnPlayers can use the
 * director the new scene creates.
 */
using Events;
using FG.Common;
using FG.Common.LODs;
using FG.Content.Cosmetics;
using BrisaRa;
using MIVAREX.Utility;
using Rewired;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

using LoadSceneMode = UnityEngine.SceneManagement.LoadSceneMode;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using TMPro;

// # QuickTestPlay
//
// When the QuicktTestPlay scene is loaded, the PlatformQuickPlay script will:
//  - load FallGuy model and apply costumes; respawn the FallGuys when they fall
//  - load level scenes and spawn the players
//  - control the free cam that is enabled for spectator camera
// When auto testing, the camera transforms stored in CameraTransforms are used to
// step the camera through each level while performance data is recorded.
public class PlatformQuickPlay : MonoBehaviour
{
    /// <summary>
    /// Keeps a spawned character together with its spawn point so it can be put back there later.
    /// FallGuy and CharacterController are references, so calling Respawn on a copy read from the
    /// list still moves the real object.
    /// </summary>
    [System.Serializable]
    public struct PlayerData
    {
        public FallGuysCharacterController CharacterController;
        public GameObject FallGuy;
		public Vector3 InitialPosition;

        /// <summary>
        /// Teleports the character back to its recorded start position and resets its ragdoll
        /// controller.
        /// </summary>
        public void Respawn()
        {
            FallGuy.transform.position = InitialPosition;
            CharacterController.RagdollController.Reset();
        }
    }

    /// <summary>
    /// Wraps the two stats labels. The FPS label is refreshed every frame, and the level label
    /// shows auto-test progress against the totals set for the current run.
    /// </summary>
    public class StatsUI
    {
        /// <summary>
        /// These totals are written only by SetTotalLevelsAndCams and serve only as the
        /// denominators in the level label.
        /// </summary>
        public int _totalLevels { get; private set; }
        public int _totalCams { get; private set; }

        /// <summary>
        /// Called when an automated level run begins, because the constructor starts with this
        /// label hidden.
        /// </summary>
        public void SetLevelTextActive(bool active)
        {
            _LevelTextObj.gameObject.SetActive(active);
        }

        public void UpdateFPSText(int fps)
        {
            if (_FPSTextObj != null)
            {
                _FPSTextObj.text = "FPS: " + fps.ToString();
            }
        }

        /// <summary>
        /// Each label is skipped if it is missing. Example: levels 2, cams 3 with totals 10 and 4
        /// produce "Level 2/10" on one line and "Cam 3/4" on the next.
        /// </summary>
        public void UpdateUI(int fps, int levels, int cams)
        {
            if(_FPSTextObj != null)
            {
                _FPSTextObj.text = "FPS: " + fps.ToString();
            }
            if(_LevelTextObj != null)
            {
                _LevelTextObj.text = "Level " + levels.ToString() +
                    "/" + _totalLevels.ToString() +
                    "\nCam " + cams.ToString() + "/" + _totalCams.ToString();
            }
        }

        public void SetTotalLevelsAndCams(int levels, int cams)
        {
            _totalLevels = levels;
            _totalCams = cams;
        }

        /// <summary>
        /// Hides the level label so that manual play shows only the FPS counter. Unlike the update
        /// methods, it dereferences levelText without a null check.
        /// </summary>
        public StatsUI(TextMeshProUGUI fpsText, TextMeshProUGUI levelText)
        {
            _FPSTextObj = fpsText;
            _LevelTextObj = levelText;

            _LevelTextObj.gameObject.SetActive(false);
        }

        private GameObject _UIObj = null;
        private TextMeshProUGUI _FPSTextObj = null;
        private TextMeshProUGUI _LevelTextObj = null;
    }

    /// <summary>
    /// Upper bound for OnIncrementNumPlayers, which wraps past this value back to 1.
    /// </summary>
    [SerializeField] int _maxPlayers = 60;
    [SerializeField] private Transform _fallGuyPrefab = null;
    [SerializeField] private GameObject _menuFallGuy = null;
    [SerializeField] private GameObject _menuPlinth = null;
    [SerializeField] private GameObject _InitialSelectedUIButton = null;
    [SerializeField] private float _freeCamSpeed = 10.0f;
    [SerializeField] private float _freeCamSense = 1.0f;
    /// <summary>
    /// Holds seconds once set. OnPressedGo and OnPressedAutoLoadLevels parse the costume input
    /// field as minutes and multiply by 60.
    /// </summary>
    [SerializeField] private float _autoLoadCostumeTime = 0.0f;
    /// <summary>
    /// Seconds each auto-test camera position is held. OnPressedAutoLoadLevels replaces it with the
    /// level input times 60, but only when that input is positive.
    /// </summary>
    [SerializeField] private float _autoTestCamTime = 5.0f;
    [SerializeField] private bool _optimiseCharacterHierarchy = false;
    /// <summary>
    /// Also set by the -usestaticcam command-line flag in Awake. When true, every auto-tested level
    /// uses one camera placed _heightOfCamera above the origin and looking straight down.
    /// </summary>
    [SerializeField] private bool _staticTopViewCamera = false;
    [SerializeField] private float _heightOfCamera = 400.0f;

    /// <summary>
    /// Scene addresses loaded by StartLevel. Both the menu selection (_sceneIndex) and the
    /// auto-test cursor (_autoLoadLevelIndex) index into this array.
    /// </summary>
    public string[] _levels;

    private int _currentCamIndex = 0;                           // Used for auto testing cam position positions on each level
    /// <summary>
    /// Time spent on the current auto-test camera position. It only advances after the grace period
    /// has elapsed.
    /// </summary>
    private float _deltaAutoCamTime = 0.0f;
    /// <summary>
    /// Index of the level currently being auto-tested. It also indexes _currPerfData.data, which
    /// gains one entry for each level StartLevel reaches.
    /// </summary>
    private int _autoLoadLevelIndex = 0;
    private float _deltaAutoLoadCostumeTime = 0.0f;
    /// <summary>
    /// Accumulated yaw and pitch of the free camera, in degrees. Pitch is clamped to the range -90
    /// to 90 each frame.
    /// </summary>
    private float _camRotationX = 0;
    private float _camRotationY = 0;
    private int _numPlayers = 1;
    private int _sceneIndex = 0;
    private int _costumeIndex = 0;
    private bool _randCostumes = false;
    private bool _freeCam = true;
    private bool _isInGame = false;
    private bool _isAutoTesting = false;
    /// <summary>
    /// Static so it survives when this object is destroyed and the start scene is reloaded. Start
    /// checks it so that the fresh controller in that scene does not begin the command-line auto
    /// test again.
    /// </summary>
    static bool _hasFinishedTesting = false;
    private bool _automateFallGuys = false;
    private bool _isAutoCostumeTesting = false;
    /// <summary>
    /// Mirrors whether the quick-play or pause panel is shown. The free camera ignores input while
    /// it is true.
    /// </summary>
    private bool _isQPUIActive = false;
    private const string _menuPath = "Contoso Games/Quick Test Play";
    private const string _sceneIndexKey = "QuickPlay_SceneIndex";
    private const string _costumeKey = "QuickPlay_Costume";
    private const string _numPlayersKey = "QuickPlay_NumPlayers";
    private const string _randCostumesKey = "QuickPlay_RandCostumes";
    private const string _freeCamKey = "QuickPlay_FreeCam";
    /// <summary>
    /// OnSceneLoaded compares the loaded scene's path with this to choose between menu mode and
    /// in-game mode. StartLevel reloads it when an auto-test run ends.
    /// </summary>
    private const string _initStartScene = "Assets/_Scenes/QuickTestPlay.unity";
    /// <summary>
    /// Name suffixes removed from costume option names so that tops and bottoms can be paired by
    /// their shared base name.
    /// </summary>
    private const string _bottomTag = "_Bottom";
    private const string _topTag = "_Top";

    /// <summary>
    /// Filled by the OnAwake&lt;CameraDirector&gt; broadcast handler. SpawnPlayers uses the most
    /// recent director it received.
    /// </summary>
    private CameraDirector _lastSeenCameraDirector = null;      // Used for auto testing
    private SwitchInputFallback _SwitchInput = null;
    /// <summary>
    /// Rebuilt by SpawnPlayers on each level load. Update reads it only while _isInGame is true,
    /// which OnSceneLoaded sets just before spawning.
    /// </summary>
    private List<PlayerData> _players;
    /// <summary>
    /// Seconds a character may go without touching the ground before it is respawned. StartLevel
    /// sets it for each level.
    /// </summary>
    private float _fallTimeTrigger;
    private float _deltaGraceTime = 0.0f;
    float _graceTime = 5.0f;    // Grace time for allowing camera to pan to reduce spinning frames
    private float _deathFloorHeight;
    private GameObject Water;

    [SerializeField]
    private CameraTransforms _cams = null;
    /// <summary>
    /// Camera positions for the level being auto-tested. A null value or an empty list makes
    /// StartLevel skip that level.
    /// </summary>
    private CameraTransforms.LevelTransformsData _currentLevelCams;

    [SerializeField]
    private PerformanceData _perfDataObj = null;
    /// <summary>
    /// Created fresh for each auto-test run in OnPressedAutoLoadLevels. StartLevel appends one
    /// per-level entry as each level begins.
    /// </summary>
    private PerformanceData.SessionData _currPerfData = null;

    // UI for QuickPlayment
    [SerializeField]
    private TMP_Text _levelNameText;
    [SerializeField]
    private TMP_Text _numPlayersText;
    [SerializeField]
    private TMP_Text _costumeText;

    [SerializeField]
    private TMP_Text _pauseLevelNameText;
    [SerializeField]
    private TMP_Text _pauseNumPlayersText;
    [SerializeField]
    private TMP_Text _pauseCostumeText;

    [SerializeField]
    private TMPro.TextMeshProUGUI _fpsTextGO;

    [SerializeField]
    private TMPro.TextMeshProUGUI _levelTextGO;

    [SerializeField]
    private GameObject _statsUIGO;
    private StatsUI _statsUI = null;

    [SerializeField]
    private GameObject _QuickPlayUI;
    [SerializeField]
    private Text _automateFallGuysText;
    [SerializeField]
    private Text _randCostumesText;
    [SerializeField]
    private Text _freeCamText;
    [SerializeField]
    private Vector3 _flyCamStartOffset;
    [SerializeField]
    private Camera _flyCam;
    [SerializeField]
    private float _characterRotateSpeed;

    [SerializeField]
    private GameObject levelTimeInput;
    [SerializeField]
    private GameObject costumeTimeInput;

    /// <summary>
    /// Wraps from the first level to the last. Example: with 5 levels, index 0 becomes 4.
    /// </summary>
    public void OnPrevLevel()
    {
        _sceneIndex--;
        if(_sceneIndex < 0)
            _sceneIndex = _levels.Length - 1;
        UpdateUI();
    }

    /// <summary>
    /// Wraps from the last level back to 0.
    /// </summary>
    public void OnNextLevel()
    {
        _sceneIndex++;
        if(_sceneIndex >= _levels.Length)
            _sceneIndex = 0;
        UpdateUI();
    }

    public void ToggleSpectatorCam()
    {
        _freeCam = !_freeCam;
        UpdateUI();
    }

    public void ToggleAutomateFallGuys()
    {
        _automateFallGuys = !_automateFallGuys;
        UpdateUI();
    }

    public void ToggleRandomCostumes()
    {
        _randCostumes = !_randCostumes;
        UpdateUI();
    }

    /// <summary>
    /// Wraps at both ends. Example: with _maxPlayers 60, adding 1 to 60 gives 1, and subtracting 1
    /// from 1 gives 60.
    /// </summary>
    public void OnIncrementNumPlayers(int increment)
    {
        _numPlayers += increment;
        if(_numPlayers < 1)
            _numPlayers = _maxPlayers;
        else if(_numPlayers > _maxPlayers)
            _numPlayers = 1;
        UpdateUI();
    }

    /// <summary>
    /// The range comes from the lower-costume group count and wraps at both ends. In the menu the
    /// preview character is re-dressed at once; in game the new index takes effect on the next
    /// spawn or costume cycle.
    /// </summary>
    public void OnIncrementCostume(int increment)
    {
        int count = CMSDatabaseSO.GetAssetsWithGroupNullSafe<CostumeOption>("costumes_lower").Count;
        _costumeIndex += increment;
        if (_costumeIndex < 0)
            _costumeIndex = count - 1;
        else if(_costumeIndex >= count)
            _costumeIndex = 0;
        if(!_isInGame)
        {
            ApplyCostumes(_menuFallGuy, _costumeIndex);
        }
        UpdateUI();
    }

    /// <summary>
    /// Starts the selected level by hand. The costume field is read as minutes, and any positive
    /// value turns on timed costume cycling.
    /// </summary>
    public void OnPressedGo()
    {
        string tempText = costumeTimeInput.GetComponent<TMPro.TMP_InputField>().text;
        tempText.Trim();
        // If parsing fails the time stays at 0, so cycling stays off. Example: "1.5" becomes 90
        // seconds.
        float.TryParse(tempText, out _autoLoadCostumeTime);
        _autoLoadCostumeTime *= 60.0f;
        if(_autoLoadCostumeTime > 0.0f)
        {
            Debug.Log("Completed. " + _autoLoadCostumeTime);
            _isAutoCostumeTesting = true;
        }

        // Registered before the load begins so that the director awakened by the new scene is
        // captured for SpawnPlayers.
        Broadcaster.Instance.Register<OnAwake<CameraDirector>>(OnAwakeCameraDirector);
        StartCoroutine(StartLevel(_sceneIndex));
        _isQPUIActive = false;
        _QuickPlayUI.SetActive(_isQPUIActive);
    }

    /// <summary>
    /// Reloads the selected level from the pause panel, reusing the handler that was already
    /// registered.
    /// </summary>
    public void OnPressedPauseGo()
    {
        StartCoroutine(StartLevel(_sceneIndex));
        _isQPUIActive = false;
        _QuickPlayUI.SetActive(_isQPUIActive);
    }

    /// <summary>
    /// Begins an automated pass over every level, starting at index 0. It reads the timing inputs,
    /// shows the progress label, forces the fly camera and opens a new performance session.
    /// </summary>
    public void OnPressedAutoLoadLevels()
    {
        // Automation settings
        string tempText = levelTimeInput.GetComponent<TMPro.TMP_InputField>().text;
        tempText.Trim();
        float timeToSpendPerCamera;
        float.TryParse(tempText, out timeToSpendPerCamera);
        // An unparsable or non-positive entry leaves the serialized default in place.
        if(timeToSpendPerCamera > 0.0f)
        {
            _autoTestCamTime = timeToSpendPerCamera * 60.0f;
        }

        tempText = costumeTimeInput.GetComponent<TMPro.TMP_InputField>().text;
        tempText.Trim();
        float.TryParse(tempText, out _autoLoadCostumeTime);
        _autoLoadCostumeTime *= 60.0f;
        if (_autoLoadCostumeTime > 0.0f)
        {
            _isAutoCostumeTesting = true;
        }

        // Show automating level UI
        _statsUI.SetLevelTextActive(true);

        // Other settings
        _isQPUIActive = false;
        _QuickPlayUI.SetActive(_isQPUIActive);

        _hasFinishedTesting = false;
        _isAutoTesting = true;
        _freeCam = false;

        _autoLoadLevelIndex = 0;
        Broadcaster.Instance.Register<OnAwake<CameraDirector>>(OnAwakeCameraDirector); // Used for auto testing

        // The session records the player count and the random-costume setting that apply to the
        // whole run.
        _currPerfData = new PerformanceData.SessionData(_numPlayers, _randCostumes);

        // Registers the first level in the camera test data if it is not there yet.
        if (!_cams.IsSceneInTestData(_levels[_autoLoadLevelIndex]))
        {
            _cams.AddOpenSceneToTestData(_levels[_autoLoadLevelIndex]);
        }
        StartCoroutine(StartLevel(_autoLoadLevelIndex));
    }

    /// <summary>
    /// Marks this object and the stats UI to persist, because every level load replaces the active
    /// scene. It also reads the command-line flags, and those overwrite the serialized
    /// _isAutoTesting and _staticTopViewCamera values.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(_statsUIGO.gameObject);
        _statsUI = new StatsUI(_fpsTextGO, _levelTextGO);
        _SwitchInput = GetComponent<SwitchInputFallback>();

        _isAutoTesting = System.Array.Exists(System.Environment.GetCommandLineArgs(), arg => arg == "-autotesting");
        _staticTopViewCamera = System.Array.Exists(System.Environment.GetCommandLineArgs(), arg => arg == "-usestaticcam");
    }

    /// <summary>
    /// Warns when more than one PlatformManager exists. It then makes sure cosmetics are loaded
    /// before the first ApplyCostumes call dresses the menu character.
    /// </summary>
    private void Start()
    {
        PlatformManager[] platformManagers = GameObject.FindObjectsOfType<PlatformManager>();
        if (platformManagers.Length > 1)
        {
            UnityEngine.Debug.LogError("There are multiple Platform managers in the scene, or you have loaded the Init scene previously. "
                + "Either set QuickTestPlay as the first scene, or delete the additional managers in the scene");
        }

        if (!CosmeticsConfig.AreCosmeticsInitialised)
        {
            CosmeticsConfig.LoadAllCosmeticsItemsBlocking();
        }

        ApplyCostumes(_menuFallGuy, _costumeIndex);
        UpdateUI();

        // Setup UI select button
        EventSystem.current.SetSelectedGameObject(_InitialSelectedUIButton);

        // Cursor
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        // Automatically Testing?
        if(_isAutoTesting && !_hasFinishedTesting)
        {
            Application.targetFrameRate = -1;
            QualitySettings.vSyncCount = 0;
            _numPlayers = 60;
            _randCostumes = true;
            OnPressedAutoLoadLevels();
        }
    }

    /// <summary>
    /// Builds an axis event for the currently selected UI object and sends it through the move
    /// handler, which moves UI selection in the given direction.
    /// </summary>
    private void UINavigationMove(UnityEngine.EventSystems.MoveDirection direction)
    {
        Debug.Log("UINavigationMove " + direction.ToString());
        var eventData = new AxisEventData(EventSystem.current);
        eventData.moveDir = direction;
        eventData.selectedObject = EventSystem.current.currentSelectedGameObject;
        ExecuteEvents.Execute(eventData.selectedObject, eventData, ExecuteEvents.moveHandler);
    }

    /// <summary>
    /// Sends a submit event to the currently selected UI object, as if it were pressed.
    /// </summary>
    private void UINavigationSelect()
    {
        Debug.Log("UINavigationSelect ");
        var eventData = new AxisEventData(EventSystem.current);
        eventData.selectedObject = EventSystem.current.currentSelectedGameObject;
        ExecuteEvents.Execute(eventData.selectedObject, eventData, ExecuteEvents.submitHandler);
    }

    private void ForwardSwitchMenuInput()
    {
    }

    /// <summary>
    /// Every frame this forces vsync off and an uncapped frame rate, and refreshes the FPS label.
    /// It then runs either the in-game branch or the menu branch, and finally advances the auto
    /// test.
    /// </summary>
    private void Update()
    {
        // Vsync off
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = -1;

        if(_statsUI != null)
            _statsUI.UpdateFPSText(Mathf.FloorToInt(1.0f / Time.unscaledDeltaTime));

        ForwardSwitchMenuInput();

        if(_isInGame)
        {
            bool isKeyPressedPause = false;

            if(Input.GetKeyDown(KeyCode.Escape))
                isKeyPressedPause = true;

            // Save camera position
            if(Input.GetKeyDown(KeyCode.L))
            {
                // Saves the current camera under the menu-selected level name.
                OnSaveCamData();
            }

            // Pauses when key is pressed
            if(isKeyPressedPause)
            {
                TogglePauseMeunAndCursor();
            }

            // Free Cam
            if(_freeCam && !_isQPUIActive)
            {
                float speed = _freeCamSpeed * Time.deltaTime;
                float sense = _freeCamSense * Time.deltaTime;
                Transform t = _flyCam.transform;

                Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
                Vector2 deltaLook = player.GetAxis2D(RewiredConsts.Action.Default_Look_Horizontal, RewiredConsts.Action.Default_Look_Vertical);
                _camRotationX += deltaLook.x * sense;
                _camRotationY += deltaLook.y * sense;
                _camRotationX += Input.GetAxis("Mouse X") * sense;
                _camRotationY += Input.GetAxis("Mouse Y") * sense;
                _camRotationY = Mathf.Clamp(_camRotationY, -90, 90);

                // Yaw is applied about world up first, then pitch is multiplied on afterwards, so
                // pitch turns about the yawed camera's own side axis.
                t.localRotation = Quaternion.AngleAxis(_camRotationX, Vector3.up);
                t.localRotation *= Quaternion.AngleAxis(_camRotationY, Vector3.left);

                // When opposite keys are both held, the later check wins: Down overrides Up and
                // Right overrides Left.
                float deltaPosZ = 0.0f;
                float deltaPosX = 0.0f;

                // Up/Down
                if(Input.GetKey(KeyCode.UpArrow))
                    deltaPosZ = speed;
                if(Input.GetKey(KeyCode.DownArrow))
                    deltaPosZ = -speed;
                // Left/Right
                if(Input.GetKey(KeyCode.LeftArrow))
                    deltaPosX = -speed;
                if(Input.GetKey(KeyCode.RightArrow))
                    deltaPosX = speed;

                t.position += t.forward * deltaPosZ;
                t.position += t.right * deltaPosX;
            }

            // Respawn
            for(int i = 0; i < _players.Count; ++i)
            {
                // Airborne for too long or below floor height
                if(_players[i].CharacterController.TimeSinceGrounded > _fallTimeTrigger
                || _players[i].FallGuy.transform.position.y < _deathFloorHeight)
                    _players[i].Respawn();
            }

            // Auto costume testing
            if(_isAutoCostumeTesting)
            {
                _deltaAutoLoadCostumeTime += Time.deltaTime;
                if(_deltaAutoLoadCostumeTime > _autoLoadCostumeTime)
                {
                    int count = CMSDatabaseSO.GetAssetsWithGroupNullSafe<CostumeOption>("costumes_lower").Count;
                    Debug.Log(count);
                    _deltaAutoLoadCostumeTime = 0.0f;
                    if(_costumeIndex < count-1)
                    {
                        ++_costumeIndex;
                        for(int i=0; i < _players.Count; ++i)
                        {
                            ApplyCostumes(_players[i].FallGuy, _costumeIndex);
                        }
                    }
                    else
                    {
                        _costumeIndex = 0;
                    }
                }
            }
        }
        // menu
        else
        {
            // In the menu, the left and right arrows spin the preview plinth in opposite
            // directions.
            if(Input.GetKey(KeyCode.LeftArrow))
            {
                _menuPlinth.transform.Rotate(new Vector3(0.0f, _characterRotateSpeed * Time.deltaTime, 0.0f));
            }
            if(Input.GetKey(KeyCode.RightArrow))
            {
                _menuPlinth.transform.Rotate(new Vector3(0.0f, -_characterRotateSpeed * Time.deltaTime, 0.0f));
            }
        }

        // Auto-test stepping works in phases. First the grace period runs, and performance stats
        // are reset once when it ends. Then each camera position is held for _autoTestCamTime.
        // Each step stores the stats gathered since the last reset and then moves the camera. So
        // the sample added at step k covers the view that was held before camera k.
        if (_isAutoTesting)
        {
            // Grace Time - wait for camera to pan before starting to wait for grace time
            if(_deltaGraceTime > _graceTime)
            {
                _deltaAutoCamTime += Time.deltaTime;
            }
            else
            {
                _deltaGraceTime += Time.deltaTime;
                if(_deltaGraceTime > _graceTime)
                {
                    _perfDataObj.ResetPerformanceVars();
                }
            }

            if(_currentLevelCams != null)
            {
                if(_currentCamIndex < _currentLevelCams._transforms.Count)
                {
                    // Time to step to next camera
                    if(_deltaAutoCamTime > _autoTestCamTime)
                    {
                        Debug.Log("Moving camera to " + _currentLevelCams._transforms[_currentCamIndex].GetPos());
                        _flyCam.transform.position = _currentLevelCams._transforms[_currentCamIndex].GetPos();
                        _flyCam.transform.rotation = _currentLevelCams._transforms[_currentCamIndex].GetRot();
                        // StartLevel adds a data entry for every level it reaches, including
                        // skipped ones, so this index lines up with _autoLoadLevelIndex.
                        if(_currPerfData.data[_autoLoadLevelIndex] != null)
                        {
                            _currPerfData.data[_autoLoadLevelIndex].data.Add(new PerformanceData.DataInstance(_perfDataObj._stats));
                        }
                        _perfDataObj.ResetPerformanceVars();

                        _statsUI.UpdateUI(Mathf.FloorToInt(_perfDataObj._stats._currentFPS),
                                _autoLoadLevelIndex + 1,
                                _currentCamIndex + 1);

                        _deltaAutoCamTime = 0.0f;
                        ++_currentCamIndex;
                    }
                    else
                    {
                        // Between steps the stats accumulate on every frame.
                        _perfDataObj.UpdatePerformanceVars();
                    }
                }
                // Go to next level
                else
                {
                    // Once all positions are used, the last position is held for one more period.
                    // The CSV is then written and the next level is started.
                    if(_autoLoadLevelIndex < _levels.Length)
                    {
                        if(_deltaAutoCamTime > _autoTestCamTime)
                        {
                            if(_currentLevelCams._transforms.Count > 0)
                            {
                                // The static-camera and saved-camera runs write to separate
                                // directories. Each file has a Lowest, Average, Highest header and
                                // one row per stored sample.
                                string dir = _staticTopViewCamera ? "LevelOverview" : "CameraLocations";
                                CSVManager.WriteCSVListToDisk<PerformanceData.DataInstance>(
                                    dir,
                                    _levels[_autoLoadLevelIndex],
                                    new string[]{"Lowest", "Average", "Highest"},
                                    _currPerfData.data[_autoLoadLevelIndex].data,
                                    entry => entry._lowestFPS.ToString() + ","
                                            + entry._avgFPS.ToString() + ","
                                            + entry._highestFPS.ToString()
                                    );
                            }

                            // Records the level just tested in the camera data, not the next
                            // level.
                            string newLevelPath = _levels[_autoLoadLevelIndex];
                            Debug.Log("Frame: Loading level " + _autoLoadLevelIndex.ToString() + ". " + newLevelPath);
                            // StartLevel resets the timers and the camera index before its first
                            // yield, so this branch does not fire again on later frames while the
                            // next scene loads. An index past the end finishes the run.
                            StartCoroutine(StartLevel(_autoLoadLevelIndex+1));
                            if(!_cams.IsSceneInTestData(newLevelPath))
                            {
                                _cams.AddOpenSceneToTestData(newLevelPath);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes either the menu labels or the pause labels, depending on _isInGame, showing level and
    /// costume numbers 1-based. Example: _sceneIndex 0 shows "1. " followed by the scene name.
    /// Toggles display "X" when on.
    /// </summary>
    private void UpdateUI()
    {
        int levelIndex = _sceneIndex+1;
        if(!_isInGame)
        {
            _levelNameText.text = levelIndex.ToString() + ". " + _levels[_sceneIndex];
            levelIndex = (_costumeIndex+1);
            _costumeText.text = levelIndex.ToString();
            _numPlayersText.text = _numPlayers.ToString();
        }
        else
        {
            _pauseLevelNameText.text = levelIndex.ToString() + ". " + _levels[_sceneIndex];
            levelIndex = (_costumeIndex+1);
            _pauseCostumeText.text = levelIndex.ToString();
            _pauseNumPlayersText.text = _numPlayers.ToString();
        }

        _freeCamText.text = _freeCam ? "X" : "";
        _randCostumesText.text = _randCostumes ? "X" : "";
        _automateFallGuysText.text = _automateFallGuys ? "X" : "";
    }

    /// <summary>
    /// Opens or closes the panel. The cursor is shown and confined while the panel is open, and
    /// hidden and locked otherwise.
    /// </summary>
    private void TogglePauseMeunAndCursor()
    {
        _isQPUIActive = !_isQPUIActive;
        _QuickPlayUI.SetActive(_isQPUIActive);
        Cursor.visible = _isQPUIActive;
        Cursor.lockState = (_isQPUIActive) ? CursorLockMode.Confined : CursorLockMode.Locked;
    }

    /// <summary>
    /// Prefers the main camera, which may belong to the level's director, and falls back to the fly
    /// camera. The position is stored under the menu-selected level.
    /// </summary>
    public void OnSaveCamData()
    {
        Camera cam = (Camera.main != null) ? Camera.main : _flyCam;
        _cams.SaveCurrentCamData(cam.transform.position, cam.transform.rotation, _levels[_sceneIndex]);
    }

    /// <summary>
    /// Broadcast handler that remembers the most recently awakened camera director.
    /// </summary>
    private void OnAwakeCameraDirector(OnAwake<CameraDirector> obj)
    {
        _lastSeenCameraDirector = obj.obj;
    }

    /// <summary>
    /// Loading the start scene returns to menu mode and clears both quick-play flags. Any other
    /// scene sets the flags, spawns players, looks up the "Water" object and applies platform
    /// settings.
    /// </summary>
    private void OnSceneLoaded(SceneInstance sceneInstance)
    {
        if(sceneInstance.Scene.path == _initStartScene)
        {
            _isInGame = false;
            BrisaRa.GlobalGameStateClient.IsInQuickPlay = false;
            LodManager.IsInQuickPlay = false;
        }
        else
        {
            _isInGame = true;
            BrisaRa.GlobalGameStateClient.IsInQuickPlay = true;
            LodManager.IsInQuickPlay = true;
            SpawnPlayers(_numPlayers);
            Water = GameObject.Find("Water");
            PlatformManager.Instance?.ApplyPlatformSettingsOnScene();
        }
    }

    /// <summary>
    /// Loads the level at index and prepares the per-level state for it. Addressable scenes load
    /// without automatic activation, are then activated, and OnSceneLoaded runs only after
    /// activation completes.
    /// </summary>
    private IEnumerator StartLevel(int index)
    {
        // Load ended
        if(index < 0 || index >= _levels.Length)
        {
            // An out-of-range index during auto testing ends the run. Outside auto testing it is
            // simply ignored.
            if(_isAutoTesting)
            {
                _isAutoTesting = false;
                _hasFinishedTesting = true;

                CSVManager.WriteFinishedFileToDisk();
                // @HACK: Clean stuff up after running for awhile
                // The start scene brings its own controller and stats UI, so the persisting ones
                // are removed.
                _isInGame = false;
                Destroy(_statsUIGO);
                Destroy(gameObject);
                SceneManager.LoadScene(_initStartScene);
            }

            yield break;
        }

        _deltaAutoCamTime = 0.0f;
        _deltaGraceTime = 0.0f;
        // The level at index 9 gets a 5-second airborne limit, and every other level gets 2
        // seconds.
        _fallTimeTrigger = index == 9 ? 5.0f : 2.0f;
        _currentCamIndex = 0;
        string sceneName = _levels[index];

        if(_isAutoTesting)
        {
            _autoLoadLevelIndex = index;
            // Added before the skip check so that skipped levels still keep the data list aligned
            // by index.
            _currPerfData.data.Add(new PerformanceData.DataPerLevel(sceneName));

            // Find the saved cameras for this level
            _currentLevelCams = null;
            foreach(CameraTransforms.LevelTransformsData levelCams in _cams._levelCamData)
            {
                if(levelCams.GetLevelName() == sceneName && levelCams._transforms.Count > 0)
                {
                    _currentLevelCams = levelCams;
                    break;
                }
            }

            // Single camera looking down on the level
            if(_staticTopViewCamera)
            {
                _currentLevelCams = new CameraTransforms.LevelTransformsData(sceneName);
                Vector3 camPos = new Vector3(0.0f, _heightOfCamera, 0.0f);
                Quaternion camRot = Quaternion.Euler(new Vector3(90.0f, 90.0f, 0.0f));
                _currentLevelCams._transforms.Add(new CameraTransforms.CameraData(camPos, camRot));
            }

            // Skip levels without cameras
            if(_currentLevelCams == null || _currentLevelCams._transforms.Count == 0)
            {
                // Skipping chains straight into the next level. The chain ends at the range check
                // once the index passes the last level.
                StartCoroutine(StartLevel(_autoLoadLevelIndex + 1));
                yield break;
            }

            Debug.Log("[PlatformQuickPlay][StartLevel] Loading scene " + sceneName);
            // Single mode replaces the current scene. This object and the stats UI persist only
            // because Awake marked them.
            AsyncOperationHandle<SceneInstance> loadHandle = Addressables.LoadSceneAsync(sceneName, LoadSceneMode.Single, false, 100);
            yield return loadHandle;
            yield return loadHandle.Result.ActivateAsync();
            OnSceneLoaded(loadHandle.Result);
            Debug.Log("[PlatformQuickPlay][StartLevel] Loaded scene at path " + loadHandle.Result.Scene.path);

            // The static top view always has exactly one camera, so the total shown is 1.
            _statsUI.SetTotalLevelsAndCams(_levels.Length, _staticTopViewCamera ? 1 : _currentLevelCams._transforms.Count);
            _statsUI.UpdateUI(0, _autoLoadLevelIndex + 1, 1);
        }
        else
        {
            Debug.Log("[PlatformQuickPlay][StartLevel] Loading scene " + sceneName);
            // This scene is loaded through SceneManager instead of Addressables. OnSceneLoaded
            // then receives a default SceneInstance.
            if("OptimisedTest" == sceneName)
            {
                // Not an addressable scene
                AsyncOperation loadOperation = SceneManager.LoadSceneAsync(sceneName);
                yield return loadOperation;
                loadOperation.allowSceneActivation = true;
                yield return null;
                SceneInstance dummyScene = default(SceneInstance);
                OnSceneLoaded(dummyScene);
                yield break;
            }

            AsyncOperationHandle<SceneInstance> loadHandle = Addressables.LoadSceneAsync(sceneName, LoadSceneMode.Single, false, 100);
            yield return loadHandle;
            yield return loadHandle.Result.ActivateAsync();
            OnSceneLoaded(loadHandle.Result);
            Debug.Log("[PlatformQuickPlay][StartLevel] Loaded scene at path " + loadHandle.Result.Scene.path);

            // Adds the level to the camera test data so that pressing L can save positions for it.
            if (!_cams.IsSceneInTestData(sceneName))
            {
                _cams.AddOpenSceneToTestData(sceneName);
            }
        }
    }

    /// <summary>
    /// Spawns up to numPlayers characters on the scene's MultiplayerStartingPosition objects,
    /// dresses them, and makes the first one locally controlled. It then sets up either the fly
    /// camera or the director's close shot.
    /// </summary>
    private void SpawnPlayers(int numPlayers)
    {
        MultiplayerStartingPosition[] startingPositions = GameObject.FindObjectsOfType<MultiplayerStartingPosition>();
        GDbg.assert(startingPositions != null && startingPositions.Length > 0, "[PlatformQuickPlay] Failed to find any MultiplayerStartingPositions");

        // The count is clamped between 1 and the number of start positions. Example: 60 requested
        // with 24 positions spawns 24.
        numPlayers = Mathf.Max(1, numPlayers);
        numPlayers = Mathf.Min(startingPositions.Length, numPlayers);

        Debug.Log("[PlatformQuickPlay][SpawnPlayers] Spawning " + numPlayers.ToString() + " Guys");
        _players = new List<PlayerData>();
        GameObject[] fallGuys = new GameObject[numPlayers];

        for(int i = 0; i < numPlayers; ++i)
        {
            Transform go = GameObject.Instantiate(_fallGuyPrefab);
            fallGuys[i] = go.gameObject;
            go.transform.position = startingPositions[i].transform.position;
            FallGuysCharacterController controller = go.GetComponent<FallGuysCharacterController>();
            // Characters start as not locally controlled. Only automated ones, and the first spawn
            // below, take input.
            controller.IsControlledLocally = false;
            FallGuysCharacterControllerInput input = controller.GetComponent<FallGuysCharacterControllerInput>();

            if(_automateFallGuys)
            {
                // MUST be before input.AcceptInput is set or else it generates exception
                fallGuys[i].AddComponent<LocalAutomatedClient>();
                controller.IsControlledLocally = true;

                // Can be true or false, it's here to showcase that Local Automated Client can handle it
                input.enabled = true;
                input.AcceptInput = true;
            }
            else
            {
                // Set Input
                input.enabled = false;
                input.AcceptInput = false;
            }

            if(_randCostumes)
                ApplyRandomCostume(go.gameObject);
            else
                ApplyCostumes(go.gameObject, _costumeIndex);

            PlayerData newPlayer;
            newPlayer.FallGuy = fallGuys[i];
            newPlayer.InitialPosition = startingPositions[i].transform.position;
            newPlayer.CharacterController = fallGuys[i].GetComponent<FallGuysCharacterController>();
            _players.Add(newPlayer);
        }

        // The first spawned character is always made the locally controlled player, whether or not
        // automation is on.
        GameObject player = fallGuys[0];
        if(player != null)
        {
            // Set Locally controlled
            FallGuysCharacterController controller = player.GetComponent<FallGuysCharacterController>();
            controller.IsControlledLocally = true;
            FallGuysCharacterControllerInput input = controller.GetComponent<FallGuysCharacterControllerInput>();
            input.enabled = true;
            input.AcceptInput = true;

        }

        RewiredManager.Instance.SetActiveMap(0, 0, false, false);

        // Camera setup runs only when a director was captured. Intro cameras are turned off in
        // every case.
        if(_lastSeenCameraDirector != null)
        {
            _lastSeenCameraDirector.DisableIntroCameras();
            if(!_isAutoTesting)
            {
                // Free cam turns off the director and places the fly camera at an offset from the
                // first character.
                if(_freeCam)
                {
                    _lastSeenCameraDirector.SwitchOffAllCameras();
                    _lastSeenCameraDirector.gameObject.SetActive(false);
                    _flyCam.gameObject.SetActive(true);
                    _flyCam.transform.position = fallGuys[0].transform.position + _flyCamStartOffset;
                    Camera.SetupCurrent(_flyCam);
                }
                else
                {
                    // Otherwise the director follows the first character with a close shot.
                    _flyCam.gameObject.SetActive(false);
                    _lastSeenCameraDirector.DebugUpdateCamera = true;
                    int index = UnityEngine.Random.Range(0, numPlayers);
                    _lastSeenCameraDirector.AddCloseCameraTarget(player, true);
                    _lastSeenCameraDirector.UseCloseShot();
                }
            }
            else
            {
                // Auto testing always renders through the fly camera, which Update then positions.
                _flyCam.gameObject.SetActive(true);
                Camera.SetupCurrent(_flyCam);
            }
        }
    }

    /// <summary>
    /// The integer overload of Random.Range excludes its maximum, so this picks an index from 0 to
    /// count-2.
    /// </summary>
    public void ApplyRandomCostume(GameObject fallguy)
    {
        int count = CMSDatabaseSO.GetAssetsWithGroupNullSafe<CostumeOption>("costumes_lower").Count;
        int index = UnityEngine.Random.Range(0, count-1);
        ApplyCostumes(fallguy, index);
    }

    /// <summary>
    /// Dresses a character with the top at costumeIndex and picks a matching bottom by base name.
    /// It tries the same index first, then the one below, then scans every bottom, and finally
    /// falls back to the group default. Example: top "A_Top" reduces to "A" and pairs with a bottom
    /// named "A_Bottom".
    /// </summary>
    public void ApplyCostumes(GameObject fallguy, int costumeIndex)
    {
        // Taken from GS_OutMatchPresentation, trimmed out team code.
        Animator animator = fallguy.GetComponentInChildren<Animator>();
		// Uses Unity's AnimatorUtility to restore the full transform hierarchy while the costume
		// is swapped, then optimizes it again afterwards.
		if(_optimiseCharacterHierarchy)
		{
			if(animator)
				AnimatorUtility.DeoptimizeTransformHierarchy(animator.gameObject);
		}

        // Tops as index locked; bottom index is 1 down; colour and pattern unused.
        List<CostumeOption> tops = CMSDatabaseSO.GetAssetsWithGroupNullSafe<CostumeOption>("costumes_upper");
        List<CostumeOption> bottoms = CMSDatabaseSO.GetAssetsWithGroupNullSafe<CostumeOption>("costumes_lower");

        CustomisationSelections customisations = new CustomisationSelections();
        customisations.CostumeTopOption = tops[costumeIndex];
        if(tops[costumeIndex].name.Contains(_topTag))
        {
            string topName = tops[costumeIndex].name.Remove(tops[costumeIndex].name.IndexOf(_topTag), _topTag.Length);
            if(topName == bottoms[costumeIndex].name.Remove(bottoms[costumeIndex].name.IndexOf(_bottomTag), _bottomTag.Length))
            {
                customisations.CostumeBottomOption = bottoms[costumeIndex];
            }
            else if(costumeIndex > 0 && topName == bottoms[costumeIndex-1].name.Remove(bottoms[costumeIndex-1].name.IndexOf(_bottomTag), _bottomTag.Length))
            {
                customisations.CostumeBottomOption = bottoms[costumeIndex-1];
            }
            else
            {
                bool foundMatch = false;
                foreach(CostumeOption o in bottoms)
                {
                    if(o.name.Contains(_bottomTag))
                    {
                        if(topName == o.name.Remove(o.name.IndexOf(_bottomTag), _bottomTag.Length))
                        {
                            customisations.CostumeBottomOption = o;
                            foundMatch = true;
                            break;
                        }
                    }
                }

                // Fall back to the default bottom
                if(!foundMatch)
                    customisations.CostumeBottomOption = CMSDatabaseSO.GetDefaultItemForGroup<CostumeOption>("costumes_lower");
            }
        }
        else
        {
            customisations.CostumeBottomOption = CMSDatabaseSO.GetDefaultItemForGroup<CostumeOption>("costumes_lower");
        }
        // Every character gets the default colour scheme.
        customisations.ColourOption = CMSDatabaseSO.GetDefaultItemForGroup<ColourOption>("costumes_colour_schemes");

        ApplyCostumeToFallGuy(fallguy, customisations);

		if(_optimiseCharacterHierarchy)
		{
			if(animator)
				AnimatorUtility.OptimizeTransformHierarchy(animator.gameObject, null);
		}
    }

    /// <summary>
    /// Passes each selection to the customisation handler in a fixed order: colour, pattern, top,
    /// bottom, full costume, faceplate. The pattern, full costume and faceplate values are left as
    /// ApplyCostumes did not set them.
    /// </summary>
    public void ApplyCostumeToFallGuy(GameObject fallGuyObject, CustomisationSelections customisations)
    {
        // Taken from GS_OutMatchPresentation, trimmed out team code.
        bool hasBeenClothed = false;
        FallguyCustomisationHandler customisationHandler = fallGuyObject.GetComponentInChildren<FallguyCustomisationHandler>();
        customisationHandler.UpdateColourOption(customisations.ColourOption);
        customisationHandler.UpdatePatternTexture(customisations.PatternOption);
        customisationHandler.UpdateCostumeOption(customisations.CostumeTopOption, hasBeenClothed);
        customisationHandler.UpdateCostumeOption(customisations.CostumeBottomOption, hasBeenClothed);
        customisationHandler.UpdateCostumeOption(customisations.CostumeFullOption, hasBeenClothed);
        customisationHandler.UpdateFaceplateColours(customisations.FaceplateOption);
    }

}
