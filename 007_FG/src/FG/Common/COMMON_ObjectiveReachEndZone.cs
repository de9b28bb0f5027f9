using UnityEngine;
using MIVAREX.Utility;
using Rennelor.Tools.Utils;

namespace FG.Common
{
	/// <summary>
	/// A common "getting to the end of the level" objective threshold. Pops up a countdown
	/// (or whatever that means in the UI,) when a character gets into the collider -
	/// and then fires the game-server-only event delegate after the timer completes.
	/// </summary>
	public class COMMON_ObjectiveReachEndZone : COMMON_ObjectiveBase
	{
		[SerializeField]
		bool _unspawnSuccessfulPlayers = false;

    [SerializeField]
    bool _worksForBots = true;

    public override bool UnspawnSuccessfulPlayers { get { return _unspawnSuccessfulPlayers; } }

    protected void Start()
    {
      // Make sure we have an "is trigger" collider. Also allows us to set up different shapes in the level data if need be
      var collider = base.GetComponent<Collider>();
      if(collider != null && !collider.isTrigger)
      {
        GDbg.DebugLog("EndZone trigger was a collider, fixing.");
        collider.isTrigger = true;
      }
    }

    void OnTriggerEnter(Collider other)
		{
      // Catch bad trigger pass-through objects
      if (other == null)
      {
        return;
      }

			// Any Character - is there a Character/ Capsule/ Collider - should a trigger be on a Character capsule?
			var networkCharacter = other.gameObject.GetComponentInParent<MIVAREXNetObject>();

      // Character not found for this collider
			if (networkCharacter == null || !GameState.CanCompleteObjectives(networkCharacter))
      {
        return;
      }

      if (!_worksForBots && networkCharacter.spawnObjectType() == EnumSpawnObjectType.NPC)
      {
        return;
      }

      // Called on every peer, but the base class only records and raises the event on the server.
      characterHasSatisfiedObjective(networkCharacter.NetID);

			// Queue up any animations/ effects
			FallGuysCharacterController controller;
			if (GameState.IsPlayerOrRagdollCollider(other, out controller))
			{
        FallGuysCharacterControllerInput.RequestVibration(controller, 1.0f);
        if (controller.IsLocalPlayer)
        {
          controller.GetComponent<Character.FallGuyVFXController>().OnLocalPlayerQualified(controller.CachedTransform.position);
          // The confetti event is broadcast after a 0.5 second delay.
          ActionsUtils.PerformAction(this, 0.5f, () => Events.Broadcaster.Instance.Broadcast(default(CameraDirector.ConfettiTimeEvent)));
          controller.SpeedBoostManager.ClearSpeedBoost();
        }
      }
		}

    public void SetUnspawnSuccessfulPlayers(bool active)
    {
      _unspawnSuccessfulPlayers = active;
    }
  }
}
