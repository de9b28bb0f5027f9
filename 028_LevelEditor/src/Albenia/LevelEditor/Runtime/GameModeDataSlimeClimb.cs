/*
 * A game mode with slime and an elimination percentage option. After the base setup it publishes
 * the inspector's elimination choices, the default qualifying value and the slime flag to the
 * shared options. It also reports EliminationPercentageData to the parser gatherer.
 */
namespace Albenia.LevelEditor.Runtime
{
    using LevelOptionsDataParsers;
    using MIVAREX.Utility;
    using UnityEngine;
    using Albenia.Framework;

    public class GameModeDataSlimeClimb : GameModeData
    {
        #region Fields

        [Tooltip("Will default to True as for this game mode spec")]
        [SerializeField, Header("Include Slime")] private bool includeSlime = true;

        [SerializeField] private LevelEditorOptionsSingleton.PercentageValues[] _eliminationPercentage = null;

        /// <summary>
        /// Written to DefaultEliminationPercentage every time the rulebook values are set, whatever
        /// choices the array holds.
        /// </summary>
        private int defaultQualifyingValue = 1;

        #endregion Fields

        #region Properties

        private static LevelEditorOptionsSingleton LevelEditorOptions
        {
            get => Singleton<LevelEditorOptionsSingleton>.Instance;
        }

        public LevelEditorOptionsSingleton.PercentageValues[] EliminationPercentage => _eliminationPercentage;

        #endregion Properties

        #region Methods

        public override void SetGameModeRulebookValues()
        {
            base.SetGameModeRulebookValues();
            // The option is offered only when at least one elimination choice exists. A null or
            // empty array turns it off.
            LevelEditorOptions.eliminationPercentageNew.IsAvailable = !EliminationPercentage.IsNullOrEmpty();
            if (EliminationPercentage.IsNotNull())
            {
                LevelEditorOptions.EliminationPercentageOptions = EliminationPercentage;
                // A current value that is already stored is kept. An unset value (-1) takes the
                // first choice, for example the Value of EliminationPercentage[0].
                if (LevelEditorOptions.CurrentEliminationValue == -1)
                {
                    if (EliminationPercentage.Length > 0)
                    {
                        LevelEditorOptions.CurrentEliminationValue = EliminationPercentage[0].Value;
                    }
                }
            }
            LevelEditorOptions.DefaultEliminationPercentage = defaultQualifyingValue;
            LevelEditorOptions.SlimePresent = includeSlime;
        }

        public override bool HasParserData(LevelEditorOptionsDataParserGatherer.OptionSetParserType data)
        {
            // The base types are checked first. Only when the base has no data is the elimination
            // type tested; every other type stays false.
            if (!base.HasParserData(data))
            {
                switch (data)
                {
                    case LevelEditorOptionsDataParserGatherer.OptionSetParserType.EliminationPercentageData:
                        return HasEliminationPercentage;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true if slime enabled false otherwise
        /// </summary>
        public override bool IncludesSlime()
        {
            return includeSlime;
        }

        public bool HasEliminationPercentage
        {
            // Requires both a chosen current value and a non-empty choice array. For example, a
            // current value of -1 makes this false even when choices exist.
            get => LevelEditorOptions.CurrentEliminationValue != -1 && _eliminationPercentage.Length != 0;
        }

        #endregion Methods
    }
}
