/*
 * Base class for components that react to item-preview and cancel-preview broadcasts on one
 * preview channel. While the component is enabled it is registered with the global Broadcaster.
 * Each event passes a channel filter before it reaches one of the two abstract hooks a subclass
 * implements. Disabling calls the cancel hook before deregistering, so a subclass can undo any
 * preview before it stops listening.
 */
using FG.Common;
using Rennelor.Tools.MVVM;
using UnityEngine;
using Events;

namespace BrisaRa
{
    public abstract class BasePreviewHandler : ViewModel
    {
        /// <summary>
        /// The channel this handler listens on, set per instance in the inspector. ALL makes it
        /// accept every event.
        /// </summary>
        [SerializeField] protected PreviewEventId _previewId = PreviewEventId.Default;

        protected abstract void OnPreviewItemInternal(PreviewItemEvent evt);
        protected abstract void OnCancelPreviewItemInternal(CancelPreviewItemEvent evt);

        //---------------------------------------------------------------------------------------------------
        // MonoBehaviour
        private void OnEnable()
        {
            Broadcaster.Instance.Register<PreviewItemEvent>(OnPreviewItem);
            Broadcaster.Instance.Register<CancelPreviewItemEvent>(OnCancelPreviewItem);
        }

        private void OnDisable()
        {
            // Calls the hook directly rather than through ShouldReact, so the cancel runs whatever
            // channel the new event carries.
            OnCancelPreviewItemInternal(new CancelPreviewItemEvent());

            Broadcaster.Instance.Deregister<PreviewItemEvent>(OnPreviewItem);
            Broadcaster.Instance.Deregister<CancelPreviewItemEvent>(OnCancelPreviewItem);
        }


        //---------------------------------------------------------------------------------------------------
        // Events

        private void OnPreviewItem(PreviewItemEvent evt)
        {
            if (ShouldReact(evt))
            {
                OnPreviewItemInternal(evt);
            }
        }

        private void OnCancelPreviewItem(CancelPreviewItemEvent evt)
        {
            if (ShouldReact(evt))
            {
                OnCancelPreviewItemInternal(evt);
            }
        }

        private bool ShouldReact(PreviewItemEvent evt)
        {
            // Passes when the channels match or either side is ALL. For example, a Default handler
            // ignores an event on another channel unless that event is sent to ALL.
            return (_previewId == evt.Id || _previewId == PreviewEventId.ALL) || evt.Id == PreviewEventId.ALL;
        }

        private bool ShouldReact(CancelPreviewItemEvent evt)
        {
            return (_previewId == evt.Id || _previewId == PreviewEventId.ALL) || evt.Id == PreviewEventId.ALL;
        }

    }
}
