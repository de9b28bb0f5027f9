using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Tests.Game
{
    /// <summary>
    /// The boot's input manager (its map states built) as the game's one, and the event system whose input module submits the
    /// selected button; on Dispose both go, and the earlier manager and player 0's map states are put back.
    /// </summary>
    internal sealed class BootInput : IDisposable
    {
        private static readonly FieldInfo[] s_Singleton = Array.ConvertAll(new[] { "s_Instance", "s_ApplicationIsQuitting" },
            f => typeof(MIVAREX.Utility.Singleton<RewiredManager>).GetField(f, BindingFlags.Static | BindingFlags.NonPublic));
        private readonly object[] _previous = Array.ConvertAll(s_Singleton, f => f.GetValue(null));
        private readonly List<(Rewired.ControllerMap Map, bool Enabled)> _maps = Rewired.ReInput.players.GetPlayer(0).controllers.maps.GetAllMaps().Select(m => (m, m.enabled)).ToList();
        private readonly GameObject _input = new GameObject("Input");
        private readonly GameObject _events;

        public BootInput()
        {
            _input.SetActive(false);
            var manager = _input.AddComponent<RewiredManager>();
            s_Singleton[0].SetValue(null, manager);
            typeof(RewiredManager).GetMethod("BuildControllerMapCache", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
            _events = new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem), typeof(Rewired.Integration.UnityUI.RewiredStandaloneInputModule));
        }

        public void Dispose()
        {
            UnityEngine.Object.DestroyImmediate(_events);
            UnityEngine.Object.DestroyImmediate(_input);
            for (int i = 0; i < s_Singleton.Length; i++) s_Singleton[i].SetValue(null, _previous[i]);
            foreach ((Rewired.ControllerMap map, bool enabled) in _maps) map.enabled = enabled;
        }
    }
}
