/*
 * Extends IAttachedAudio with one settable FMOD EventInstance and an OnDisable hook.
 */
using FMOD.Studio;

namespace FG.Common.Audio
{
    public interface ISingleAttachedAudio : IAttachedAudio
    {
        EventInstance EventInstance { get; set; }
        void          OnDisable     ();
    }
}
