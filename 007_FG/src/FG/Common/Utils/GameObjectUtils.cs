using Rennelor.Strings;
using UnityEngine;
using UnityEngine.Assertions;

namespace FG.Common.Utils
{
	public static class GameObjectUtils
	{
		public static void SetActiveIfNotNull(this GameObject go, bool active = true)
		{
			// Skips null objects and objects already in the wanted state, so SetActive and its
			// enable/disable callbacks only run on a real change.
			if (go == null || go.activeSelf == active)
			{
				return;
			}

			go.SetActive(active);
		}

		/// <summary>
		/// Unlike SetActiveIfNotNull, this throws on a null object.
		/// </summary>
		public static void ChangeActive(this GameObject go, bool value)
		{
			if (go.activeSelf == value)
			{
				return;
			}

			go.SetActive(value);
		}
		
		/// <summary>
		/// Helper method to determine if a game object is on a player layer (main or remote).
		/// </summary>
		/// <returns>Returns true if the game object is on a Player or Remote Player layer, false otherwise.</returns>
		public static bool IsPlayerLayer(this GameObject go)
		{
			// Layers 9 and 11 are the player layers per the summary; keep them in step with the
			// project's layer settings.
			var goLayer = go.layer;
			return (goLayer == LayersConsts.PLAYER_INT || goLayer == LayersConsts.REMOTE_PLAYER_INT);
		}
		
		/// <summary>
		/// Helper method to determine if a game object is on a ragdoll layer (main or remote).
		/// </summary>
		/// <returns>Returns true if the game object is on a Ragdoll or Remote Ragdoll layer, false otherwise.</returns>
		public static bool IsRagdollLayer(this GameObject go)
		{
			var goLayer = go.layer;
			return (goLayer == 14 || goLayer == 15);
		}

        /// <summary>
        /// Helper method to determine if a game object is on a player layer (main or remote) or one of the related ragdoll layers (main or remote).
        /// </summary>
        /// <returns>Returns true if the game object is on a (Remote) Player or a (Remote) Ragdoll layer, false otherwise.</returns>
        public static bool IsPlayerOrRagdollLayer(this GameObject go)
        {
            return (go.IsPlayerLayer() || go.IsRagdollLayer());
        }
        
        public static bool IsCarryObjectLayer(this GameObject go)
        {
            // Layer 22 is also counted in CanReceiveGenericExternalForce, so carry objects can
            // take generic forces.
            return (go.layer == LayersConsts.CARRY_OBJECT_INT);
        }
        
        /// <summary>
        /// Helper method to determine if a game object is on a valid layer to receive generic external forces.
        /// </summary>
        /// <returns>Returns true if the game object is on a layer that can receive a generic external force, false otherwise.</returns>
        public static bool CanReceiveGenericExternalForce(this GameObject go)
        {
            var goLayer = go.layer;
            return (goLayer == LayersConsts.DYNAMIC_OBJECT_INT || goLayer == LayersConsts.CARRY_OBJECT_INT);
        }
        
        /// <summary>
        /// Helper method to get the complete path of a GameObject in the scene
        /// </summary>
        /// <returns>Returns the complete path (/ separated name hierarchy) of the game object</returns>
        public static string GetScenePath(this GameObject go)
        {
            // Pooled builder, handed back by ToStringAndReturnToPool. For a child "C" under "A/B"
            // the result is "A/B/C".
            var sb = MTString.GetBuilderFromPool();
            RecursivelyBuildPathFromParents(sb, go.transform.parent);
            sb.Append(go.name);
            return sb.ToStringAndReturnToPool(ref sb);
        }

        private static void RecursivelyBuildPathFromParents(MTStringBuilder sb, Transform current)
        {
            // Recurses to the root before appending, so names come out root first, each with a
            // trailing "/".
            if(!current) return;
            
            RecursivelyBuildPathFromParents(sb, current.parent);
            sb.Append(current.gameObject.name);
            sb.Append("/");
        }
	}
}
