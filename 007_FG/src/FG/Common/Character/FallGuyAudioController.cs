/*
 * Plays one character's dive-slide sound by reacting to that character's event system: a start
 * event creates and starts an FMOD instance, update events retune its parameters, and stop or
 * game-end events stop it. The constructor registers all four handlers and Clear deregisters the
 * same four, so Clear has to run before the controller is dropped if no handlers are to stay
 * registered. Only one sound instance is held at a time.
 */
using FMOD.Studio;

namespace FG.Common.Character
{
    public sealed class FallGuyAudioController
    {
        private readonly FallGuysCharacterController _characterController;
        /// <summary>
        /// Holds the current slide instance; a new start stops the previous one before replacing
        /// it.
        /// </summary>
        private EventInstance _diveAudioEvent;

        public FallGuyAudioController(FallGuysCharacterController fgcc)
        {
            _characterController = fgcc;
            // With no controller or no event system nothing is registered, and Clear skips
            // deregistration under the same test.
            if (_characterController != null && _characterController.CharacterEventSystem != null)
            {
                _characterController.CharacterEventSystem.Register<GameEndedEvent>(HandleOnGameEnd);
                _characterController.CharacterEventSystem.Register<AudioDiveSlideStartEvent>(HandleDiveSlideStart);
                _characterController.CharacterEventSystem.Register<AudioDiveSlideUpdateEvent>(HandleDiveSlideUpdate);
                _characterController.CharacterEventSystem.Register<AudioDiveSlideStopEvent>(HandleDiveSlideStop);
            }
        }

        public void Clear()
        {
            if (_characterController != null && _characterController.CharacterEventSystem != null)
            {
                _characterController.CharacterEventSystem.Deregister<GameEndedEvent>(HandleOnGameEnd);
                _characterController.CharacterEventSystem.Deregister<AudioDiveSlideStartEvent>(HandleDiveSlideStart);
                _characterController.CharacterEventSystem.Deregister<AudioDiveSlideUpdateEvent>(HandleDiveSlideUpdate);
                _characterController.CharacterEventSystem.Deregister<AudioDiveSlideStopEvent>(HandleDiveSlideStop);
            }
        }

        private void HandleDiveSlideStart(AudioDiveSlideStartEvent evt)
        {
            EventInstance? slideEvent;
            // The local player hears a non-positional 2D sound; every other character gets a sound
            // attached to its transform and rigidbody, so the sound follows it through the world.
            if (_characterController.IsLocalPlayer)
            {
                slideEvent = AudioManager.CreateAudioEvent2D(AudioManager.EventMasterData.Slide.GetAudioEvent(true));
            }
            else
            {
                slideEvent = AudioManager.CreateAudioEventAttached(
                    AudioManager.EventMasterData.Slide.GetAudioEvent(false),
                    _characterController.CachedTransform,
                    _characterController.RigidBody);
            }

            // When creation yields no instance, the sound already held, if any, keeps playing
            // untouched.
            if (slideEvent.HasValue)
            {
                AudioManager.StopAudioEvent(ref _diveAudioEvent, false);
                _diveAudioEvent = slideEvent.Value;

                // The start event's SurfaceModifier must not be null, because its audio material
                // is read here; the enum is passed as its numeric value, so a member with value 3
                // becomes 3.0f.
                var materialType = (float)evt.SurfaceModifier.DefaultAudioMaterial;
                _diveAudioEvent.setParameterByName(AudioManager.EventMasterData.SurfaceParam, materialType);
                // Parameter names are the shared prefix with suffix "0" for animation speed and
                // "1" for turn; the update handler writes to the same names.
                _diveAudioEvent.setParameterByName(AudioManager.EventMasterData.Continuous01Prefix + "0", evt.AnimSpeed);
                _diveAudioEvent.setParameterByName(AudioManager.EventMasterData.Continuous01Prefix + "1", evt.AnimTurn);
                _diveAudioEvent.start();
            }
        }

        private void HandleDiveSlideUpdate(AudioDiveSlideUpdateEvent evt)
        {
            // The surface comes from the FX controller rather than the event, so the sound follows
            // surface changes in the middle of a slide.
            var audioMaterialType = _characterController.FXController.CurrentSurfaceAudioMaterialType;
            var materialType = (float)audioMaterialType;
            _diveAudioEvent.setParameterByName(AudioManager.EventMasterData.SurfaceParam, materialType);

            _diveAudioEvent.setParameterByName(AudioManager.EventMasterData.Continuous01Prefix + "0", evt.AnimSpeed);
            _diveAudioEvent.setParameterByName(AudioManager.EventMasterData.Continuous01Prefix + "1", evt.AnimTurn);
        }

        private void HandleDiveSlideStop(AudioDiveSlideStopEvent evt)
        {
            // Stop and game end make the identical stop call, so both leave the controller with no
            // dive sound playing until the next start.
            AudioManager.StopAudioEvent(ref _diveAudioEvent, false);
        }

        private void HandleOnGameEnd(GameEndedEvent obj)
        {
            AudioManager.StopAudioEvent(ref _diveAudioEvent, false);
        }
    }

}
