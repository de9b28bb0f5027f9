/*
 * Holds the rounds a show can draw from, as an array of stages that each wrap one round plus rules
 * on which stage numbers it may appear at. GetAllPossibleRoundsForStage filters the stages through
 * CanBeAtStage's allow list and deny list. For user-made levels, a template pool is cloned into a
 * single-stage pool whose stage and round are cloned in turn. That pool is registered in the
 * loader's pool table and later removed along with its round.
 */
using System;
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    public class RoundPoolsData : Dictionary<string, RoundPool>
    {
    }

    /// <summary>
    /// RoundPool holds the rounds that players may play.
    /// </summary>
    [Serializable]
    [CMSGroup("levels_roundpool", false)]
    public class RoundPool : CMSDataGroup
    {
        #region UGC
        /// <summary>
        /// Clones the template shallowly and keeps only its first stage, itself cloned with a new
        /// UGC round. If that stage or its round is missing, an error is logged, but the clone
        /// keeps the template's Stages array and is still registered.
        /// </summary>
        public static RoundPool CreateInstanceForUGC(LevelInfoDto levelInfoDto, RoundPool template)
        {
            RoundPool newRoundPool = (RoundPool)template.MemberwiseClone();

            newRoundPool.Id = UGCTemplateManager.GetIDFromLevelInfo(levelInfoDto);

            if (template.Stages.Length < 1 || template.Stages[0] == null || template.Stages[0].Round == null)
            {
                Debug.LogError($"[RoundPool] Round Pool template {template.Id} is empty, UGC show will not work");
            }
            else
            {
                newRoundPool.Stages = new Stage[] { Stage.CreateInstanceForUGC(levelInfoDto, template.Stages[0]) };
            }


            CMSLoader.Instance.CMSData.RoundPools[newRoundPool.Id] = newRoundPool;

            return newRoundPool;
        }

        /// <summary>
        /// Removes the first stage's UGC round before dropping this pool from the loader's table;
        /// the pool entry is removed even when the stage check fails.
        /// </summary>
        public void RemoveUGCInstance()
        {
            if (Stages.Length < 1 || Stages[0] == null || Stages[0].Round == null)
            {
                Debug.LogError($"[RoundPool] Round Pool was empty, no UGC round will be removed");
            }
            else
            {
                Stages[0].Round.RemoveUGCInstance();
            }

            CMSLoader.Instance.CMSData.RoundPools.Remove(Id);
        }
        #endregion

        private Stage[] _stages;

        [CMSField("stages"), CMSDefault(null)]
        public Stage[] Stages {
            get
            {
                return _stages;
            }
            set
            {
                _stages = value;
            }
        }

        /// <summary>
        /// Returns matching stages in array order, possibly an empty list.
        /// </summary>
        public List<Stage> GetAllPossibleRoundsForStage(int stage)
        {
            List<Stage> possibleStages = new List<Stage>();
            foreach (Stage roundStage in Stages)
            {
                if (roundStage.CanBeAtStage(stage))
                {
                    possibleStages.Add(roundStage);
                }
            }

            return possibleStages;
        }

        /// <summary>
        /// The stage built here has no stage restrictions, so CanBeAtStage is true for every
        /// number; the pool is not added to the loader's table.
        /// </summary>
        public static RoundPool GenerateDebugRoundPoolFromRound(Round round)
        {
            RoundPool defaultRoundPool = new RoundPool();
            Stage defaultStage = Stage.GenerateDebugStageFromRound(round);
            Stage[] defaultStageArr = new Stage[] { defaultStage };
            defaultRoundPool.Stages = defaultStageArr;

            return defaultRoundPool;
        }


        [Serializable]
        public class Stage : CMSDataCollection
        {
            private Round _round;

            [CMSReference, CMSDefault(null), CMSField("round")]
            public Round Round {
                get
                {
                    return _round;
                }
                set
                {
                    _round = value;
                }
            }

            [SerializeField]
            private int[] _canOnlyBeOnTheseStages;

            [CMSField("can_only_be_on_these_stages")]
            public int[] CanOnlyBeOnTheseStages {
                get
                {
                    return _canOnlyBeOnTheseStages;
                }
                private set
                {
                    _canOnlyBeOnTheseStages = value;
                }
            }
            
            [SerializeField]
            private int[] _cannotBeOnTheseStages;

            [CMSField("cannot_be_on_these_stages")]
            public int[] CannotBeOnTheseStages {
                get
                {
                    return _cannotBeOnTheseStages;
                }
                private set
                {
                    _cannotBeOnTheseStages = value;
                }
            }

            #region UGC
            public static Stage CreateInstanceForUGC(LevelInfoDto levelInfoDto, Stage template)
            {
                Stage newStage = (Stage)template.MemberwiseClone();

                newStage.Round = FG.Common.CMS.Round.CreateInstanceForUGC(levelInfoDto, template.Round);

                return newStage;
            }
            #endregion

            /// <summary>
            /// A null or empty allow list permits any stage number, and the deny list is checked
            /// only if the allow list passed. Example: allow [1, 2] with deny [2] gives true for 1,
            /// false for 2 and false for 3.
            /// </summary>
            public bool CanBeAtStage(int stage)
            {
                var canBeOnThisStage = true;
                if (CanOnlyBeOnTheseStages != null && CanOnlyBeOnTheseStages.Length > 0)
                {
                    canBeOnThisStage = Array.IndexOf(CanOnlyBeOnTheseStages, stage) != -1;
                }
                if (canBeOnThisStage && CannotBeOnTheseStages != null && CannotBeOnTheseStages.Length > 0)
                {
                    canBeOnThisStage = Array.IndexOf(CannotBeOnTheseStages, stage) == -1;
                }

                return canBeOnThisStage;
            }

            public static Stage GenerateDebugStageFromRound(Round round)
            {
                var stage = new Stage();
                stage.Round = round;
                return stage;
            }
        }
    }
}
