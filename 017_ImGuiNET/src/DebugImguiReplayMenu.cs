/*
 * Records a chosen character's motor and transform state as timestamped snapshots and plays them
 * back onto another character, all driven from an ImGui debug window. Update does the per-frame
 * work: it appends a snapshot while recording, advances PlaybackTime while playing, and applies
 * the state interpolated between the two snapshots around PlaybackTime. OnImGuiUpdate draws the
 * timeline, the record and play toggles, archive save and load, and the settings, and it writes
 * PlaybackTime, IsRecording and IsPlaying, which Update then reads. Loading an archive also
 * restores the level's set-switcher choices. The local player arrives through an event registered
 * in Start and becomes the default recording target.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using FG.Common;
using BrisaRa;
using ImGuiNET;
using UnityEngine;
using EventSystem = Events.EventSystem;

public class DebugImguiReplayMenu : DebugImguiMenuBase
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened menu.
    /// </summary>
    public static DebugImguiReplayMenu Instance;
    public FallGuysCharacterController PlaybackTargetPlayer;
    public FallGuysCharacterController RecordTargetPlayer;
    private bool _isUserDraggingPlaybackTimeline;
    private FallGuysCharacterController _localCharacterController;

    public CharacterStateRecorder CharacterStateRecorder { get; private set; } = new CharacterStateRecorder();

    public bool IsRecording { get; set; } = false;
    public bool IsPlaying { get; set; } = false;
    public float PlaybackTime { get; set; } = 0;
    private float _blendDuration = 0;
    private float _blendDeltaTime = 0;
    private int _playbackFrequency = 0;
    public readonly List<float> TimelineMarkers = new List<float>();
    private string[] _cachedArchiveList = null;
    private string _outputArchiveName = "";
    private string _lastArchiveActivityLog = "";
    public Action OnLoadedArchive;
    public Action OnStartedRecording;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    private void Start()
    {
        // Starts at 10 samples per second; the "Recording settings" slider can change it later,
        // from 0 to 120.
        CharacterStateRecorder.MaxSamplesPerSecond = 10;

        ((EventSystem)Events.Broadcaster.Instance).Register<OnLocalPlayerInitialized>(this.OnLocalPlayerInitialized);
    }

    private void Update()
    {
        // The Unity bool check treats a destroyed controller as missing. The snapshot carries the
        // character's simulation time, and unscaled real time is passed alongside it.
        if (IsRecording && RecordTargetPlayer)
        {
            CharacterStateRecorder.TryAddStateSnapshot(
                new NetMotorAgentStateSnapshot(RecordTargetPlayer.GameState.SimulationTime, RecordTargetPlayer.MotorAgent),
                Time.unscaledTime);
        }

        if (PlaybackTargetPlayer != null && CharacterStateRecorder.StateSnapshots.Count > 0)
        {
            if (IsPlaying)
            {
                float firstTimestamp = CharacterStateRecorder.SnapshotFirstTimestamp;
                float duration = CharacterStateRecorder.SnapshotTimestampDuration;
                // Wraps playback around the recording. For example, with first=10, duration=5,
                // PlaybackTime=14.9 and deltaTime=0.2, the result is 10 + (5.1 % 5) = 10.1. The
                // Max clamps a negative remainder when PlaybackTime is earlier than first. If
                // duration is zero, the remainder is NaN and Mathf.Max falls back to
                // firstTimestamp.
                PlaybackTime = Mathf.Max(firstTimestamp + (PlaybackTime - firstTimestamp + Time.deltaTime) % (duration), firstTimestamp);
            }

            // Linear scan for the pair bracketing PlaybackTime. When PlaybackTime equals a shared
            // timestamp, two adjacent pairs match and both are applied, so the later one wins.
            for (var i = 0; i < CharacterStateRecorder.StateSnapshots.Count - 1; i++)
            {
                var ssA = CharacterStateRecorder.StateSnapshots[i];
                var ssB = CharacterStateRecorder.StateSnapshots[i + 1];

                if (PlaybackTime >= ssA.Timestamp._timestamp &&
                    PlaybackTime <= ssB.Timestamp._timestamp)
                {
                    var ss = new NetMotorAgentStateSnapshot();
                    // Non-transform fields come unchanged from the later snapshot, so they step
                    // rather than blend; only TransformData is interpolated on the next line.
                    ss.CopyFrom(ssB);
                    TransformData.InterpolateTransforms(
                        ref ssA.TransformData, ssA.Timestamp._timestamp,
                        ref ssB.TransformData, ssB.Timestamp._timestamp,
                        PlaybackTime,
                        out ss.TransformData);

                    // Throttles applying to Playback frequency updates per second. With frequency
                    // 10, a frame from 1.18 to 1.25 gives 11 versus 12 and applies, while a frame
                    // from 1.12 to 1.15 gives 11 versus 11 and skips. Zero applies every frame.
                    bool updateNow = _playbackFrequency == 0 ||
                                           ((int) (Time.time * _playbackFrequency) !=
                                            (int) ((Time.time - Time.deltaTime) * _playbackFrequency));
                    if (updateNow)
                    {
                        ss.ToMotorAgent(PlaybackTargetPlayer.MotorAgent);
                        // The motor agent is written first, then the transform, using the blend
                        // values from the "Playback settings" sliders.
                        ss.ToTransform(PlaybackTargetPlayer.NetObject, _blendDuration, _blendDeltaTime);
                    }
                }
            }
        }


    }

    protected override void OnImGuiUpdate()
    {
        SetScaledWindowDimensions(new Vector2(150, 150), new Vector2(400, 220), ImGuiCond.Appearing);


        // Reset every draw; it is set again from the slider's active state below.
        _isUserDraggingPlaybackTimeline = false;
        ImGui.Begin("Recordings");

        ImGui.Text("Status: " +
                   (IsRecording ? "recording " + GetPlayerNameForDropdown(RecordTargetPlayer) : "") +
                   " " +
                   (IsPlaying ? "playing " + GetPlayerNameForDropdown(PlaybackTargetPlayer) : ""));

        //draw timeline slider
        var playbackNormalizedTime = Mathf.Max(PlaybackTime - CharacterStateRecorder.SnapshotFirstTimestamp, 0);
        // The slider works in seconds since the first snapshot rather than absolute timestamps,
        // and is converted back after drawing.
        ImGui.PushID("SnapshotTimeline");
        // When markers exist, 40 pixels are left free for the "<" and ">" buttons drawn on the
        // same line.
        ImGui.SetNextItemWidth(TimelineMarkers.Count == 0 ? ImGui.GetContentRegionAvail().X : ImGui.GetContentRegionAvail().X - 40);
        ImGui.SliderFloat("", ref playbackNormalizedTime, 0, CharacterStateRecorder.SnapshotTimestampDuration);
        ImGui.PopID();
        // Read after PopID so that the queried item is still the slider.
        _isUserDraggingPlaybackTimeline = ImGui.IsItemActive();

        // While recording, the slider only displays. Otherwise its value is written back every
        // frame, so dragging it moves playback, and a time before the first snapshot is raised to
        // it.
        if (!IsRecording)
            PlaybackTime = playbackNormalizedTime + CharacterStateRecorder.SnapshotFirstTimestamp;

        //draw time indicators
        if (CharacterStateRecorder.StateSnapshots.Count>1)
        {
            var dataFirstTime = CharacterStateRecorder.StateSnapshots[0].Timestamp._timestamp;
            var dataLastTime = CharacterStateRecorder.StateSnapshots[CharacterStateRecorder.StateSnapshots.Count - 1].Timestamp._timestamp;

            Vector2 padMin = ImGui.GetItemRectMin();
            Vector2 padMax = ImGui.GetItemRectMax();
            var drawList = ImGui.GetWindowDrawList();

            // The grab's centre cannot reach either edge of the slider, so half of this offset is
            // inset on each side when converting between time and x.
            float gmsXOffset = ImGui.GetStyle().GrabMinSize + ImGui.GetStyle().ItemInnerSpacing.X;

            foreach (var marker in TimelineMarkers)
            {
                // Maps a marker time into the inset track. For example, with the slider spanning
                // x=100 to 500 and an offset of 20, a marker halfway through the data lands at 110
                // + 0.5 × 380 = 300.
                float x = padMin.x + (gmsXOffset / 2) + (marker - dataFirstTime) / (dataLastTime - dataFirstTime) * (padMax.x - padMin.x - gmsXOffset);
                // A packed ImGui colour with full alpha, drawing a red line.
                drawList.AddLine(new Vector2(x, padMin.y), new Vector2(x, padMax.y), 0xFF0000FF);
            }

            //if hovering over the timeline, mouse position is used to indicate the snapshot when you jump to. Draw a sphere there.
            if (ImGui.IsItemHovered() || _isUserDraggingPlaybackTimeline)
            {
                var colSphereStart = Color.blue;
                var colSphereMarker = Color.red;
                var colSphereProximity = Color.white;
                // The inverse of the marker mapping: the mouse x becomes a timestamp in the same
                // inset track.
                var t = dataFirstTime + (ImGui.GetMousePos().X - (padMin.x +(gmsXOffset/2))) * (dataLastTime-dataFirstTime) / (padMax.x - padMin.x - gmsXOffset);
                if (CharacterStateRecorder.StateSnapshots.TryFindPointsAtCustomTime(t, a => a.Timestamp._timestamp, out var foundIndexA, out var foundIndexB, out var lerp))
                {
                    DrawDebugSphere(Vector3.Lerp(CharacterStateRecorder.StateSnapshots[foundIndexA].TransformData.position,
                        CharacterStateRecorder.StateSnapshots[foundIndexB].TransformData.position, lerp), 1, colSphereStart);
                }

                foreach (var marker in TimelineMarkers)
                {
                    if (CharacterStateRecorder.StateSnapshots.TryFindPointsAtCustomTime(marker,
                        a => a.Timestamp._timestamp,
                        out foundIndexA, out foundIndexB, out lerp))
                    {
                        DrawDebugSphere(Vector3.Lerp(CharacterStateRecorder.StateSnapshots[foundIndexA].TransformData.position,
                            CharacterStateRecorder.StateSnapshots[foundIndexB].TransformData.position, lerp), 1, colSphereMarker);
                    }
                }
                
                //go through snapshots and tint snapshots closer to t, and draw a sample
                float lastTint = -0.2f;
                // Draws small path spheres at least 0.2 s of timestamp apart. Their colour runs
                // from blue at the hovered time t to white 3 s away, since Color.Lerp clamps its
                // factor.
                for (var i = 0; i < CharacterStateRecorder.StateSnapshots.Count; i++)
                {
                    if (CharacterStateRecorder.StateSnapshots[i].Timestamp._timestamp > lastTint + 0.2f) //add spacing between draws
                    {
                        Color thisColor = Color.Lerp(colSphereStart, colSphereProximity, Mathf.Abs(CharacterStateRecorder.StateSnapshots[i].Timestamp._timestamp - t) / 3);

                        DrawDebugSphere(CharacterStateRecorder.StateSnapshots[i].TransformData.position, 0.25f, thisColor);
                        lastTint = CharacterStateRecorder.StateSnapshots[i].Timestamp._timestamp;
                    }
                }


            }

            //draw little prev next buttons
            if (TimelineMarkers.Count > 0)
            {
                ImGui.SameLine();
                if (ImGui.Button("<")) //<button
                {
                    int foundIndex;
                    // Scans from the end for the last marker earlier than PlaybackTime, which is
                    // the previous one when the markers are ascending. If none is found, it wraps
                    // to the last marker.
                    for (foundIndex = TimelineMarkers.Count - 1; foundIndex >= 0; foundIndex--)
                    {
                        if (TimelineMarkers[foundIndex] < PlaybackTime)
                            break;
                    }

                    if (foundIndex == -1)
                        foundIndex = TimelineMarkers.Count - 1;

                    PlaybackTime = TimelineMarkers[foundIndex];
                }

                ImGui.SameLine();
                if (ImGui.Button(">")) //> button
                {
                    int foundIndex;
                    // Finds the first marker later than PlaybackTime and wraps to index 0 if none
                    // is found.
                    for (foundIndex = 0; foundIndex < TimelineMarkers.Count; foundIndex++)
                    {
                        if (TimelineMarkers[foundIndex] > PlaybackTime)
                            break;
                    }

                    if (foundIndex == TimelineMarkers.Count)
                        foundIndex = 0;

                    PlaybackTime = TimelineMarkers[foundIndex];
                }

            }
        }


        // Runs every draw, so clearing the selection falls back to the local player once it is
        // known.
        if (RecordTargetPlayer == null) //choose local player by default
            RecordTargetPlayer = _localCharacterController;

        ImGui.Text("Record:");
        ImGui.SameLine();
        ImGui.PushID("RecordPlayerSelector");
        DrawPlayerSelectorDropdown("Select player...", ref RecordTargetPlayer);
        ImGui.PopID();
        ImGui.SameLine();
        // Both toggles are exclusive. Starting a recording stops playback and clears earlier
        // snapshots before listeners are notified, while stopping keeps the data.
        if (ImGui.Button(IsRecording ? "Stop" : "Record"))
        {
            IsRecording = !IsRecording;
            IsPlaying = false;
            if (IsRecording)
            {
                CharacterStateRecorder.Clear();
                OnStartedRecording?.Invoke();
            }
        }

        ImGui.Text("Play:");
        ImGui.SameLine();
        ImGui.PushID("PlaybackPlayerSelector");
        DrawPlayerSelectorDropdown("Select player...", ref PlaybackTargetPlayer);
        ImGui.PopID();
        ImGui.SameLine();
        if (ImGui.Button(IsPlaying ? "Stop" : "Play"))
        {
            // Starting or stopping playback always ends any recording.
            IsPlaying = !IsPlaying;
            IsRecording = false;
        }

        ImGui.NewLine();

        // Shows the span by snapshot timestamps and by locally recorded time; these can differ.
        ImGui.Text("Length (by Timestamps): " +
                      CharacterStateRecorder.SnapshotTimestampDuration.ToString("F1") +
                      "s\nLocal Length (by recorded time): " +
                   CharacterStateRecorder.SnapshotLocalDuration.ToString("F1") + "s" +
                   $"\nNumSamples: {CharacterStateRecorder.StateSnapshots.Count}");
        if (ImGui.CollapsingHeader("Save/Load"))
        {
            //Load from Archive dropdown
            ImGui.SetNextItemWidth(ImGui.GetContentRegionAvail().X);
            ImGui.PushID("LoadArchiveDropdown");
            if (ImGui.BeginCombo("", "Load from Archive..."))
            {
                // Scanned once when the combo opens and cached; the cache is dropped while it is
                // closed, so each reopening rescans the folder.
                if (_cachedArchiveList == null)
                    _cachedArchiveList = CharacterStateRecorder.FindAllArchivesInArchiveRootFolder();

                foreach (var arc in _cachedArchiveList)
                {
                    if (ImGui.Selectable(arc))
                    {
                        Stopwatch sw = Stopwatch.StartNew();

                        // On success the snapshots are replaced, then the level variants are
                        // applied, and only then is OnLoadedArchive raised. On failure, only the
                        // message is shown.
                        if (CharacterStateRecorder.SavedArchive.LoadFromFile(arc,
                            out var archiveData, out var exception))
                        {
                            CharacterStateRecorder.LoadFromArchive(archiveData);
                            TryLoadLevelVariantsFromArchive(archiveData);

                            _lastArchiveActivityLog = $"Loaded archive {arc}. Load took {sw.ElapsedMilliseconds}ms"; 
                            
                            OnLoadedArchive?.Invoke();
                        }
                        else
                        {
                            _lastArchiveActivityLog = $"Error loading archive: {exception.Message}";
                        }
                    }
                }

                ImGui.EndCombo();
            }
            else
            {
                _cachedArchiveList = null;
            }
            ImGui.PopID();

            //Save to Archive input
            ImGui.Text("Archive name:");
            ImGui.PushID("ArchiveNameBox");
            ImGui.InputText("", ref _outputArchiveName, 256);
            ImGui.PopID();
            if (ImGui.Button("Save to Archive"))
            {
                // The typed name goes through the recorder to build the file name, and that result
                // is shown in the log message.
                var filename = CharacterStateRecorder.GenerateArchiveFilename(_outputArchiveName);
                Stopwatch sw = Stopwatch.StartNew();
                if (CharacterStateRecorder.SaveToArchiveFile(filename))
                {
                    _lastArchiveActivityLog =
                        $"Archive saved to {CharacterStateRecorder.RecordingsFolder}/{filename}.\nSave took {sw.ElapsedMilliseconds}ms";
                }
                else
                {
                    _lastArchiveActivityLog = $"Error saving archive. Insert more useful error here.";
                }
            }

            //Open archive folder button
            if (ImGui.Button("Open archive folder"))
            {
                // Opens Windows Explorer rooted at the recordings folder, with forward slashes
                // converted because Explorer expects backslashes.
                Process.Start("explorer.exe",
                    $"/root,{CharacterStateRecorder.RecordingsFolder.Replace("/", "\\")}");
            }

            ImGui.TextWrapped(_lastArchiveActivityLog);

        }

        if (ImGui.CollapsingHeader("Recording settings"))
        {
            // A property cannot be passed by ref, so the slider edits a local that is then copied
            // back.
            int tempInt = CharacterStateRecorder.MaxSamplesPerSecond;
            ImGui.SliderInt("Sample Rate Clamp", ref tempInt, 0, 120);
            CharacterStateRecorder.MaxSamplesPerSecond = tempInt;
        }

        // The header is only offered when a playback target is selected, since these values only
        // affect applying to it.
        if (PlaybackTargetPlayer != null && ImGui.CollapsingHeader("Playback settings"))
        {
            ImGui.SliderFloat("Blend duration", ref _blendDuration, 0, 1);
            ImGui.SliderFloat("Blend delta time", ref _blendDeltaTime, 0, 1);
            ImGui.SliderInt("Playback frequency", ref _playbackFrequency, 0, 120);
        }

        ImGui.End();
    }

    /// <summary>
    /// Stores the local character so Update and the record selector can default to it.
    /// </summary>
    private void OnLocalPlayerInitialized(OnLocalPlayerInitialized obj)
    {
        _localCharacterController = obj.Character;
    }

    /// <summary>
    /// For each set-switcher mapping in the level, finds the archive entry with the same CMSKey. It
    /// then finds the set whose holder name matches the archived name, or a null holder when the
    /// archived name is empty, and activates that set if it differs from the one currently active.
    /// Archive entries with no matching mapping are ignored.
    /// </summary>
    private void TryLoadLevelVariantsFromArchive(CharacterStateRecorder.SavedArchive archiveData)
    {
        var setSwitcherData = archiveData.Level.SetSwitchers;
        if (setSwitcherData != null)
        {
            //find LevelSwitchablesManager (if we have one in our level)
            var levelSwitchablesManager = FindObjectOfType<LevelSwitchablesManager>();
            if (levelSwitchablesManager)
            {
                //there's a level switchables manager, and the archive had data on what to switch our set switchers to!
                foreach (var map in levelSwitchablesManager.SetSwitcherMappings) //handles 0 mappings
                {
                    var dataIdx = -1;
                    for (var i = 0; i < setSwitcherData.Length; i++)
                    {
                        if (setSwitcherData[i].CMSKey == map.CMSKey)
                        {
                            dataIdx = i;
                            break;
                        }
                    }

                    // The mapping is skipped when the archive has no entry for it, its switcher is
                    // missing or destroyed, or it has no set list.
                    if (dataIdx != -1 && map.SetSwitcher && map.SetSwitcher.SwitchableSetMappings != null)
                    {
                        GameObject archiveSwitchSet = null;
                        GameObject currentSwitchSet = null;
                        var currentSwitchIdx = -1;

                        // If several sets are active or match, the last one in the list wins for
                        // both the current and the archived set.
                        for (var i = 0; i < map.SetSwitcher.SwitchableSetMappings.Length; i++)
                        {
                            GameObject set = map.SetSwitcher.SwitchableSetMappings[i].SwitchableSetHolder;
                            if (set != null && set.activeSelf)
                            {
                                currentSwitchSet = set;
                            }
                            //if archive switch set is null, that means "go to defaults"
                            if (set == null && string.IsNullOrEmpty(setSwitcherData[dataIdx].ActivatedSet))
                            {
                                archiveSwitchSet = set;
                                currentSwitchIdx = i;
                            }
                            else if (set != null && set.name == setSwitcherData[dataIdx].ActivatedSet)
                            {
                                archiveSwitchSet = set;
                                currentSwitchIdx = i;
                            }
                        }

                        // The active set is deactivated before ActivateSet is called with the
                        // matched index, which is -1 if nothing matched.
                        if (currentSwitchSet != archiveSwitchSet)
                        {
                            if (currentSwitchSet)
                                currentSwitchSet.SetActive(false);
                            map.SetSwitcher.ActivateSet(currentSwitchIdx);
                        }

                    }
                }
                
            }
        }
    }
}
