/*
 * Starts FMOD events that follow an object's transform and rigidbody, and stops them. One overload
 * hands the new instance back through a ref parameter; the other stores it on an
 * ISingleAttachedAudio, so StopAttachedAudio can later stop and release that same instance.
 */
using FMOD.Studio;

namespace FG.Common.Audio;

public static class AttachedAudioExtensions
{
    public static void PlayAttachedAudio(this IAttachedAudio attachedAudio, string audioToPlay, ref EventInstance audioEvent)
    {
        if (!string.IsNullOrEmpty(audioToPlay))
        {
            EventInstance? eventInstance = AudioManager.CreateAudioEventAttached(audioToPlay, attachedAudio.TransformOverride, attachedAudio.ObjectRigidbody);
            // If the name is empty or no event was created, nothing starts and the caller's
            // instance is left as it was.
            if (eventInstance.HasValue)
            {
                audioEvent = eventInstance.Value;
                audioEvent.start();
            }
        }
    }

    public static void PlayAttachedAudio(this ISingleAttachedAudio attachedAudio, string audioToPlay)
    {
        if (!string.IsNullOrEmpty(audioToPlay))
        {
            EventInstance? eventInstance = AudioManager.CreateAudioEventAttached(audioToPlay, attachedAudio.TransformOverride, attachedAudio.ObjectRigidbody);
            if (eventInstance.HasValue)
            {
                attachedAudio.EventInstance = eventInstance.Value;
                attachedAudio.EventInstance.start();
            }
        }
    }

    public static void StopAttachedAudio(this ISingleAttachedAudio attachedAudio, bool immediate = false)
    {
        if(!attachedAudio.EventInstance.isValid())
            return;
        
        // Fade-out mode lets the event play its tail, and releasing straight after is fine because
        // FMOD frees a released instance only once it has stopped.
        attachedAudio.EventInstance.stop(immediate ? STOP_MODE.IMMEDIATE : STOP_MODE.ALLOWFADEOUT);
        attachedAudio.EventInstance.release();
    }
}
