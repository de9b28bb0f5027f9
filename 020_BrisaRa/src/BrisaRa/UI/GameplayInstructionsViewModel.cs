/*
 * Shows the round's objective and hint texts and spawns screen-space trackers for objective
 * transforms announced by game events. Initialise registers the event handlers and, if already
 * enabled, reruns OnEnable, which returns early until a game manager with rules exists. Squad
 * rounds get their objective text from a coroutine that waits for squads to exist; other rounds
 * pick a team-specific, time-attack or general text, with the qualified player count put in. The
 * trackers live in a dictionary keyed by the tracked transform, so each transform has at most one
 * tracker.
 */
using System.Collections;
using System.Collections.Generic;
using Events;
using FG.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BrisaRa.UI {
  /// <summary>
  /// ViewModel for Gameplay Scene Banners that can appear/disappear from the center of the screen.
  /// Values can be manually set or updated via specific callbacks like game events.
  /// </summary>
  public class GameplayInstructionsViewModel : GameplayViewModel {
    [SerializeField]
    private Transform _playingUITransform;
    [SerializeField]
    private UISceneFollower _objectiveTrackerPrefab;
    /// <summary>
    /// Keyed by transform so the destroyed event can find and remove the follower that the spawned
    /// event created.
    /// </summary>
    private Dictionary<Transform, UISceneFollower> _activelyTrackedObjectives = new Dictionary<Transform, UISceneFollower>();

    [DefaultToFirstInstance(typeof(LocalisedStrings))]
    [SerializeField]
    private LocalisedStrings _localisedStrings;

    /********************************************************************
    * Propteries
    ********************************************************************/

    /// <summary>
    /// Displays the current objective.
    /// </summary>
    public string ObjectiveText { set => RaisePropertyChanged(nameof(ObjectiveText), value, true); }

    /// <summary>
    /// Displays a hint for how to effectively complete the objective.
    /// </summary>
    public string ObjectiveHint { set => RaisePropertyChanged(nameof(ObjectiveHint), _localisedStrings.GetString(value), true); }

    /// <summary>
    /// Read on each access instead of stored.
    /// </summary>
    IGameStateView GameState { get { return FG.Common.GameStateView.Instance; } }

    /********************************************************************
    * UI Handling
    ********************************************************************/
    public override void Initialise(ClientGameManager clientGameManager) {

      base.Initialise(clientGameManager);
      RegisterToEvents();
      // An enable that came before the game manager was set left the texts unset.
      if(isActiveAndEnabled) {
        OnEnable();
      }
    }

    private void RegisterToEvents() {
      _eventHandles.Add(Events.Broadcaster.Instance.Register<UITrackedObjectiveSpawnedEvent>(HandleTrackedObjectiveSpawned));
      _eventHandles.Add(Events.Broadcaster.Instance.Register<UITrackedObjectiveDestroyedEvent>(HandleTrackedObjectiveDestroyed));
      _eventHandles.Add(Events.Broadcaster.Instance.Register<OnRequiredQualificationProgressUpdated>(HandleOnRequiredQualificationProgressUpdated));
    }

    private void OnEnable() {
      if(_clientGameManager == null || _clientGameManager.GameRules == null) {
        return;
      }
      // Squad text depends on squad counts that may not exist yet, so it is produced by a
      // coroutine; other rounds compute it at once.
      if(HasToShowSquadUI()) {
        StartCoroutine(IEUpdateSquadObjectiveText());
      } else {
        UpdateObjectiveText();
      }
      UpdateObjectiveHint();
    }

    private void HandleTrackedObjectiveSpawned(UITrackedObjectiveSpawnedEvent evt) {
      // A duplicate spawn is ignored, so the first follower stays and no orphan follower is
      // instantiated.
      if(_activelyTrackedObjectives.ContainsKey(evt.TrackedTransform)) {
        Debug.LogWarning($"This objective transform is already being tracked by the Client Overlay: {evt.TrackedTransform}");
        return;
      }
      UISceneFollower follower = Instantiate(_objectiveTrackerPrefab, _playingUITransform);
      follower.SetData(evt);
      _activelyTrackedObjectives[evt.TrackedTransform] = follower;
    }

    private void HandleTrackedObjectiveDestroyed(UITrackedObjectiveDestroyedEvent evt) {
      // An unknown transform only logs a warning, so a repeated destroyed event is harmless.
      if(_activelyTrackedObjectives.TryGetValue(evt.TrackedTransform, out UISceneFollower follower)) {
        Destroy(follower.gameObject);
        _activelyTrackedObjectives.Remove(evt.TrackedTransform);
      } else {
        Debug.LogWarning($"Cannot stop tracking this transform because it isn't currently being tracked: {evt.TrackedTransform}");
      }
    }

    void HandleOnRequiredQualificationProgressUpdated(OnRequiredQualificationProgressUpdated obj) {
      // Squad rounds keep the coroutine's text; only non-squad text is recomputed on progress
      // updates.
      if(!HasToShowSquadUI()) {
        UpdateObjectiveText();
      }
    }

    private IEnumerator IEUpdateSquadObjectiveText() {
      // Polls once per frame; if no squad becomes active the text is never set while the coroutine
      // runs.
      while(ClientSquadManager.Instance.ActiveSquadsCount <= 0) {
        yield return null;
      }
      string objectiveText = _localisedStrings.GetString("squads_to_qualify_tooltip", ClientSquadManager.Instance.GetNumQualifyingSquads().ToString());
      if(SROptions.Current.SquadDebug) {
        objectiveText += $"\nsquadUI localSquad:{SquadManager.Instance.IsSquadPlayingTheCurrentRound(ClientSquadManager.Instance.LocalPlayerSquadId)}";
      }
      ObjectiveText = objectiveText;
    }

    private void UpdateObjectiveText() {
      int currentTeamId = _clientGameManager.GetFocusedTeamId();
      // A team text is used only for a valid team id inside the array, so with two entries team 1
      // uses index 1, while team -1 or team 2 falls through.
      if(!_clientGameManager.GameRules.TeamObjectiveTexts.IsNullOrEmpty() && currentTeamId != -1 && _clientGameManager.GameRules.TeamObjectiveTexts.Length > currentTeamId) {
        ObjectiveText = _localisedStrings.GetString(_clientGameManager.GameRules.TeamObjectiveTexts[currentTeamId]);
      } else if(_clientGameManager.GameRules.IsTimeAttackGameMode && !(_clientGameManager.RequiredQualifiedPlayerCount > 1)) {
        ObjectiveText = ReplaceRequiredQualifiedPlayerCount(_localisedStrings.GetString("timeattack_best_time_wins"));
      } else {
        ObjectiveText = ReplaceRequiredQualifiedPlayerCount(_localisedStrings.GetString(_clientGameManager.GameRules.ObjectiveText));
      }
    }

    private string ReplaceRequiredQualifiedPlayerCount(string inputString) {
      string replacementString = _clientGameManager.RequiredQualifiedPlayerCount.ToString();
      // Replaces every literal "{0}"; with a count of 20, "Qualify {0}" becomes "Qualify 20".
      return inputString.Replace("{0}", replacementString);
    }

    private void UpdateObjectiveHint() {
      int currentTeamId = _clientGameManager.GetFocusedTeamId();
      if(!_clientGameManager.GameRules.TeamObjectiveHintTexts.IsNullOrEmpty() && currentTeamId != -1 && _clientGameManager.GameRules.TeamObjectiveHintTexts.Length > currentTeamId) {
        // Passes a string key; the ObjectiveHint setter localises it.
        ObjectiveHint = _clientGameManager.GameRules.TeamObjectiveHintTexts[currentTeamId];
      } else {
        ObjectiveHint = _clientGameManager.GameRules.ObjectiveHintText;
      }
    }
  
    private bool HasToShowSquadUI() {
      // Returns false when the game is not alive or no rules are set, so those cases use the plain
      // objective text.
      if(!GameState.IsGameAlive || _clientGameManager == null || _clientGameManager.GameRules == null) {
        return false;
      }
      return _clientGameManager.GameRules.HasToShowPositionAndSquadScoreUI(MIVAREX.Utility.Singleton<GlobalGameStateClient>.Instance.IsSquadShow);
    }
  }
}
