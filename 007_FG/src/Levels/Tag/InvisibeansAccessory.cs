/*
 * Accessory for the Invisibeans mode whose tag rules depend only on team, as judged by
 * InvisibeansManager: a seeker may tag a hider, and only a hider can be tagged; enabling and
 * disabling do nothing.
 */
using UnityEngine;
using MIVAREX.Utility;
using FG;

using Levels.Invisibeans;

namespace Levels.Tag
{
    public class InvisibeansAccessory : TagAccessory
    {
        [SerializeField]
        protected FallGuysCharacterController _controller;

        #region TagAccessory

        protected override void OnAccessoryEnabled() { }

        protected override void OnAccessoryDisabled()
        {
            
        }

        public override bool CanTag(FallGuysCharacterController tagger, FallGuysCharacterController victim)
        {
            return InvisibeansManager.IsSeeker(tagger.TeamID)
                && InvisibeansManager.IsHider(victim.TeamID);
        }

        public override bool CanBeTagged()
        {
            // Reads the serialized controller, not an argument, so it must be assigned in the
            // inspector.
            return InvisibeansManager.IsHider(_controller.TeamID);
        }

        #endregion
    }
}
