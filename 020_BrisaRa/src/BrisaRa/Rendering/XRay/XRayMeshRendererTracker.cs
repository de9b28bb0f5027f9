/*
 * Keeps the one list of enabled x-ray renderers and reports changes in two ways. C# events fire at
 * once on each add or remove, and a single UpdatedEvent broadcast follows any change in that
 * frame. Instance is set in Awake on clients and cleared in OnDestroy. Renderers register through
 * Instance from their OnEnable and deregister from their OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Events;
using FG.Common;


namespace BrisaRa.Rendering.XRay
{
    public class XRayMeshRendererTracker : MonoBehaviour
    {
        public List<XRayMeshRenderer> ActiveRenderers { get; private set; } = new List<XRayMeshRenderer>();

        internal static XRayMeshRendererTracker Instance { get; private set; }

        public event Action<XRayMeshRenderer> MeshRendererRegistered;
        public event Action<XRayMeshRenderer> MeshRendererDeregistered;

        /// <summary>
        /// Any add or remove sets this flag, so several changes in one frame lead to a single
        /// broadcast in Update.
        /// </summary>
        private bool _isDirty = false;
        private UpdatedEvent _updatedEvent = null;

        public void RegisterMeshRenderer(XRayMeshRenderer xRayMeshRenderer)
        {
            // Duplicates are ignored, so the registered event fires at most once for a renderer
            // until it is removed.
            if (!ActiveRenderers.Contains(xRayMeshRenderer))
            {
                ActiveRenderers.Add(xRayMeshRenderer);

                _isDirty = true;
                MeshRendererRegistered?.Invoke(xRayMeshRenderer);
            }
        }

        public void DeregisterMeshRenderer(XRayMeshRenderer xRayMeshRenderer)
        {
            if (ActiveRenderers.Contains(xRayMeshRenderer))
            {
                ActiveRenderers.Remove(xRayMeshRenderer);

                _isDirty = true;
                MeshRendererDeregistered?.Invoke(xRayMeshRenderer);
            }
        }

        private void Awake()
        {
            if (GameStateView.Instance.HasGameClient)
            {
                Instance = this;
                _updatedEvent = new UpdatedEvent();
            }
            else
            {
                Destroy(this);
            }
        }

        private void OnDestroy()
        {
            Instance = null;
            // The list is emptied without raising MeshRendererDeregistered, so listeners are not
            // told about these removals.
            ActiveRenderers.Clear();
        }

        private void Update()
        {
            if (_isDirty)
            {
                _isDirty = false;
                Broadcaster.Instance.Broadcast(_updatedEvent);
            }
        }

        public class UpdatedEvent : IEvent
        {
        }
    }
}
