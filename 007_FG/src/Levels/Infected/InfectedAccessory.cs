/*
 * Tag accessory for the infected mode. Turning it on or off asks the local controller input, when
 * there is one, for a full-strength vibration, and raises the infected VFX event on the
 * character's event system with true or false. A player may tag only while infected, and never a
 * teammate. A player who is immune or already infected cannot be tagged.
 */
using FG.Common;
using FG.Common.Character;
using Levels.Tag;

namespace Levels.Infected
{
    using UnityEngine;

    public sealed class InfectedAccessory : TagAccessory
    {
        [SerializeField]
        private FallGuysCharacterController _controller = null;

        protected override void OnAccessoryEnabled()
        {
            if (_controllerInput != null)
            {
                _controllerInput.RequestVibration(1.0f);
            }

            _controller.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxInfectedEvent(true));
        }

        protected override void OnAccessoryDisabled()
        {
            _controller.CharacterEventSystem.RaiseEvent(FGEventFactory.GetVfxInfectedEvent(false));
            if (_controllerInput != null)
            {
                _controllerInput.RequestVibration(1.0f);
            }
        }
        
        public override bool CanTag(FallGuysCharacterController tagger, FallGuysCharacterController victim)
        {
            // A TeamID of -1 means no team, so two players who both have -1 are not counted as
            // teammates and can still tag each other.
            var inSameTeam = tagger.TeamID != -1 && tagger.TeamID == victim.TeamID;
            return AccessoryEnabled && !inSameTeam;
        }

        public override bool CanBeTagged()
        {
            // cant be tagged if its currently immune or already got the accessry
            return !IsTagImmunityActive && !AccessoryEnabled;
        }
    }
}
