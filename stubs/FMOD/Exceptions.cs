// Stand-in for FMODUnity's exceptions: a missing event, bus or bank.
using System;
using FMOD;

namespace FMODUnity
{
    public class EventNotFoundException : Exception
    {
        /// <summary>
        /// Takes a GUID only; FMODUnity's also takes an event path.
        /// </summary>
        public EventNotFoundException(GUID guid) : base("[FMOD] Event not found: " + guid) { }
    }

    public class BusNotFoundException : Exception
    {
        public BusNotFoundException(string path) : base("[FMOD] Bus not found: " + path) { }
    }

    public class BankLoadException : Exception
    {
        public BankLoadException(string path, RESULT result) : base($"[FMOD] Could not load bank '{path}' : {result}") { }
    }
}
