using FMOD.Studio;
using UnityEngine;

namespace BrisaRa.VictoryScreen
{
    /// <summary>
    /// One player on the victory stage: who it is, its character's animator, its name tag, and the
    /// celebration or squad audio it plays from its spawn point (one sound at a time).
    /// </summary>
    public class WinnerInfo
    {
        private readonly NameTagViewModel _nameTag;
        private readonly Transform _spawnTransform;
        private EventInstance _audioEvent;

        public PlayerMetadata PlayerMetadata { get; }
        public NetworkPlayerDataClient NetworkPlayerDataClient { get; }
        public Animator Animator { get; }
        public bool IsTheWinnerOfTheSquad { get; }

        public WinnerInfo(PlayerMetadata playerMetadata, NetworkPlayerDataClient networkPlayerDataClient, Animator animator, NameTagViewModel nameTag, Transform spawnTransform, bool isTheWinnerOfTheSquad)
        {
            PlayerMetadata = playerMetadata;
            NetworkPlayerDataClient = networkPlayerDataClient;
            Animator = animator;
            _nameTag = nameTag;
            _spawnTransform = spawnTransform;
            IsTheWinnerOfTheSquad = isTheWinnerOfTheSquad;
        }

        /// <summary>
        /// A player whose position has no name tag in the layout is shown without one.
        /// </summary>
        public void UpdateNameplate()
        {
            if (_nameTag == null)
            {
                return;
            }

            _nameTag.gameObject.SetActive(true);
            _nameTag.UpdateDisplay(PlayerMetadata.PlayerKey, PlayerMetadata.PlatformId, PlayerMetadata.Selections);
        }

        /// <summary>
        /// Plays the sound of the player's victory pose; a pose without one plays nothing.
        /// </summary>
        public void StartCelebrationAudio()
        {
            PlayAudio(PlayerMetadata.Selections?.VictoryPoseOption?.AudioEvent, 0);
        }

        /// <summary>
        /// The squadmate sound starts offset seconds into the event, wrapped to the event's length
        /// (in milliseconds), matching the staggered start of the squadmate's animation.
        /// </summary>
        public void StartSquadAudio(int eventLength, float offset)
        {
            int position = (int)(offset * 1000f);
            if (eventLength > 0)
            {
                position %= eventLength;
            }

            PlayAudio(AudioManager.EventMasterData.SquadMemberVictoryAudio, position);
        }

        public void StopAudioEvent()
        {
            AudioManager.StopAudioEvent(ref _audioEvent, false);
        }

        private void PlayAudio(string audioEvent, int timelinePosition)
        {
            StopAudioEvent();
            if (string.IsNullOrEmpty(audioEvent))
            {
                return;
            }

            EventInstance? instance = AudioManager.CreateAudioEvent(audioEvent, _spawnTransform);
            if (instance.HasValue)
            {
                _audioEvent = instance.Value;
                _audioEvent.setTimelinePosition(timelinePosition);
                _audioEvent.start();
            }
        }
    }
}
