using Rennelor.Tools.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
	/// <summary>
	/// The idea is that this defines an object which a player can "grab" - for a set amount of time -
	/// to achieve the objective.
	/// </summary>
	public class COMMON_GrabToQualify : COMMON_ObjectiveBase, INetworkedSerialisableComponent
	{
		public NASType ComponentType { get { return NASType.GrabToQualify; } }

		[SerializeField]
		bool _unspawnSuccessfulPlayers = true;
		[SerializeField]
		private bool _unspawnSelf = true;

		[Range(0.0f, 20.0f)]
		[SerializeField]
		float _grabTimeSecs = 0;

    // We can grab multiple objects whilst we are completing our grab!
    private struct GrabbedPair
    {
      public float _grabTimeStarted;
      public MIVAREXNetObject _playerNetObject;

      public static bool operator ==(GrabbedPair c1, GrabbedPair c2)
			{
				return c1.Equals(c2);
			}

			public static bool operator !=(GrabbedPair c1, GrabbedPair c2)
			{
				return !c1.Equals(c2);
			}

			public override bool Equals(object o)
			{
				if (o == null)
				{
					return false;
				}

				GrabbedPair c1c2 = (GrabbedPair)o;

				if ((object)c1c2 == null)
				{
					return false;
				}

				return Equals(c1c2);
			}

			public bool Equals(GrabbedPair gp)
			{
				return this._grabTimeStarted == gp._grabTimeStarted && this._playerNetObject == gp._playerNetObject;

			}

			public override int GetHashCode()
			{
				return this._grabTimeStarted.GetHashCode() ^ this._playerNetObject.GetHashCode();
			}

      public void Reset()
      {
        _grabTimeStarted = float.PositiveInfinity;
        _playerNetObject = null;
      }
		}

    List<GrabbedPair> _playerNetObjects = new List<GrabbedPair>();

    public override bool UnspawnSuccessfulPlayers { get { return _unspawnSuccessfulPlayers; } }

    protected void Start()
    {
      if (!GameState.IsGameServer) // light component - we should be server side only
      {
        enabled = false;
      }
    }

    public void OnGrabbed(MIVAREXNetObject grabberNetObject)
    {
			Debug.Log(string.Format("[COMMON_GrabToQualify][Crown] OnGrabbed called from {0}", grabberNetObject));
      var type = grabberNetObject.spawnObjectType();
      // spawnObjectType is called on the line before this null check, so the check does not
      // protect that call.
      if (grabberNetObject != null && (type == EnumSpawnObjectType.Player || type == EnumSpawnObjectType.NPC))
			{
        Debug.Log(string.Format("[COMMON_GrabToQualify][Crown] OnGrabbed by {0}", grabberNetObject.NetID));

        // Find returns default when nothing matches, meaning a holder already in the list is not
        // added a second time.
        var pair = _playerNetObjects.Find(x => x._playerNetObject == grabberNetObject);
        if (pair == default(GrabbedPair))
        {
          Debug.Log(string.Format("[COMMON_GrabToQualify][Crown] OnGrabbed not already grabbing"));
          HandleGrabbed(grabberNetObject);
        }
			}
			else
			{
        Debug.LogWarning(string.Format("[COMMON_GrabToQualify][Crown] OnGrabbed called by non-player {0}!", grabberNetObject));
      }
		}

    void HandleGrabbed(MIVAREXNetObject grabberNetObject)
		{
      Debug.Log(string.Format("[COMMON_GrabToQualify][Crown] HandleGrabbed _grabTimeSecs {0}", _grabTimeSecs));
			// A grab time of exactly 0 completes at once without entering the timed list.
			if (_grabTimeSecs.Equals(0))
			{
				ObjectiveSatisfied(grabberNetObject);
			}
			else
			{
        _playerNetObjects.Add(new GrabbedPair { _grabTimeStarted = Time.realtimeSinceStartup, _playerNetObject = grabberNetObject });
			}
    }

    void Update()
    {
      // Only the oldest grab is checked for completion each frame; later grabbers wait until it finishes or is
      // dropped.
      if(_playerNetObjects.Count == 0) return;
      // Drop every released grab so that a later re-grab starts a fresh timer
      _playerNetObjects.RemoveAll(x => !x._playerNetObject.GetComponent<Character.GrabController>().IsCurrentlyGrabbing(CachedGameObject));
      if(_playerNetObjects.Count == 0) return;
      var grabbedPair = _playerNetObjects[0];
      // Check we are still grabbing the object
      if (!grabbedPair._playerNetObject.GetComponent<Character.GrabController>().IsCurrentlyGrabbing(CachedGameObject))
      {
        // Reset only changes the local copy, since the struct was copied out of the list; RemoveAt
        // is what drops the entry.
        grabbedPair.Reset();
        _playerNetObjects.RemoveAt(0);
        return;
      }
      // We check for grab completion in one place is for the skip cheat. Otherwise, we can detect grab within 1 frame
      else if (Time.realtimeSinceStartup - grabbedPair._grabTimeStarted > _grabTimeSecs)
      {
        var grabberNetObject = grabbedPair._playerNetObject;
        ObjectiveSatisfied(grabberNetObject);
        grabbedPair.Reset();
        _playerNetObjects.RemoveAt(0);
      }

    }

    void ObjectiveSatisfied(MIVAREXNetObject grabberNetObject)
    {
      characterHasSatisfiedObjective(grabberNetObject.NetID);

      // The default case for grab-style objectives is to unspawn the object via destruction
      if (_unspawnSelf)
      {
        GameStateServerActioner.RequestDestroy(CachedGameObject.GetComponent<MIVAREXNetObject>());
      }
    }

    #region INetworkedSerialisableComponent

    /// <summary>
    /// Field order here must match the reads in NetDeserialise.
    /// </summary>
    public void NetSerialise(UnityEngine.Networking.NetworkWriter writer)
		{
			writer.Write(_unspawnSuccessfulPlayers);
			writer.Write(_unspawnSelf);
			writer.Write(_grabTimeSecs);
		}

		public void NetDeserialise(UnityEngine.Networking.NetworkReader reader)
		{
			_unspawnSuccessfulPlayers = reader.ReadBoolean();
			_unspawnSelf = reader.ReadBoolean();
			_grabTimeSecs = reader.ReadSingle();
		}

		#endregion
	}
}
