/*
 * Holds one instance of every motor task type in a fixed order, and compares or copies them
 * against another collection with the same layout. The static constructor sets up a type-to-enum
 * table and a parallel importance table. CreateMotorTasks builds the tasks in that order, and the
 * change methods walk both arrays by index. They report the highest SnapshotChange of any task
 * that differed.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using MIVAREX.Utility;
using Object = UnityEngine.Object;

namespace FG.Common.Character.MotorSystem
{
    public class MotorTaskCollection
    {
        private static OrderedDictionary _motorTaskTypes;

        //Which motor tasks are more important to the network.
        private static SnapshotChange[] _motorTaskImportance;
        private static SnapshotChange _forcedSyncImportance;

        /// <summary>
        /// Indexed in dictionary insertion order. GetTask reads it by casting the MotorTaskType to
        /// int, so every enum value must equal its type's insertion position.
        /// </summary>
        public readonly MotorTask[] MotorTasks = null;

        public MotorTaskCollection()
        {
            MotorTasks = CreateMotorTasks();
        }

        static MotorTaskCollection()
        {
            // Should never have two types of motor tasks the same index
            OrderedDictionary motorTaskTypes = new OrderedDictionary();
            motorTaskTypes.Add(typeof(MotorTaskDive), MotorTaskType.Dive);
            motorTaskTypes.Add(typeof(MotorTaskJump), MotorTaskType.Jump);
            motorTaskTypes.Add(typeof(MotorTaskMove), MotorTaskType.Move);
            motorTaskTypes.Add(typeof(MotorTaskGrab), MotorTaskType.Grab);
            motorTaskTypes.Add(typeof(MotorTaskCarry), MotorTaskType.Carry);
            motorTaskTypes.Add(typeof(MotorTaskEmote), MotorTaskType.Emote);
            motorTaskTypes.Add(typeof(MotorTaskRagdoll), MotorTaskType.Ragdoll);
            motorTaskTypes.Add(typeof(MotorTaskNoClip), MotorTaskType.NoClip);
            motorTaskTypes.Add(typeof(MotorTaskPortal), MotorTaskType.Portal);
            motorTaskTypes.Add(typeof(MotorTaskEquipPowerup), MotorTaskType.EquipPowerup);
            motorTaskTypes.Add(typeof(MotorTaskActivatePowerup), MotorTaskType.ActivatePowerup);

            _motorTaskTypes = motorTaskTypes;

            // This must be changed when a new motor task is added. This must always match the size of the number of motor tasks.
            _motorTaskImportance = new SnapshotChange[]
            {
                SnapshotChange.Important,
                SnapshotChange.Important,
                SnapshotChange.Unimportant,
                SnapshotChange.Urgent,
                SnapshotChange.Important,
                SnapshotChange.Urgent,
                SnapshotChange.Important,
                SnapshotChange.Unimportant,
                SnapshotChange.Urgent,
                SnapshotChange.Urgent,
                SnapshotChange.Important
            };

            // Used when a task reports no change but is requested and asks for sync while active.
            // Such a task still pushes the result to at least this level.
            _forcedSyncImportance = SnapshotChange.Unimportant;
        }

        public static MotorTask[] CreateMotorTasks()
        {
            MotorTask[] motorTasks = new MotorTask[_motorTaskTypes.Count];

            int tasksIndex = 0;
            foreach (var motorTaskType in _motorTaskTypes)
            {
                // Activator.CreateInstance needs each registered type to have a public
                // parameterless constructor.
                motorTasks[tasksIndex] = (MotorTask)Activator.CreateInstance((Type)((DictionaryEntry)motorTaskType).Key);
                motorTasks[tasksIndex].taskType = (MotorTaskType)((DictionaryEntry)motorTaskType).Value;
                tasksIndex++;
            }

            return motorTasks;
        }

        public SnapshotChange GetChangesAndImportanceLevel(MotorTask[] toCollection)
        {
            GDbg.assert(MotorTasks.Length == toCollection.Length, "Motor task collections should all have the same number of items!");

            SnapshotChange importance = SnapshotChange.None;
            for (int i = 0; i < MotorTasks.Length; i++)
            {
                MotorTask fromTask = MotorTasks[i];

                // CopyChangesTo writes this collection's values into toCollection, so this call
                // both detects the changes and applies them.
                if (fromTask.CopyChangesTo(toCollection[i], out var overrideSnapshotChange))
                {
                    SnapshotChange change = _motorTaskImportance[i];

                    // A larger override replaces the table value here; a smaller one is ignored.
                    if (overrideSnapshotChange.HasValue && overrideSnapshotChange.Value > change)
                        change = overrideSnapshotChange.Value;

                    importance = change > importance ? change : importance;
                }
                else if (fromTask.ForceNetworkSyncWhileActive && fromTask.isRequested)
                    importance = _forcedSyncImportance > importance ? _forcedSyncImportance : importance;
            }

            // If no task changed and none forced a sync, the result stays SnapshotChange.None.
            return importance;
        }

        public bool CopyChangesFrom(MotorTask[] fromCollection)
        {
            CopyChangesFrom(fromCollection, out var change);
            // True when any task differed from fromCollection, after those values have been copied
            // into this collection.
            return change != SnapshotChange.None;
        }

        public void CopyChangesFrom(MotorTask[] fromCollection, out SnapshotChange change)
        {
            GDbg.assert(MotorTasks.Length == fromCollection.Length, "Motor task collections should all have the same number of items!");

            change = SnapshotChange.None;
            for (int i = 0; i < MotorTasks.Length; i++)
            {
                if (fromCollection[i].CopyChangesTo(MotorTasks[i], out var overrideSnapshotChange))
                {
                    // Unlike GetChangesAndImportanceLevel, an override here replaces the table
                    // value even when it is smaller.
                    SnapshotChange importance = overrideSnapshotChange ?? _motorTaskImportance[i];
                    change = importance > change ? importance : change;
                }
            }
        }

        public T GetTask<T>() where T : MotorTask
        {
            // Indexing the OrderedDictionary by Type returns the enum boxed as an object, which is
            // unboxed here. A type that isn't registered gives null, and the unboxing cast throws.
            MotorTaskType taskType = (MotorTaskType)_motorTaskTypes[typeof(T)];

            return (T)GetTask(taskType);
        }

        private MotorTask GetTask(MotorTaskType taskType)
        {
            return MotorTasks[(int)taskType];
        }
    }
}
