/*
 * Debug overlay that shows the analytics commands held by every registered monitor. It exists only
 * when the process was started with the -analyticsMonitor argument, and it survives scene loads.
 * Each OnGUI pass draws a pause toggle that pauses or unpauses all monitors. It then draws
 * collapsible batched and tracked sections, each with a total and a clear button. Events are
 * listed in reverse list order. Each has a cached drawer that holds its pretty-printed JSON and
 * its own expanded state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Catapult.Services.Gateway.Protocol.Client;
using UnityEngine;

namespace Catapult.Analytics.Monitoring
{
    public class AnalyticsMonitorGui : MonoBehaviour
    {
        private const string CmdLineArg = "-analyticsMonitor";
        
        /// <summary>
        /// Static guard, so only the first call scans the command line.
        /// </summary>
        private static bool CreateInstanceCalled;
        
        private Vector2 _scrollViewPos;
        private bool _isPaused;
        private bool _batchedEventsExpanded;
        private bool _trackedEventsExpanded;
        
        /// <summary>
        /// Keyed by command, so each event's JSON is formatted once and its expand toggle persists
        /// between frames.
        /// </summary>
        private Dictionary<LogAnalyticsEventCommand, EventDrawer> _analyticEventDrawers;

        private void Awake()
        {
            _analyticEventDrawers = new Dictionary<LogAnalyticsEventCommand, EventDrawer>();
        }

        private void OnGUI()
        {
            // First access here runs the GuiUtils static constructor, which reads GUI.skin and so
            // happens during OnGUI.
            GUI.color = GuiUtils.TextColor;
            GUILayout.Space(20);
            _scrollViewPos = GUILayout.BeginScrollView(_scrollViewPos);

            DrawPauseButton();
            
            GUILayout.FlexibleSpace();
            DrawEventsOfType("Batched", true, ref _batchedEventsExpanded);
            
            GUILayout.FlexibleSpace();
            DrawEventsOfType("Tracked", false, ref _trackedEventsExpanded);
            
            GUILayout.EndScrollView();
        }

        private void DrawPauseButton()
        {
            var text = _isPaused ? "Resume" : "Pause";
            var isPausedNew = GUILayout.Button(text);
            if (isPausedNew)
            {
                _isPaused = !_isPaused;
            }

            // The pause state is pushed to all monitors on every pass. Their own guards make
            // repeats harmless, so the snapshot stays the one taken at the first pause.
            if (_isPaused)
            {
                AnalyticsMonitorTracker.PauseMonitors();
            }
            else
            {
                AnalyticsMonitorTracker.UnpauseMonitors();
            }
        }
        
        private void DrawEventsOfType(string title, bool isBatched, ref bool isExpanded)
        {
            GUILayout.BeginHorizontal(); 
            
            // Totals are summed across every monitor and use the paused snapshots while paused.
            var count = isBatched
                ? AnalyticsMonitorTracker.Monitors.Sum(monitor => monitor.BatchedEvents.Count)
                : AnalyticsMonitorTracker.Monitors.Sum(monitor => monitor.TrackedEvents.Count);
            
            var headingText = $"<color=red>{title}: {count}</color>";
            isExpanded = GUILayout.Toggle(isExpanded, headingText, GuiUtils.Heading);

            // Clearing goes through the tracker, so it applies to every monitor at once.
            if (GUILayout.Button("Clear List"))
            {
                if (isBatched)
                {
                    AnalyticsMonitorTracker.ClearBatchedEvents();
                }
                else
                {
                    AnalyticsMonitorTracker.ClearTrackedEvents();
                }
            }
            
            GUILayout.EndHorizontal();

            if (!isExpanded)
            {
                return;
            }

            GUILayout.BeginHorizontal();
            GUILayout.Space(20);
            GUILayout.BeginVertical();
            
            // A total of 0 shows a placeholder label instead of iterating the monitors.
            if (count != 0)
            {
                foreach (var monitor in AnalyticsMonitorTracker.Monitors)
                {
                    var events = isBatched ? monitor.BatchedEvents : monitor.TrackedEvents;
                
                    // Iterated backwards, so the most recently appended commands are drawn at the
                    // top.
                    for (var i = events.Count - 1; i >= 0; i--)
                    {
                        DrawEvent(events[i]);
                    }
                }
            }
            else
            {
                GUILayout.Label("No events");
            }
            
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }

        private void DrawEvent(LogAnalyticsEventCommand evt)
        {
            // Drawers are created lazily the first time an event is shown.
            if (!_analyticEventDrawers.TryGetValue(evt, out var drawer))
            {
                drawer = new EventDrawer(evt);
                _analyticEventDrawers.Add(evt, drawer);
            }
            
            drawer.Draw();
        }

        public static void CheckToCreateInstance()
        {
            if (CreateInstanceCalled)
            {
                return;
            }
            CreateInstanceCalled = true;
            
            var createInstance = false;
            var args = Environment.GetCommandLineArgs();
            foreach (var arg in args)
            {
                // The match is an exact, case-sensitive string comparison.
                if (arg == CmdLineArg)
                {
                    createInstance = true;
                    break;
                }
            }

            if (!createInstance)
            {
                return;
            }
            
            var go = new GameObject("AnalyticsMonitorGui");
            go.AddComponent<AnalyticsMonitorGui>();
            // Kept across scene loads, so the overlay and its cached drawers outlive level
            // changes.
            DontDestroyOnLoad(go);
        }

        private static class GuiUtils
        {
            public static readonly Color TextColor = Color.red;

            public static GUIStyle Heading { get; private set; }
            public static GUIStyle LabelStyle { get; private set; }
            public static GUIStyle TextAreaStyle { get; private set; }

            static GuiUtils()
            {
                // Heading size scales the skin label size: a label size of 15 gives (int)(15 *
                // 1.2f) = 18. Rich text lets the color tags in headings render.
                Heading = new GUIStyle(GUI.skin.label)
                {
                    fontSize = (int)(GUI.skin.label.fontSize * 1.2f),
                    fontStyle = FontStyle.Bold,
                    richText = true,
                };
                
                LabelStyle = new GUIStyle(GUI.skin.label)
                {
                    fontStyle = FontStyle.Bold,
                    richText = true,
                };

                TextAreaStyle = new GUIStyle(GUI.skin.textArea)
                {
                    wordWrap = true,
                };
            }
        }
        
        private class EventDrawer
        {
            private readonly LogAnalyticsEventCommand _evt;
            private readonly string _prettyJson;
            
            private bool _jsonExpanded;
            
            public EventDrawer(LogAnalyticsEventCommand evt)
            {
                _evt = evt;
                // The JSON is formatted once here rather than on every frame.
                _prettyJson = AnalyticsEventJsonFormatter.PrettyPrint(evt.EventProperties);
            }

            public void Draw()
            {
                GUILayout.BeginVertical();
                
                // Client time is shown as hours, minutes, seconds and milliseconds, for example
                // 14:03:07.250.
                var timeLogged = _evt.ClientTimeUtc.ToString("HH:mm:ss.fff");
                var text = "<color=red>[" + timeLogged + "] " + _evt.EventType + "</color>";
                // The header is a toggle, and clicking it shows or hides the JSON text area below.
                _jsonExpanded = GUILayout.Toggle(_jsonExpanded, text, GuiUtils.LabelStyle);
                if (_jsonExpanded)
                {
                    GUILayout.TextArea(_prettyJson, GuiUtils.TextAreaStyle);
                }
                
                GUILayout.EndVertical();
            }
        }
    }
}
