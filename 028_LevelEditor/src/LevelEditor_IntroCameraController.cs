/*
 * Runs the level editor's intro fly-through. StartIntro tweens a transform to a target over 12
 * seconds, flags the intro as active and shows an overlay with the level name and goal. When the
 * tween completes, OnTweenComplete re-enables the editor camera's Cinemachine brain and starts the
 * test-mode countdown. It also deactivates this object, returns the virtual camera to the position
 * recorded in Start, and hides the overlay. IsTransitioning stays true from StartIntro until that
 * completion.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;

public class LevelEditor_IntroCameraController : MonoBehaviour
{

    [SerializeField]
    private CinemachineVirtualCamera _camera;

    [SerializeField]
    private Transform transformToTween;

    [SerializeField]
    public Transform positionToTweenTo;

    [SerializeField]
    public Vector3 StartPositionOffset;

    [SerializeField]
    public Vector3 FinishPositionOffset;

    private Vector3 _cameraStartPos;

    private static FMOD.Studio.EventInstance? _eventInstancePreparationPhaseMusic = null;

    public bool IsTransitioning { get; private set; }

    public bool IsPaused { get; private set; }

    void Start()
    {
        _cameraStartPos = _camera.transform.position;
    }

    private void OnEnable()
    {

    }


    public void StartIntro()
    {
        transformToTween
              .DOMove(positionToTweenTo.position, 12f)
              .OnComplete(OnTweenComplete);

        
        FG.Common.LevelEditorManager.Instance.DisableAnimatingObjects();
        IsTransitioning = true;

        MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInIntroCam = true;

        LevelEditorIntroCamOverlayData data = new LevelEditorIntroCamOverlayData();
        data.LevelName = FG.Common.LevelEditorManager.Instance.LevelName;
        GameModeData levelGamemode = GameModeManager.CurrentGameModeData;
        // The goal uses the localisation key when one is set and falls back to the plain objective
        // text; with no current game mode, the goal is left unset.
        if(Albenia.Framework.Helpers.IsNotNull(levelGamemode))
        {
            if (!levelGamemode.GameModeObjectiveLocKey.IsNullOrEmpty())
                data.LevelGoal = levelGamemode.GameModeObjectiveLocKey;
            else
                data.LevelGoal = levelGamemode.GameModeObjective;
        }

        var UiManager = MIVAREX.Utility.Singleton<BrisaRa.UI.Core.UIManager>.Instance;
        UiManager.ShowScreen<LevelEditorIntroCamOverlayViewModel>
        (
            new BrisaRa.UI.Core.ScreenMetaData
            {
                Data = data,
                ScreenStack = BrisaRa.UI.Core.ScreenStackType.Default
        }) ;
    }

    public void SetLookAt(GameObject LookAtTarget)
    {
        _camera.LookAt = LookAtTarget.transform;
    }

    private void OnTweenComplete()
    {
        FG.Common.LevelEditorManager.Instance.Camera.GetCinemachineBrain().enabled = true;
        FG.Common.LevelEditorManager.Instance.TriggerTestModeCountdown();
        this.gameObject.SetActive(false);
        // Restores the camera position recorded in Start, undoing any movement during the intro.
        _camera.transform.position = _cameraStartPos;
        IsTransitioning = false;

        MIVAREX.Utility.Singleton<FG.Common.Fraggle.FraggleCommonManager>.Instance.IsInIntroCam = false;

        var UiManager = MIVAREX.Utility.Singleton<BrisaRa.UI.Core.UIManager>.Instance;

        // The overlay is hidden only if it is still present on the default stack.
        if (UiManager.GetScreen<LevelEditorIntroCamOverlayViewModel>(BrisaRa.UI.Core.ScreenStackType.Default))
        {
            UiManager.HideScreen<LevelEditorIntroCamOverlayViewModel>(BrisaRa.UI.Core.ScreenStackType.Default);
        }
    }
}
