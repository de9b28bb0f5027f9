/*
 * Forwards the collision events this object receives to IInheritedCollisionCallbacks components on
 * its descendants. Awake walks the child hierarchy once and records each such component. Any child
 * that has its own Rigidbody is left out, together with everything below it. Each collision
 * message then passes the event to every recorded receiver whose component still exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Collision callbacks for components that derive from IInheritedCollisionCallbacks,
    /// anywhere in children hierarchy within a rigidbody.
    /// </summary>
    public class InheritableCollisionCallbacks : MonoBehaviour
    {
        /// <summary>
        /// These are shared by all instances as scratch space. Awake empties the stack before
        /// returning, and GetComponents clears the list before filling it, so no instance sees
        /// another's entries.
        /// </summary>
        private static Stack<Transform> _childSearchStack = new Stack<Transform>(64);
        private static List<IInheritedCollisionCallbacks> _inheritedCallbackComponentList = new List<IInheritedCollisionCallbacks>(8);
        private List<InheritedCallbackReceiver> _receivers = new List<InheritedCallbackReceiver>();

        void Awake()
        {
            // The root is only a starting point: components on this object itself are not
            // collected, only those on its descendants.
            _childSearchStack.Push(transform);

            while (_childSearchStack.Count > 0)
            {
                var child = _childSearchStack.Pop();

                foreach (Transform descendant in child)
                {
                    Rigidbody rigidbody;
                    // A descendant with its own Rigidbody receives its own collision messages, so
                    // it and its whole subtree are skipped and never pushed.
                    if (!descendant.TryGetComponent(out rigidbody))
                    {
                        // This collects from this child only; the walk descends into its
                        // children, so each component is registered once.
                        descendant.GetComponents<IInheritedCollisionCallbacks>(_inheritedCallbackComponentList);

                        foreach (var inheritedComponent in _inheritedCallbackComponentList)
                        {
                            RegisterInheritedCallbackReceiver(inheritedComponent);
                        }

                        _childSearchStack.Push(descendant);
                    }
                }
            }
        }

        private void RegisterInheritedCallbackReceiver(IInheritedCollisionCallbacks target)
        {
            // Component is kept so the Unity null check can detect destroyed receivers. A target
            // that is not a Component stores null here and is never called.
            _receivers.Add(new InheritedCallbackReceiver
            {
                Callbacks = target,
                Component = target as Component
            });
        }

        private struct InheritedCallbackReceiver
        {
            public Component Component;
            public IInheritedCollisionCallbacks Callbacks;
        }

        void OnCollisionEnter(Collision collision)
        {
            foreach (InheritedCallbackReceiver receiver in _receivers)
            {
                // Destroyed receivers stay in the list but are skipped here.
                if (receiver.Component)
                {
                    // The first contact's collider shows which part was hit. The flag passed on is
                    // true only when that collider is on the receiver's own game object, and it is
                    // false when there are no contacts.
                    Collider collider = collision.contactCount > 0 ? collision.GetContact(0).thisCollider : null;
                    receiver.Callbacks.OnInheritedCollisionEnter(collision, collider && collider.gameObject == receiver.Component.gameObject);
                }
            }
        }

        void OnCollisionStay(Collision collision)
        {
             foreach (InheritedCallbackReceiver receiver in _receivers)
            {
                if (receiver.Component)
                {
                    Collider collider = collision.contactCount > 0 ? collision.GetContact(0).thisCollider : null;
                    // Same own-collider flag as on enter, recomputed for each receiver.
                    receiver.Callbacks.OnInheritedCollisionStay(collision, collider && collider.gameObject == receiver.Component.gameObject);
                }
            }
        }

        void OnCollisionExit(Collision collision)
        {
            foreach (InheritedCallbackReceiver receiver in _receivers)
            {
                if (receiver.Component)
                {
                    // Unlike enter and stay, exit forwards the collision without an own-collider
                    // flag.
                    receiver.Callbacks.OnInheritedCollisionExit(collision);
                }
            }
        }
    }
}
