// Stand-in for FMOD Studio's API: event instances keep their parameters, position and playback state; nothing is heard.
using System.Collections.Generic;

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE
    {
        PLAYING,
        SUSTAINING,
        STOPPED,
        STARTING,
        STOPPING,
    }

    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE,
    }

    /// <summary>What an event is: its id and path. Events have no sustain point and no length here.</summary>
    public struct EventDescription
    {
        internal EventData Data;

        internal EventDescription(EventData data) { Data = data; }

        public bool isValid() => Data != null;

        public RESULT getID(out GUID id)
        {
            id = Data?.Id ?? default;
            return Data == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT getPath(out string path)
        {
            path = Data?.Path;
            return Data == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        /// <summary>
        /// Every valid description reports no sustain point and a length of 0, whatever the event,
        /// while FMOD reports the event's own.
        /// </summary>
        public RESULT hasSustainPoint(out bool sustainPoint)
        {
            sustainPoint = false;
            return Data == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT getLength(out int length)
        {
            length = 0;
            return Data == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }
    }

    internal sealed class EventData
    {
        public GUID Id;
        public string Path;
    }

    internal sealed class InstanceState
    {
        public EventData Event;
        public readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
        public PLAYBACK_STATE State = PLAYBACK_STATE.STOPPED;
        public bool Paused;
        public bool Released;
        public int StartCount;
        public int TimelinePosition;
        public ATTRIBUTES_3D Attributes;
    }

    /// <summary>
    /// A handle to a playing (or playable) event. The handle turns invalid once released and stopped,
    /// or once cleared.
    /// </summary>
    public struct EventInstance
    {
        internal InstanceState State;

        internal EventInstance(InstanceState state) { State = state; }

        private bool Alive => State != null && !(State.Released && State.State == PLAYBACK_STATE.STOPPED);

        public bool isValid() => Alive;

        public void clearHandle() { State = null; }

        public RESULT getDescription(out EventDescription description)
        {
            description = Alive ? new EventDescription(State.Event) : default;
            return Alive ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        /// <summary>
        /// Playback goes to PLAYING at once and the timeline position never advances afterwards,
        /// while in FMOD a started instance stays STARTING until the system updates.
        /// </summary>
        public RESULT start()
        {
            if (!Alive) return RESULT.ERR_INVALID_HANDLE;
            State.State = PLAYBACK_STATE.PLAYING;
            State.TimelinePosition = 0;
            State.StartCount++;
            return RESULT.OK;
        }

        /// <summary>
        /// Either stop mode stops at once, while FMOD's ALLOWFADEOUT passes through STOPPING first.
        /// </summary>
        public RESULT stop(STOP_MODE mode)
        {
            if (!Alive) return RESULT.ERR_INVALID_HANDLE;
            State.State = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        /// <summary>
        /// Nothing happens here, while FMOD moves the timeline past a sustain point.
        /// </summary>
        public RESULT keyOff() => Alive ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;

        public RESULT release()
        {
            if (!Alive) return RESULT.ERR_INVALID_HANDLE;
            State.Released = true;
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = Alive ? State.State : PLAYBACK_STATE.STOPPED;
            return Alive ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT setPaused(bool paused)
        {
            if (!Alive) return RESULT.ERR_INVALID_HANDLE;
            State.Paused = paused;
            return RESULT.OK;
        }

        public RESULT getPaused(out bool paused)
        {
            paused = Alive && State.Paused;
            return Alive ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        /// <summary>
        /// Any name is stored, while FMOD rejects a name the event does not define.
        /// </summary>
        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
        {
            if (!Alive) return RESULT.ERR_INVALID_HANDLE;
            State.Parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByName(string name, out float value)
        {
            value = 0f;
            if (!Alive) return RESULT.ERR_INVALID_HANDLE;
            return State.Parameters.TryGetValue(name, out value) ? RESULT.OK : RESULT.ERR_INVALID_PARAM;
        }

        public RESULT set3DAttributes(ATTRIBUTES_3D attributes)
        {
            if (!Alive) return RESULT.ERR_INVALID_HANDLE;
            State.Attributes = attributes;
            return RESULT.OK;
        }

        public RESULT get3DAttributes(out ATTRIBUTES_3D attributes)
        {
            attributes = Alive ? State.Attributes : default;
            return Alive ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT setTimelinePosition(int position)
        {
            if (!Alive) return RESULT.ERR_INVALID_HANDLE;
            State.TimelinePosition = position;
            return RESULT.OK;
        }

        public RESULT getTimelinePosition(out int position)
        {
            position = Alive ? State.TimelinePosition : 0;
            return Alive ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }

    /// <summary>A mixer bus: holds its mute flag.</summary>
    public struct Bus
    {
        internal BusState State;

        internal Bus(BusState state) { State = state; }

        /// <summary>
        /// There is no handle check, so a default Bus throws NullReferenceException, where FMOD
        /// returns an invalid-handle error.
        /// </summary>
        public RESULT setMute(bool mute)
        {
            State.Muted = mute;
            return RESULT.OK;
        }

        public RESULT getMute(out bool mute)
        {
            mute = State.Muted;
            return RESULT.OK;
        }
    }

    internal sealed class BusState
    {
        public string Path;
        public bool Muted;
    }

    /// <summary>The Studio system: holds global parameters.</summary>
    public struct System
    {
        internal Dictionary<string, float> GlobalParameters;

        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
        {
            GlobalParameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByName(string name, out float value)
        {
            return GlobalParameters.TryGetValue(name, out value) ? RESULT.OK : RESULT.ERR_INVALID_PARAM;
        }
    }
}
