/*
 * Base for a tag-game accessory on a player. Changing AccessoryEnabled stamps the gain or loss
 * time from Time.time and calls the subclass hook OnAccessoryEnabled or OnAccessoryDisabled. The
 * stun and immunity windows compare those stamps with durations from the TagAccessoryData given to
 * SetData, so SetData must be called before those properties or GrabOffset are read.
 */
using UnityEngine;
using FG.Common;

namespace Levels.Tag
{
    public abstract class TagAccessory : MonoBehaviour
    {
        public enum AccessoryType
        {
            None = 0,
            TailTag = 1,
            Infected = 2,
            Invisibeans = 3
        }

        private TagAccessoryData _tagAccessoryData;
        private bool _isAccessoryEnabled;
        private float _accessoryLastLostTime;
        private float _accessoryLastGainedTime;
        private int _scoreValue = 1;

        protected FallGuysCharacterControllerInput _controllerInput;

        public void SetData(TagAccessoryData tagAccessoryData)
        {
            _tagAccessoryData = tagAccessoryData;
        }

        protected abstract void OnAccessoryEnabled();
        protected abstract void OnAccessoryDisabled();
        public abstract bool CanTag(FallGuysCharacterController tagger, FallGuysCharacterController victim);
        public abstract bool CanBeTagged();

        public bool AccessoryEnabled
        {
            get => _isAccessoryEnabled;
            set
            {
                // Assigning the current value again returns without touching the timestamps or
                // calling a hook, so each hook runs once per actual change.
                if (value != _isAccessoryEnabled)
                {
                    _isAccessoryEnabled = value;
                    HandleAccessoryEnabledStateChanged();
                }
            }
        }

        private void HandleAccessoryEnabledStateChanged()
        {
            if (_isAccessoryEnabled)
            {
                _accessoryLastGainedTime = Time.time;
                OnAccessoryEnabled();
            }
            else
            {
                _accessoryLastLostTime = Time.time;
                OnAccessoryDisabled();
            }
        }

        public float TimeWithAccessory => AccessoryEnabled ? Time.time - _accessoryLastGainedTime : 0f;

        /// <summary>
        /// True for taggedStunDuration seconds after the accessory was last lost; lost at 10.0 with
        /// the default 0.5 reads true until 10.5.
        /// </summary>
        public bool TaggedStunDurationRemaining => Time.time < _accessoryLastLostTime + _tagAccessoryData.taggedStunDuration;
        /// <summary>
        /// The same kind of window, measured from the last gain with immunityDuration; gained at
        /// 20.0 with the default 2.0 gives immunity until 22.0.
        /// </summary>
        public bool IsTagImmunityActive => Time.time < _accessoryLastGainedTime + _tagAccessoryData.immunityDuration;
        public float GrabOffset => _tagAccessoryData.grabOffset;
            
        public int ScoreValue
        {
            get => _scoreValue;
            set
            {
                _scoreValue = value;
            }
        }
    }
}
