/*
 * Records a timeline of NetMotorAgentStateSnapshot values, each stamped with a local time, and
 * derives estimated velocities and forces from it in parallel time-sorted data sets.
 * TryAddStateSnapshot inserts a snapshot, then estimates velocity from positions over the last 0.1
 * seconds and force from those velocities over the same window, so the derived sets only gain
 * points once enough history exists. SaveToArchive packs the snapshots, their times and the active
 * level sets into a SavedArchive, which reads and writes JSON files in the recordings folder.
 * LoadFromArchive decodes the snapshots again and can rebuild the derived sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public class CharacterStateRecorder
    {
        public const string FileExtension = "fgr";
        /// <summary>
        /// The directory of Application.consoleLogPath with /PlayerRecordings appended, recomputed
        /// on every access; only SaveToFile creates it.
        /// </summary>
        public static string RecordingsFolder => Path.GetDirectoryName(Application.consoleLogPath) + "/PlayerRecordings";

        /// <summary>
        /// JSON form of a recording. The snapshots travel as one Base64 string, and their local
        /// times are kept separately in SerializedSnapshotTimes at matching indices.
        /// </summary>
        [Serializable]
        public struct SavedArchive
        {
            [Serializable]
            public struct HeaderData
            {
                public const int CurrentVersion = 1;
                public int Version;
            }

            [Serializable]
            public struct LevelData
            {
                public string LevelName;
                public SetSwitcherData[] SetSwitchers;
            }

            [Serializable]
            public struct SetSwitcherData
            {
                public string CMSKey;
                public string ActivatedSet;
            }

            public HeaderData Header;
            public LevelData Level;
            /// <summary>
            /// Local time of the first snapshot and the span to the last; both are 0 for an empty
            /// recording.
            /// </summary>
            public float StartTime;
            public float Duration;
            public string SerializedSnapshotData;
            public float[] SerializedSnapshotTimes;

            /// <summary>
            /// Always reads from RecordingsFolder. Returns false with the exception set when the
            /// file is missing, unreadable, not valid JSON or of another version. A missing file is
            /// logged as ordinary output and other failures as errors, and autoLogExceptions false
            /// silences both. On success outException is null.
            /// </summary>
            public static bool LoadFromFile(string filename, out SavedArchive outArchive, out Exception outException, bool autoLogExceptions = true)
            {
                // Strips the extension so it is not doubled when appended below; "run.fgr" and
                // "run" both resolve to RecordingsFolder/run.fgr.
                if (filename.EndsWith(".fgr")) filename = filename.Replace(".fgr", ""); 
                string path       = RecordingsFolder + "/" + filename + "." + CharacterStateRecorder.FileExtension;
                outArchive        = default;
                try
                {
                    string json = File.ReadAllText(path);
                    outArchive = JsonUtility.FromJson<SavedArchive>(json);
                }
                catch (FileNotFoundException e)
                {
                    if (autoLogExceptions)
                    {
                        GDbg.DebugLog($"[{nameof(SavedArchive)}.[{nameof(LoadFromFile)}] Error loading {filename}: not found\n{e.StackTrace}");
                    }
                    outException = e;
                    return false;
                }
                catch (Exception e)
                {
                    if (autoLogExceptions)
                    {
                        GDbg.DebugLogError($"[{nameof(SavedArchive)}.[{nameof(LoadFromFile)}] Error loading file: {e.Message}\n{e.StackTrace}");
                    }
                    outException = e;
                    return false;
                }

                // A JSON body without a header leaves Version at its default 0 and is rejected
                // here as well.
                if (outArchive.Header.Version != HeaderData.CurrentVersion)
                {
                    string errorMessage =
                        $"[{nameof(SavedArchive)}.[{nameof(LoadFromFile)}] Recording '{filename}' did not load correctly or had invalid version number {outArchive.Header.Version}";
                    if (autoLogExceptions)
                    {
                        GDbg.DebugLogError(errorMessage);
                    }

                    outException = new InvalidDataException("");
                    return false;
                }

                outException = null;
                return true;
            }

            /// <summary>
            /// Writes this archive as JSON into RecordingsFolder, creating the folder if needed and
            /// overwriting any file of the same name. Errors are caught and returned through
            /// outException rather than thrown.
            /// </summary>
            public bool SaveToFile(string filename, out Exception outException, bool autoLogExceptions = true)
            {
                if (filename.EndsWith(".fgr")) filename = filename.Replace(".fgr", ""); 
                try
                {
                    if (!Directory.Exists(RecordingsFolder))
                    {
                        Directory.CreateDirectory(RecordingsFolder);
                    }
                    string path = RecordingsFolder + "/" + filename + "." + CharacterStateRecorder.FileExtension;
                    File.WriteAllText(path, JsonUtility.ToJson(this));
                }
                catch (Exception e)
                {
                    if (autoLogExceptions)
                    {
                        GDbg.DebugLogError($"[{nameof(SavedArchive)}.[{nameof(LoadFromFile)}] Error saving file: {e.Message}\n{e.StackTrace}");
                    }
                    outException = e;
                    return false;
                }

                outException = null;
                return true;
            }
        }

        /// <summary>
        /// DataSet orders its points by this time.
        /// </summary>
        public struct DataPoint<T>
        {
            public T value;
            public float time;

            public DataPoint(in T inValue, float inTime)
            {
                value = inValue;
                time  = inTime;
            }
        }

        /// <summary>
        /// Keeps its points in ascending time order through Insert, and the lookups below depend on
        /// that order; code that adds to data directly must preserve it itself.
        /// </summary>
        public class DataSet<T>
        {
            public List<DataPoint<T>> data { get; private set; } = new List<DataPoint<T>>(512);

            public T this[int index]
            {
                get => data[index].value;
                // Replaces only the value, so the point keeps its time and the ordering is
                // unaffected.
                set => data[index] = new DataPoint<T>(in value, data[index].time);
            }

            public int Count => data.Count;

            public float LatestTime => data.Count > 0 ? data[data.Count - 1].time : 0;

            /// <summary>
            /// Scans back from the newest point for the last one not later than time and inserts
            /// after it. Appending in order therefore costs one comparison, and equal times keep
            /// their insertion order. E.g. times [1, 2, 3] with time 2 stop at index 1 and insert
            /// at 2, giving [1, 2, 2, 3]; time 0.5 matches nothing and goes to index 0.
            /// </summary>
            public void Insert(in T value, float time)
            {
                // Keep sorted
                int index = 0;
                for (int i = data.Count - 1; i >= 0; i--)
                {
                    if (data[i].time <= time)
                    {
                        index = i + 1;
                        break;
                    }
                }
                data.Insert(index, new DataPoint<T>(in value, time));
            }

            public void Clear()
            {
                data.Clear();
            }

            /// <summary>
            /// Finds the two points around time and the blend between them, for use with Lerp. A
            /// time at or after the newest point clamps to that point with blend 0. A time before
            /// the oldest point, or an empty set, returns false with both indices at -1. E.g. times
            /// [0, 1, 2] and time 1.5: the loop stops at index 1, giving prev 1, next 2 and blend
            /// (1.5 - 1) / (2 - 1) = 0.5.
            /// </summary>
            public bool TryFindPointsAtTime(float time, out int prevIndex, out int nextIndex, out float blendFactor)
            {
                if (data.Count > 0 && data[data.Count - 1].time <= time)
                {
                    nextIndex = prevIndex = data.Count - 1;
                    blendFactor = 0;
                    return true;
                }
                else
                {
                    // Starts at the second-newest point because the newest was handled above, so i
                    // + 1 is always in range.
                    for (int i = data.Count - 2; i >= 0; --i)
                    {
                        if (data[i].time <= time)
                        {
                            prevIndex   = i;
                            nextIndex   = i + 1;
                            blendFactor = (time - data[i].time) / (data[i+1].time - data[i].time);
                            return true;
                        }
                    }
                }

                nextIndex = prevIndex = -1;
                blendFactor = 0;
                return false;
            }

            /// <summary>
            /// Same search, but each point's time is read from its value with dataTimeGetter; the
            /// values must be ascending by that time for the backward scan to find the right pair.
            /// </summary>
            public bool TryFindPointsAtCustomTime(float time, Func<T, float> dataTimeGetter, out int prevIndex, out int nextIndex, out float blendFactor)
            {
                if (data.Count > 0 && dataTimeGetter(data[data.Count - 1].value) <= time)
                {
                    nextIndex = prevIndex = data.Count - 1;
                    blendFactor = 0;
                    return true;
                }
                else
                {
                    for (int i = data.Count - 2; i >= 0; --i)
                    {
                        float foundTime = dataTimeGetter(data[i].value);
                        if (foundTime <= time)
                        {
                            float nextFoundTime = i < (data.Count - 1) ? dataTimeGetter(data[i + 1].value) : 0;
                            prevIndex   = i;
                            nextIndex   = i + 1;
                            blendFactor = (time - foundTime) / (nextFoundTime - foundTime);
                            return true;
                        }
                    }
                }

                nextIndex = prevIndex = -1;
                blendFactor = 0;
                return false;
            }

            /// <summary>
            /// Drops every point earlier than time and keeps points exactly at it. E.g. times [0,
            /// 1, 2, 3] with time 1.5 stop at index 2 and remove the first two; a time past the
            /// newest point empties the set.
            /// </summary>
            public void TrimOlder(float time)
            {
                int index = 0;
                for (index = 0; index < data.Count; ++index)
                {
                    if (data[index].time >= time)
                    {
                        break;
                    }
                }

                if (index > 0)
                {
                    data.RemoveRange(0, index);
                }
            }
        }

        /// <param name="MaxSamplesPerSecond">0 means unlimited</param>
        public int MaxSamplesPerSecond = 0;

        /// <summary>
        /// Uses the snapshots' own Timestamp values, whereas SnapshotLocalDuration uses the times
        /// they were inserted with; both are 0 when there are no snapshots.
        /// </summary>
        public float SnapshotTimestampDuration => StateSnapshots.Count > 0 ? StateSnapshots[StateSnapshots.Count - 1].Timestamp._timestamp - StateSnapshots[0].Timestamp._timestamp : 0;
        public float SnapshotLocalDuration => StateSnapshots.Count > 0 ? StateSnapshots.data[StateSnapshots.Count - 1].time - StateSnapshots.data[0].time : 0;
        public float SnapshotFirstTimestamp => StateSnapshots.Count > 0 ? StateSnapshots[0].Timestamp._timestamp : 0;
        public float SnapshotLastTimestamp => StateSnapshots.Count > 0 ? StateSnapshots[StateSnapshots.Count - 1].Timestamp._timestamp : 0;
        public float SnapshotFirstLocalTime => StateSnapshots.Count > 0 ? StateSnapshots.data[0].time : 0;
        public float SnapshotLastLocalTime => StateSnapshots.Count > 0 ? StateSnapshots.data[StateSnapshots.Count - 1].time : 0;

        /// <summary>
        /// Filled alongside StateSnapshots by TryAddStateSnapshot or rebuilt by
        /// RecalculateAdditionalMetrics. They share the snapshot times but can start later, because
        /// early snapshots lack a full window of history.
        /// </summary>
        public readonly DataSet<Vector3> EstimatedVelocities         = new DataSet<Vector3>();
        public readonly DataSet<Vector3> EstimatedForces             = new DataSet<Vector3>();
        public readonly DataSet<float>   EstimatedVelocityMagnitudes = new DataSet<float>();
        public readonly DataSet<float>   EstimatedForceMagnitudes    = new DataSet<float>();
        public readonly DataSet<NetMotorAgentStateSnapshot> StateSnapshots = new DataSet<NetMotorAgentStateSnapshot>();

        /// <summary>
        /// Interpolates the set at time and at time - sampleTimeLength and divides the difference
        /// by the window. E.g. 0 at t 1.0 and 0.5 at t 1.1 with a 0.1 window give 0.5 / 0.1 = 5 per
        /// second. Fails on an empty set, a window that is not positive, or a window start before
        /// the oldest point.
        /// </summary>
        public static bool TryCalculateVelocityAtTime(DataSet<Vector3> dataSet, float time, float sampleTimeLength, out Vector3 velocity)
        {
            if (dataSet.Count > 0 && sampleTimeLength > 0)
            {
                int   prevIdx, nextIdx;
                float blendFactor;
                if (dataSet.TryFindPointsAtTime(time - sampleTimeLength, out prevIdx, out nextIdx, out blendFactor))
                {
                    int   prevIdx1, nextIdx1;
                    float blendFactor1;
                    if (dataSet.TryFindPointsAtTime(time, out prevIdx1, out nextIdx1, out blendFactor1))
                    {
                        velocity = (Vector3.Lerp(dataSet[prevIdx1], dataSet[nextIdx1], blendFactor1) - Vector3.Lerp(dataSet[prevIdx], dataSet[nextIdx], blendFactor)) / sampleTimeLength;
                        return true;
                    }
                }
            }

            velocity = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Rejects a snapshot whose time bucket is already taken. Otherwise it derives velocity
        /// from positions first and force from the velocity set second, so the force at this time
        /// can use the velocity just added.
        /// </summary>
        public bool TryAddStateSnapshot(NetMotorAgentStateSnapshot netMotorAgentStateSnapshot, float time)
        {
            if (!CanAddStateSnapshot(time))
            {
                return false;
            }

            StateSnapshots.Insert(in netMotorAgentStateSnapshot, time);

            // Width in seconds of the window that both estimates measure over.
            const float Tiny_Cheats_Max_Speed_Fudge_Time = 0.1f;

            bool foundPositionSample = TryCalculateVelocityAtTimeGeneric(StateSnapshots, snapshot => snapshot.TransformData.position, time, Tiny_Cheats_Max_Speed_Fudge_Time, out Vector3 calculatedVelocity);
            if (foundPositionSample)
            {
                EstimatedVelocities.Insert(in calculatedVelocity, time);
                EstimatedVelocityMagnitudes.Insert(calculatedVelocity.magnitude, time);
            }

            bool foundVelocitySample = TryCalculateVelocityAtTime(EstimatedVelocities, time, Tiny_Cheats_Max_Speed_Fudge_Time, out Vector3 calculatedForce);
            if (foundVelocitySample)
            {
                EstimatedForces.Insert(in calculatedForce, time);
                EstimatedForceMagnitudes.Insert(calculatedForce.magnitude, time);
            }

            return true;
        }

        /// <summary>
        /// Divides time into buckets of 1 / MaxSamplesPerSecond and refuses a time in the newest
        /// snapshot's bucket. E.g. with 10 per second and a newest time of 1.23 (bucket 12), 1.28
        /// is refused and 1.31 (bucket 13) is accepted. Only the newest snapshot is compared.
        /// </summary>
        public bool CanAddStateSnapshot(float time)
        {
            if (MaxSamplesPerSecond != 0 && StateSnapshots.Count > 0 && (int) (StateSnapshots.data[StateSnapshots.Count-1].time * MaxSamplesPerSecond) == (int) (time * MaxSamplesPerSecond))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same estimate as TryCalculateVelocityAtTime, taking the vector from each value with
        /// vectorGetter.
        /// </summary>
        public static bool TryCalculateVelocityAtTimeGeneric<T>(DataSet<T> dataSet, Func<T, Vector3> vectorGetter, float time, float sampleTimeLength, out Vector3 velocity)
        {
            if (dataSet.Count > 0 && sampleTimeLength > 0)
            {
                int   prevIdx, nextIdx;
                float blendFactor;
                if (dataSet.TryFindPointsAtTime(time - sampleTimeLength, out prevIdx, out nextIdx, out blendFactor))
                {
                    int   prevIdx1, nextIdx1;
                    float blendFactor1;
                    if (dataSet.TryFindPointsAtTime(time, out prevIdx1, out nextIdx1, out blendFactor1))
                    {
                        velocity = (Vector3.Lerp(vectorGetter(dataSet[prevIdx1]), vectorGetter(dataSet[nextIdx1]), blendFactor1) -
                                    Vector3.Lerp(vectorGetter(dataSet[prevIdx]), vectorGetter(dataSet[nextIdx]), blendFactor)) / sampleTimeLength;
                        return true;
                    }
                }
            }

            velocity = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Combines the optional prefix with the current local time to the millisecond, then
        /// appends _0, _1 and so on until no such file exists in RecordingsFolder. The result
        /// includes .fgr, which SaveToFile and LoadFromFile strip again.
        /// </summary>
        public static string GenerateArchiveFilename(string extraNameInfo)
        {
            string dateTime = DateTime.Now.ToString("yy-MM-dd_h-mm-ss_fff");
            string baseName = string.IsNullOrEmpty(extraNameInfo) ? dateTime : $"{extraNameInfo}_{dateTime}";
            string filename = baseName;
            int    idx      = 0;
            while (File.Exists(RecordingsFolder + "/" + filename + "." + CharacterStateRecorder.FileExtension))
            {
                filename = string.Format("{0}_{1}", baseName, idx);
                ++idx;
            }
            return filename + "." + CharacterStateRecorder.FileExtension;
        }

        /// <summary>
        /// Always returns true. Snapshots are serialized back to back into one writer and the whole
        /// buffer is Base64-encoded, so they can only be split again by reading them in order.
        /// </summary>
        public bool SaveToArchive(out SavedArchive archive)
        {
            archive = default;
            archive.Header.Version = SavedArchive.HeaderData.CurrentVersion;
            
            // With no LevelSwitchablesManager in the scene, the archive still saves with an empty
            // SetSwitchers array.
            LevelSwitchablesManager levelSwitcherManager = UnityEngine.Object.FindObjectOfType<LevelSwitchablesManager>();
            List<SavedArchive.SetSwitcherData> switchableDataList = new List<SavedArchive.SetSwitcherData>();
            archive.Level.LevelName = GameStateView.Instance.GameLevelName;

            if (levelSwitcherManager)
            {
                foreach (var switcher in levelSwitcherManager.SetSwitcherMappings)
                {
                    if (switcher.SetSwitcher)
                    {
                        string activatedSetName = "";
                        // If several mappings are active the last one wins; if none is active the
                        // empty name is stored.
                        foreach (var mapping in switcher.SetSwitcher.SwitchableSetMappings)
                        {
                            if (mapping.SwitchableSetHolder && mapping.SwitchableSetHolder.activeSelf)
                            {
                                activatedSetName = mapping.SwitchableSetHolder.name;
                            }
                        }
                        switchableDataList.Add(new SavedArchive.SetSwitcherData
                        {
                            CMSKey = switcher.CMSKey,
                            ActivatedSet = activatedSetName, // We're just storing by the level set game-object names - not the MIVAREX Net IDs - since they may not always match
                        });
                    }
                }
            }

            archive.Level.SetSwitchers = switchableDataList.ToArray();

            archive.StartTime = StateSnapshots.Count > 0 ? StateSnapshots.data[0].time : 0;
            archive.Duration = StateSnapshots.Count > 0 ? StateSnapshots.data[StateSnapshots.Count - 1].time - StateSnapshots.data[0].time : 0;
            // A parallel array indexed like the serialized snapshots, because the snapshot bytes
            // do not carry the local time.
            archive.SerializedSnapshotTimes = new float[StateSnapshots.Count];
            NetworkWriter writer = new NetworkWriter();
            for (int i = 0; i < StateSnapshots.Count; ++i)
            {
                StateSnapshots[i].Serialize(writer);
                archive.SerializedSnapshotTimes[i] = StateSnapshots.data[i].time;
            }

            archive.SerializedSnapshotData = Convert.ToBase64String(writer.ToArray());

            return true;
        }

        public bool SaveToArchiveFile(string filename)
        {
            if (!SaveToArchive(out SavedArchive archive))
            {
                return false;
            }

            return archive.SaveToFile(filename, out _);
        }

        /// <summary>
        /// Decodes into a temporary set first, so a bad archive returns false and leaves the
        /// current recording untouched. Points are added in stored order without re-sorting.
        /// </summary>
        public bool LoadFromArchive(in SavedArchive archive, bool autoCalculateAdditionalMetrics = true)
        {
            DataSet<NetMotorAgentStateSnapshot> loadedStateSnapshots = new DataSet<NetMotorAgentStateSnapshot>();
            try
            {
                byte[]        bytes   = Convert.FromBase64String(archive.SerializedSnapshotData);
                NetworkReader reader  = new NetworkReader(bytes);
                int           counter = 0;
                while (reader.Position < reader.Length)
                {
                    uint position = reader.Position;
                    NetMotorAgentStateSnapshot snapshot = new NetMotorAgentStateSnapshot();
                    snapshot.Deserialize(reader);
                    // An archive with fewer times than snapshots throws here, and the catch below
                    // turns that into false.
                    loadedStateSnapshots.data.Add(new DataPoint<NetMotorAgentStateSnapshot>(snapshot, archive.SerializedSnapshotTimes[counter]));
                    ++counter;
                    
                    // A snapshot that consumed no bytes would make the loop run forever, so it is
                    // treated as corrupt data.
                    if (position == reader.Position)
                    {
                        throw new InvalidDataException();
                    }
                }
            }
            catch (Exception e)
            {
                GDbg.DebugLogError(e.Message);
                return false;
            }

            // Also empties the derived sets, so without autoCalculateAdditionalMetrics they stay
            // empty until RecalculateAdditionalMetrics runs.
            Clear();
            StateSnapshots.data.AddRange(loadedStateSnapshots.data);

            if (autoCalculateAdditionalMetrics)
            {
                RecalculateAdditionalMetrics();
            }

            return true;
        }

        public bool LoadFromArchiveFile(string filename, bool autoCalculateAdditionalMetrics = true)
        {
            if (!SavedArchive.LoadFromFile(filename, out SavedArchive archive, out _)) return false;
            return LoadFromArchive(in archive, autoCalculateAdditionalMetrics);
        }

        /// <summary>
        /// Returns the extension-less names of every file in RecordingsFolder, whatever its
        /// extension, or an empty array when the folder does not exist.
        /// </summary>
        public string[] FindAllArchivesInArchiveRootFolder()
        {
            if (!Directory.Exists(RecordingsFolder))
            {
                return Array.Empty<string>();
            }

            string[] filenames = Directory.GetFiles(RecordingsFolder);
            for (int i = 0; i < filenames.Length; ++i)
            {
                filenames[i] = Path.GetFileNameWithoutExtension(filenames[i]);
            }
            return filenames;
        }

        /// <summary>
        /// Replays at each snapshot time the same two estimates TryAddStateSnapshot makes, with the
        /// same 0.1-second window. Each velocity is inserted before the force at that time is
        /// computed, because the force reads the velocity set.
        /// </summary>
        public void RecalculateAdditionalMetrics()
        {
            EstimatedForces.Clear();
            EstimatedVelocities.Clear();
            EstimatedForceMagnitudes.Clear();
            EstimatedVelocityMagnitudes.Clear();
            for (int i = 0; i < StateSnapshots.Count; ++i)
            {
                float time = StateSnapshots.data[i].time;
                if (TryCalculateVelocityAtTimeGeneric(StateSnapshots, snapshot => snapshot.TransformData.position, time, 0.1f, out Vector3 velocity))
                {
                    EstimatedVelocities.Insert(in velocity, time);
                    EstimatedVelocityMagnitudes.Insert(velocity.magnitude, time);
                }

                if (TryCalculateVelocityAtTime(EstimatedVelocities, time, 0.1f, out Vector3 force))
                {
                    EstimatedForces.Insert(in force, time);
                    EstimatedForceMagnitudes.Insert(force.magnitude, time);
                }
            }
        }

        /// <summary>
        /// MaxSamplesPerSecond is kept.
        /// </summary>
        public void Clear()
        {
            EstimatedForces.Clear();
            EstimatedVelocities.Clear();
            EstimatedForceMagnitudes.Clear();
            EstimatedVelocityMagnitudes.Clear();
            StateSnapshots.Clear();
        }
    }
}
