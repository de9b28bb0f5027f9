using System.Collections;
using BrisaRa.UI.Core;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

namespace BrisaRa
{
  /// <summary>
  /// Test-only state: skips the splash screen, shuts down networking, loads the playground scene,
  /// then reloads to the main menu.
  /// </summary>
  class AutomationTestState : ClientGameState
  {
    private const string _automationPlaygroundScene = "AutomationPlayground";

    //Scene to load here can be reassigned to other scenes as needed
    private AsyncOperationHandle _initSceneHandle;

    public AutomationTestState(FG.Common.GameStateMachine gsm, ClientGameStateData clientGameStateData) : base(gsm, clientGameStateData) { }

    public override void Initialise()
    {
      RemoveMainMenuBuilder();

      // Skip the splash screen because we're not tracking
      // analytics and this will delay test progress.
      GlobalGameStateClient.Instance.SkipSplashScreen = true;

      //We can put this out here because its not needed for Automation tests atm
      //Nothing waiting on this
      //Need to keep in because its killing stuff as it shuts down = bad
      GlobalGameStateClient.Instance.ShutdownNetworkManager();

      //Load Automation Playground without instantiating a player prefab
      GlobalGameStateClient.Instance.StartCoroutine(LoadAddressableSceneASync(_automationPlaygroundScene));
    }

    public override void ProcessDebugInput()
    {
    }

    public override void ProcessInput()
    {
    }

    public override void Update(float deltaTime)
    {
    }

    public override void FixedUpdate(float fixedDeltaTime)
    {
    }

    public override void Teardown()
    {
      UIManager.Instance.HideActiveScreenInStack(ScreenStackType.Default);
    }

    public override void OnDisconnect()
    {
    }

    /// <summary>
    /// Polls the load once per frame so the scene loads without blocking the frame.
    /// </summary>
    private IEnumerator LoadAddressableSceneASync(string sceneName)
    {
      _initSceneHandle = Addressables.LoadSceneAsync(sceneName);

      // IsDone also becomes true when the load fails, so the reload to the main menu runs either
      // way.
      while (!_initSceneHandle.IsDone)
      {
        yield return null;
      }

      LoadComplete();
    }

    void LoadComplete()
    {
      RestartGame();
    }

    void RestartGame()
    {
      _gsm.ReplaceCurrentState(new StateReloadingToMainMenu(_gsm, _gameStateData, true));
    }

    void RemoveMainMenuBuilder()
    {
      MainMenuManager mainMenuManager = FG.Common.ServiceLocator.Service<MainMenuManager>.Get();

      // Unity's bool check treats a destroyed manager like null, so the builder is left alone
      // then.
      if (mainMenuManager)
      {
        mainMenuManager.RemoveMainMenuBuilder();
      }
    }
  }
}
