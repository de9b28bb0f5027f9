/*
 * Shows the level editor splash screen and waits for player 0 to press the button whose action id
 * is held in MenuStartActionId. Awake starts the intro animation, and Update polls the Rewired
 * player each frame. On a press, ProceedToTransition plays an accept sound and the exit animation.
 * When that animation ends, the callback asks the parent main menu handler to close the splash.
 */
using FMODUnity;
using Rennelor.Tools.Utils;
using MIVAREX.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEditor_SplashScreenController : MonoBehaviour
{
    private static readonly HashedAnimatorString SplashScreenInAnimator = new HashedAnimatorString("SplashScreenIn");
    private static readonly HashedAnimatorString SplashScreenOutAnimator = new HashedAnimatorString("SplashScreenOut");

    /// <summary>
    /// Rewired action id polled for the press that dismisses the splash.
    /// </summary>
    private const int MenuStartActionId = 15;

    private Rewired.Player _rewiredPlayer;

    [SerializeField]
    private Animator _anim;

    [SerializeField]
    private LevelEditorMainMenuHandler _mainMenuHandler;

    private void Awake()
    {
        TitleScreenInTransition();
    }

    private void Start()
    {
        _rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);

        // Falls back to a handler found on a parent object when none was assigned in the
        // inspector.
        if (!_mainMenuHandler)
            _mainMenuHandler = GetComponentInParent<LevelEditorMainMenuHandler>();
    }

    private void Update()
    {
        if (SplashScreenButtonDown())
        {
            HandlePlayButtonDown();
        }
    }

    private void HandlePlayButtonDown()
    {
        ProceedToTransition();
    }


    public void ProceedToTransition()
    {
        AudioManager.PlayOneShot(AudioManager.EventMasterData.SplashScreenAccept);
        // The splash is closed only from the completion callback, so the menu does not appear
        // before the exit animation finishes.
        _anim.PlayAnimationWithCallback(SplashScreenOutAnimator, HandleSplashScreenOutAnimationFinished, this);
    }

    public void TitleScreenInTransition()
    {
        _anim.Play(SplashScreenInAnimator);
    }

    private bool SplashScreenButtonDown()
    {
        bool input = false;

        input = _rewiredPlayer.GetButtonDown(MenuStartActionId);

        return input;
    }

    private void HandleSplashScreenOutAnimationFinished()
    {
        if (_mainMenuHandler)
            _mainMenuHandler.CloseBetaSplash();
    }
}
