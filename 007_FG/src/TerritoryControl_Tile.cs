/*
 * Networked floor tile in a territory-control mode. It tracks, on the server, how many carrying
 * players from each team are on it, and awards the tile to the team with the most. The server
 * subscribes to the carry events of each character that touches the tile. Entering, leaving,
 * starting to carry and stopping to carry each adjust a per-team count through
 * RecalculateTileOwnership. Ownership changes move team points through GameStateServerActioner and
 * then call UpdateTileVisuals on every peer. That method snaps or lerps the shader's active flag
 * and control value in a material property block. Non-server peers also play a paint sound.
 */
using FG.Common;
using FG.Common.Network;
using MIVAREX.Utility;
using System.Collections.Generic;
using UnityEngine;

public class TerritoryControl_Tile : RMIBehaviour
{
  private const int TileValue = 1;

  /// <summary>
  /// Team ID to the number of that team's carrying players currently on the tile. Entries stay at
  /// zero instead of being removed.
  /// </summary>
  private Dictionary<int, int> _teamPlayerCounts = new Dictionary<int, int>();
  private List<int> _topContestingTeams = new List<int>();
  [SerializeField]
  private float _ownerVFXTransitionDuration = .25f;
  /// <summary>
  /// With the default 0.25 s duration the speed is 4, so the lerp finishes in about a quarter
  /// second.
  /// </summary>
  private float OwnerVFXTransitionSpeed => 1.0f / _ownerVFXTransitionDuration;

  /// <summary>
  /// -1 means no team owns the tile, either because no award has happened yet or because the tile
  /// is contested.
  /// </summary>
  private int _tileOwnerTeamID = -1;
  private MeshRenderer _meshRenderer;
  private MaterialPropertyBlock _materialPropertyBlock;
  private const string MPB_IsActive = "_IsActive";
  private const string MPB_Control = "_Control";
  private const float BlueTeamVFXValue = -0.735f;
  private const float YellowTeamVFXValue = 0.735f;
  private const int ContestedVFXValue = 0;
  private Coroutine _ownerLerpCoroutine;

  protected override void Awake()
  {
    base.Awake();

    if(_meshRenderer == null)
    {
      _meshRenderer = GetComponentInChildren<MeshRenderer>();
    }

    _materialPropertyBlock = new MaterialPropertyBlock();
    // Starts the tile inactive. The first award then always differs in active state, so its
    // visuals are applied immediately rather than lerped.
    _materialPropertyBlock.SetInt(MPB_IsActive, 0);
    _meshRenderer.SetPropertyBlock(_materialPropertyBlock);

  }

  private int _indexUpdateTileVisuals;

  protected override void RegisterRemoteMethods()
  {
    // Registers UpdateTileVisuals under its name with a bool, float signature. The returned index
    // is what InvokeMethodEverywhere uses to call it.
    _indexUpdateTileVisuals = base.RegisterRemoteMethod("UpdateTileVisuals", typeof(System.Action<bool, float>));
  }

  private void OnCollisionEnter(Collision collision)
  {
    // Only the server tracks ownership. It subscribes to the character's carry events so that
    // picking up or dropping while on the tile also updates the counts.
    if(GameState.IsGameServer && collision.gameObject.TryGetComponent(out FallGuysCharacterController fgcc))
    {
      fgcc.OnStartCarrying += OnFallGuyStartCarrying;
      fgcc.OnStopCarrying += OnFallGuyStopCarrying;

      // A character already carrying when it lands counts at once, because no start-carry event
      // will arrive for it.
      if(fgcc.IsCarrying)
      {
        RecalculateTileOwnership(fgcc, true);
      }
    }
  }

  private void OnCollisionExit(Collision collision)
  {
    if(GameState.IsGameServer && collision.gameObject.TryGetComponent(out FallGuysCharacterController fgcc))
    {
      fgcc.OnStartCarrying -= OnFallGuyStartCarrying;
      fgcc.OnStopCarrying -= OnFallGuyStopCarrying;

      if(fgcc.IsCarrying)
      {
        // A carrying character that leaves removes its contribution. Its events were unsubscribed
        // just above, so later drops elsewhere do not touch this tile.
        RecalculateTileOwnership(fgcc, false);
      }
    }
  }

  private void OnFallGuyStartCarrying(CarryObject carryObject)
  {
    RecalculateTileOwnership(carryObject.CarriedByCharacter, true);
  }

  private void OnFallGuyStopCarrying(CarryObject carryObject, FallGuysCharacterController.StopCarryingReason reason)
  {
    // The drop is attributed to the object's RecentDropper, and that character's team count is
    // decremented.
    RecalculateTileOwnership(carryObject.RecentDropper, false);
  }

  private void RecalculateTileOwnership(FallGuysCharacterController fgcc, bool isPainting)
  {
    // TryGetValue leaves the count at 0 for a team not yet seen, so the first entry or exit
    // creates the key with 1 or -1.
    _teamPlayerCounts.TryGetValue(fgcc.TeamID, out int teamPlayerCount);
    _teamPlayerCounts[fgcc.TeamID] = isPainting ? teamPlayerCount + 1 : teamPlayerCount - 1;

    if(_teamPlayerCounts.Count > 0)
    {
      CalculateTeamsWithMostPlayersPainting();

      //No one is painting so don't bother recalculating
      if(_topContestingTeams.Count == 0)
      {
        return;
      }
      //If the only team painting is not already the owning team award it the control
      else if (_topContestingTeams.Count == 1 && _tileOwnerTeamID != _topContestingTeams[0])
      {
        AwardTileToTeam(_topContestingTeams[0]);
      }
      //The game tiles are being contested by multiple teams reset to contested again
      else if(_topContestingTeams.Count > 1)
      {
        AwardTileToTeam(-1, true);
      }
    }
  }

  /// <summary>
  /// Collects the team IDs with the highest non-zero count. For example, counts {0:2, 1:2} give [0,
  /// 1], meaning contested, and {0:2, 1:1} give [0]. Zero-count teams are skipped.
  /// </summary>
  private void CalculateTeamsWithMostPlayersPainting()
  {
    int MaxPlayerCount = -1;
    _topContestingTeams.Clear();
    foreach (int teamID in _teamPlayerCounts.Keys)
    {
      if (_teamPlayerCounts[teamID] == 0)
      {
        continue;
      }
      else if (_teamPlayerCounts[teamID] == MaxPlayerCount)
      {
        _topContestingTeams.Add(teamID);
      }
      else if (_teamPlayerCounts[teamID] > MaxPlayerCount)
      {
        MaxPlayerCount = _teamPlayerCounts[teamID];
        _topContestingTeams.Clear();
        _topContestingTeams.Add(teamID);
      }
    }
  }

  /// <summary>
  /// Takes a point from the previous owner, if there is one, and gives it to the new owner.
  /// Contested calls pass -1, so no team gains and the tile shows the neutral value 0 while still
  /// active.
  /// </summary>
  private void AwardTileToTeam(int teamIndex, bool contested = false)
  {
    //If tile was owned by a team before tile has to be dinged for them
    if(_tileOwnerTeamID >= 0)
    {
      GameStateServerActioner.AwardTeamPoints(_tileOwnerTeamID, -TileValue);
    }

    //Award the control value to the winning team
    _tileOwnerTeamID = teamIndex;
    if(_tileOwnerTeamID >= 0)
    {
      GameStateServerActioner.AwardTeamPoints(_tileOwnerTeamID, TileValue);
    }

    bool isActive = _tileOwnerTeamID != -1 || contested;
    float teamControlVFXValue;

    if (contested)
    {
      teamControlVFXValue = ContestedVFXValue;
    }
    else
    {
      switch (teamIndex)
      {
        case 0:
          teamControlVFXValue = YellowTeamVFXValue;
          break;
        case 1:
          teamControlVFXValue = BlueTeamVFXValue;
          break;
        default:
          // Any team other than 0 or 1 returns here after points have already moved, so no visual
          // update is sent.
          Debug.LogError("TerritoryControl_Tile: Trying to set the team control value but the team in control is not the blue or the yellow team.");
          return;
      }
    }

    RaiseTileOwnerChangeNetworkAction(isActive, teamControlVFXValue);
  }

  /// <summary>
  /// Tells the clients it's time to update the Tile visuals based on who is in control
  /// </summary>
  private void RaiseTileOwnerChangeNetworkAction(bool isActive, float teamControl)
  {
    GDbg.assert(GameState.IsGameServer);
    if (!GameState.IsGameServer)
      return;

    // Runs UpdateTileVisuals on all peers, so clients and the server update their property blocks.
    InvokeMethodEverywhere(_indexUpdateTileVisuals, isActive, teamControl);
  }

  public void UpdateTileVisuals(bool isActive, float teamControl)
  {
    //Server isn't supposed to play sounds
    if (!GameState.IsGameServer)
    {
      AudioManager.PlayOneShot(AudioManager.EventMasterData.TerritoryControlPaint, transform.position);
    }

    // The current state is read back from the property block. A new lerp therefore starts from
    // whatever intermediate value an interrupted lerp reached.
    bool currentStateIsActive = _materialPropertyBlock.GetInt(MPB_IsActive) == 1;
    float currentControlValue = _materialPropertyBlock.GetFloat(MPB_Control);

    // A change in the active flag snaps both values at once. A change in control alone lerps after
    // stopping any lerp still running. With no change, the block is simply reapplied.
    if (currentStateIsActive != isActive)
    {
      ImmediatelySetOwner(isActive, teamControl);
    }
    else
    {
      if (currentControlValue != teamControl)
      {
        if (_ownerLerpCoroutine != null)
        {
          StopCoroutine(_ownerLerpCoroutine);
        }

        _ownerLerpCoroutine = StartCoroutine(LerpToNewOwner(currentControlValue, teamControl, OwnerVFXTransitionSpeed));
      }
      else
      {
        _meshRenderer.SetPropertyBlock(_materialPropertyBlock);
      }
    }
  }

  void ImmediatelySetOwner(bool isActive, float teamControl)
  {
    _materialPropertyBlock.SetInt(MPB_IsActive, isActive ? 1 : 0);
    _materialPropertyBlock.SetFloat(MPB_Control, teamControl);
    _meshRenderer.SetPropertyBlock(_materialPropertyBlock);
  }

  /// <summary>
  /// t advances by deltaTime times speed, so a speed of 4 reaches 1 in about 0.25 s. The final
  /// assignment leaves the exact target value set after the loop.
  /// </summary>
  System.Collections.IEnumerator LerpToNewOwner(float startValue, float targetValue, float speed)
  {
    float t = 0.0f;
    while (t < 1.0f)
    {
      t += Time.deltaTime * speed;
      float controlValue = Mathf.Lerp(startValue, targetValue, t);
      _materialPropertyBlock.SetFloat(MPB_Control, controlValue);
      _meshRenderer.SetPropertyBlock(_materialPropertyBlock);
      yield return null;
    }
    _materialPropertyBlock.SetFloat(MPB_Control, targetValue);
    _meshRenderer.SetPropertyBlock(_materialPropertyBlock);
  }
}
