/*
 * Shows or hides its own GameObject on each top-bar menu change, but only while the inherited
 * _usingTargetPlaform flag is set. Any screen in the list deactivates the object, and any other
 * screen activates it.
 */
using System.Collections.Generic;
using Events;
using UnityEngine;

namespace BrisaRa
{
    public class MenuScreenVisibilitySwitch : PlatformTargetingComponent
    {
        [SerializeField]
        private List<MainMenuViews> _screensToHideOn;
        
        /// <summary>
        /// Registration is tied to Start and OnDestroy rather than to enable state, so the handler
        /// stays registered while the object is inactive. That is what lets it reactivate itself
        /// later.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            Events.Broadcaster.Instance.Register<TopBarMenuChangedEvent>(OnScreenChanged);
        }

        private void OnDestroy()
        {
            Events.Broadcaster.Instance.Deregister<TopBarMenuChangedEvent>(OnScreenChanged);
        }

        private void OnScreenChanged(TopBarMenuChangedEvent evt)
        {
            if (_usingTargetPlaform)
            {
                SetVisibility(evt.Screen);
            }
        }

        private void SetVisibility(MainMenuViews activeScreen)
        {
            if (_screensToHideOn.Contains(activeScreen))
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }
}
