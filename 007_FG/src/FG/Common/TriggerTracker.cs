/*
 * Tracks the colliders currently inside this object's trigger, optionally filtered by a list of
 * tags, and answers queries about them, such as the nearest rigidbody or whether any collider has
 * a given tag. Trigger enter and exit add and remove entries, and Update prunes destroyed,
 * disabled or inactive colliders, since those can leave the set without an exit event.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class TriggerTracker : MonoBehaviour
    {
        [SerializeField]
        private string[] _validTags = null;
        
        private readonly HashSet<Collider> _colliders = new HashSet<Collider>();

        /// <summary>
        /// Exposes the live set itself, so changes made by callers change the tracker's state.
        /// </summary>
        public HashSet<Collider> Colliders { get { return _colliders; } }
        public bool HasCollisions { get { return _colliders.Count > 0; } }

        /// <summary>
        /// Compares squared distances from this transform to each collider's transform, skipping
        /// null colliders, colliders without a Rigidbody on the same GameObject, and the excluded
        /// body; returns null when none qualify.
        /// </summary>
        public Rigidbody GetNearestRigidbodyExcluding(Rigidbody exclude)
        {
            if (_colliders.Count == 0)
                return null;

            // Holds a squared distance despite its name.
            float closestDistance = float.PositiveInfinity;
            Rigidbody closestRigidbody = null;

            foreach (var colliderRigidbody in _colliders)
            {
                if (colliderRigidbody == null)
                    continue;

                var rigidbody = colliderRigidbody.GetComponent<Rigidbody>();

                if (rigidbody == null || rigidbody == exclude)
                    continue;

                var offset = colliderRigidbody.transform.position - transform.position;
                var sqrMagnitude = offset.sqrMagnitude;

                if (sqrMagnitude >= closestDistance)
                    continue;

                closestDistance = sqrMagnitude;
                closestRigidbody = rigidbody;
            }

            return closestRigidbody;
        }

        public bool IsCollidingWithTag(string tag)
        {
            foreach (var collider in _colliders)
            {
                if (collider != null && collider.CompareTag(tag))
                    return true;
            }
            return false;
        }

        public void Update()
        {
            // Until this runs, queries can still see colliders that were destroyed or deactivated
            // earlier in the frame.
            _colliders.RemoveWhere(collider => collider == null || collider.enabled == false || !collider.gameObject.activeInHierarchy);
        }

        public void RemoveCollisionsWithObject(GameObject other)
        {
            // GetComponentsInChildren skips inactive children by default, so colliders on inactive
            // children stay in the set here.
            var removeColliders = other.GetComponentsInChildren<Collider>();
            _colliders.ExceptWith(removeColliders);
        }

        bool MatchesTag(Collider other)
        {
            // A missing or empty tag list accepts every collider.
            if (_validTags == null || _validTags.Length == 0)
            {
                return true;
            }

            GameObject otherGameObject = other.gameObject;

            for (int i = 0; i < _validTags.Length; ++i)
            {
                string validTag = _validTags[i];

                if (otherGameObject.CompareTag(validTag))
                    return true;
            }

            return false;
        }

        void OnTriggerEnter(Collider other)
        {
            if (MatchesTag(other))
            {
                _colliders.Add(other);
            }
        }

        void OnTriggerExit(Collider other)
        {
            // Exit applies the same tag filter as enter.
            if (MatchesTag(other))
            {
                _colliders.Remove(other);
            }
        }
    }
}
