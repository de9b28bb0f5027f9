/*
 * Holds falling-audio state: whether the falling VO sound has played, and the FMOD EventInstance
 * for the fall.
 */
using FMOD.Studio;

namespace FG.Common.Audio
{
    public interface IFallingAudio
    {
        bool               HasPlayedFallingVOSound { get; set; }
        EventInstance      FallEventInstance       { get; set; }
    }
}
