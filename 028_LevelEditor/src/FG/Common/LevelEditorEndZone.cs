/*
 * Marks the goal area of a user-built level and, when a player enters it during testing, plays
 * feedback and records that the test was completed. A static cache shared by all instances maps
 * each collider to whether it belongs to an end zone. Start seeds the cache with each zone's own
 * collider, and IsEndZoneCollider fills in misses by checking for this component.
 * ClearEndZoneColliders or UnregisterEndZoneColliders drop cached answers so colliders of changed
 * or removed placeables are looked up again.
 */
using System.Collections.Generic;
using UnityEngine;
using Albenia.Framework;

namespace FG.Common {
    public class LevelEditorEndZone : MonoBehaviour {
        [SerializeField]
        private bool _unspawnSuccessfulPlayers = false;

        [SerializeField]
        private bool _worksForBots = true;

        /// <summary>
        /// Negative answers are cached too, so a collider stays marked false until it is
        /// unregistered or the cache is cleared.
        /// </summary>
        private static Dictionary<Collider, bool> _isEndZoneCollider = new Dictionary<Collider, bool>(256);

        protected void Start() {
            // The indexer is used instead of Add because IsEndZoneCollider may already have cached
            // this collider, possibly as false, before Start ran, and Add would throw on the
            // duplicate key.
            if (this.GetComponent<Collider>() is Collider collider && Helpers.IsNotNull(collider))
                _isEndZoneCollider[collider] = true;
        }

        private void OnTriggerEnter(Collider other) {
            if (!other.CompareTag("Player"))
                return;

            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            bool test = levelEditorManager.IsInLevelEditorState<BrisaRa.LevelEditorStateTest>();

            // Entry only counts in the test state or when the previous state was the test state;
            // in any other state it is ignored.
            if (!test && !levelEditorManager.IsPreviousLevelEditorState<BrisaRa.LevelEditorStateTest>())
                return;

            other.GetComponent<FallGuysCharacterControllerInput>().RequestVibration(1.0f);

            // The vibration happens at once, while the confetti broadcast is delayed 0.5 seconds.
            Rennelor.Tools.Utils.ActionsUtils.PerformAction(this, 0.5f, () =>
                Events.Broadcaster.Instance.Broadcast<CameraDirector.ConfettiTimeEvent>(new()));

            levelEditorManager.SetCompletionCriteriaValue(LevelEditorManager.LevelEditorProgressionCriteria.TestModeCompleted, true);
            levelEditorManager.SetCompletionCriteriaValue(LevelEditorManager.LevelEditorProgressionCriteria.SceneIsDirty, true);

            // When only the previous state was the test state, the criteria are set but the level
            // is not completed and no test-complete event is sent.
            if (test == false)
                return;

            levelEditorManager.CompleteCurrentLevel();
            Events.Broadcaster.Instance.Broadcast(new LevelEditorTestCompleteEvent());

            return;
        }

        public static bool IsEndZoneCollider(Collider c) {
            if (Helpers.IsNull(c))
                return false;

            if (_isEndZoneCollider.TryGetValue(c, out bool isEndZoneCollider))
                return isEndZoneCollider;

            // Add cannot hit a duplicate here because TryGetValue has just missed.
            isEndZoneCollider = c.TryGetComponent(out LevelEditorEndZone _);
            _isEndZoneCollider.Add(c, isEndZoneCollider);

            return isEndZoneCollider;
        }

        public static void ClearEndZoneColliders() {
            _isEndZoneCollider.Clear();
        }

        public static void UnregisterEndZoneColliders(LevelEditorPlaceableObject placeableObject) {
            if (Helpers.IsNull(placeableObject))
                return;

            Collider[] colliders = placeableObject.GetComponentsInChildren<Collider>();
            foreach (Collider c in colliders) {
                UnregisterEndZoneCollider(c);
            }
        }

        private static void UnregisterEndZoneCollider(Collider c) {
            if (Helpers.IsNull(c))
                return;

            _isEndZoneCollider.Remove(c);
        }
    }
}
