// Stand-in for FMODUnity's RuntimeManager: creates event instances, keeps the list of instances created and the banks loaded; nothing is heard.
using System.Collections.Generic;
using FMOD;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public class RuntimeManager : MonoBehaviour
    {
        private static readonly List<EventInstance> _instances = new List<EventInstance>();
        private static readonly Dictionary<string, int> _banks = new Dictionary<string, int>();
        private static readonly Dictionary<string, BusState> _buses = new Dictionary<string, BusState>();
        private static FMOD.Studio.System _studioSystem = new FMOD.Studio.System { GlobalParameters = new Dictionary<string, float>() };

        /// <summary>Every instance created so far, oldest first (one-shots included).</summary>
        public static IReadOnlyList<EventInstance> Instances => _instances;

        public static FMOD.Studio.System StudioSystem => _studioSystem;

        /// <summary>
        /// The core system is a default value with no handle behind it.
        /// </summary>
        public static FMOD.System CoreSystem => default;

        /// <summary>Banks are loaded at once, so none is ever still loading.</summary>
        public static bool AnyBankLoading() => false;

        public static bool AnySampleDataLoading() => false;

        public static bool HasBankLoaded(string bankName) => _banks.ContainsKey(bankName);

        public static void LoadBank(string bankName, bool loadSamples = false)
        {
            if (string.IsNullOrEmpty(bankName))
            {
                throw new BankLoadException(bankName, RESULT.ERR_INVALID_PARAM);
            }
            _banks.TryGetValue(bankName, out int count);
            _banks[bankName] = count + 1;
        }

        public static void UnloadBank(string bankName)
        {
            if (bankName != null && _banks.TryGetValue(bankName, out int count))
            {
                if (count <= 1) _banks.Remove(bankName);
                else _banks[bankName] = count - 1;
            }
        }

        /// <summary>An empty id names no event and throws, as a missing event does.</summary>
        public static EventDescription GetEventDescription(GUID guid)
        {
            if (guid.IsNull)
            {
                throw new EventNotFoundException(guid);
            }
            // Any non-empty id gives a description, whether or not such an event exists in a
            // loaded bank, where FMODUnity throws for an unknown event.
            return new EventDescription(new EventData { Id = guid });
        }

        public static EventInstance CreateInstance(GUID guid)
        {
            EventDescription description = GetEventDescription(guid);
            var instance = new EventInstance(new InstanceState { Event = description.Data });
            _instances.Add(instance);
            return instance;
        }

        public static void PlayOneShot(GUID guid, Vector3 position = default)
        {
            EventInstance instance = CreateInstance(guid);
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(position));
            instance.start();
            instance.release();
        }

        public static void PlayOneShotAttached(GUID guid, GameObject gameObject)
        {
            EventInstance instance = CreateInstance(guid);
            AttachInstanceToGameObject(instance, gameObject.transform, null);
            instance.start();
            instance.release();
        }

        /// <summary>Takes the transform's position once; the instance does not follow it.</summary>
        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidBody)
        {
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(transform));
        }

        public static Bus GetBus(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new BusNotFoundException(path);
            }
            // Any non-empty path gives a bus, created on first use, where FMODUnity throws
            // BusNotFoundException for a path no loaded bank defines.
            if (!_buses.TryGetValue(path, out BusState state))
            {
                state = new BusState { Path = path };
                _buses[path] = state;
            }
            return new Bus(state);
        }
    }
}
