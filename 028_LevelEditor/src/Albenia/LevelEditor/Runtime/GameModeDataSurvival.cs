/*
 * A game mode with slime and a number-of-winners option, enabled only when the CMS global setting
 * allows it. After the base capacity setup it configures the winners option: default, current
 * value, lower limit, step and an upper limit taken from the max-capacity default. It then links
 * that option to max capacity as a reliant option set. It reports NoOfWinnersData to the parser
 * gatherer as well as the base types.
 */
namespace Albenia.LevelEditor.Runtime
{
    using LevelOptionsDataParsers;
    using MIVAREX.Utility;
    using UnityEngine;
    using Albenia.Framework;

    public class GameModeDataSurvival : GameModeData
    {
        #region Fields

        [Header("Include Slime")]
        [Tooltip("Will default to True as for this game mode spec")]
        [SerializeField] private bool includeSlime = true;

        [Header("Number of Winners")]
        [Tooltip("Upper value is defualted to max player capacity.")]
        public int LowerNumberOfWinners = -1;
        [Tooltip("Enter the value that the 'next/previous' arrow will skip by.")]
        public int NumberOfWinnerStep = -1;
        [Tooltip("Enter the value that the capacity will default to.")]
        public int DefaultNumberOfWinners = 1;

        #endregion Fields

        #region Properties

        private static LevelEditorOptionsSingleton LevelEditorOptions
        {
            get => Singleton<LevelEditorOptionsSingleton>.Instance;
        }

        public bool HasNumberOfWinners
        {
            get => LevelEditorOptions.CurrentNoOfWinners != -1;
        }

        public override bool IsGameModeEnabled => CMSGlobalSettings.FraggleSurvivalEnabled; 

        #endregion Properties

        #region Methods

        public override void SetGameModeRulebookValues()
        {
            base.SetGameModeRulebookValues();
            // Everything about winners depends on a default being set; without one the option is
            // hidden and no winner limits are written.
            if (DefaultNumberOfWinners != -1)
            {
                LevelEditorOptions.DefaultNoOfWinnerValue = DefaultNumberOfWinners;

                if (LevelEditorOptions.CurrentNoOfWinners == -1)
                {
                    // Only an unset current count (-1) takes the default, so a count already
                    // chosen survives.
                    LevelEditorOptions.CurrentNoOfWinners = DefaultNumberOfWinners;
                }
                if (DefaultMaxCapacity != -1)
                {
                    // The winners upper limit follows the max-capacity option's default. Example:
                    // a default capacity of 60 means at most 60 winners.
                    LevelEditorOptions.noWinnersNew.upperLimit = LevelEditorOptions.maxCapacityNew.defaultValue;
                }
                if (LowerNumberOfWinners != -1)
                {
                    LevelEditorOptions.noWinnersNew.lowerLimit = LowerNumberOfWinners;
                }
                if (NumberOfWinnerStep != -1)
                {
                    LevelEditorOptions.noWinnersNew.IncrementAmount = NumberOfWinnerStep;
                }
                LevelEditorOptions.noWinnersNew.IsAvailable = true;
            }
            else
            {
                LevelEditorOptions.noWinnersNew.IsAvailable = false;
            }

            // The winners option is registered as reliant on max capacity. Because the base method
            // runs first, the capacity values are in place before this link is made.
            if (LevelEditorOptions.maxCapacityNew.IsNotNull() && LevelEditorOptions.noWinnersNew.IsNotNull())
            {
                LevelEditorOptions.maxCapacityNew.ReliantOptionsSet = LevelEditorOptions.noWinnersNew;
            }

            LevelEditorOptions.SlimePresent = includeSlime;
        }

        public override bool HasParserData(LevelEditorOptionsDataParserGatherer.OptionSetParserType data)
        {
            // The base types come first. Only if they have no data is NoOfWinnersData checked, and
            // any other type returns false.
            if (!base.HasParserData(data))
            {
                switch (data)
                {
                    case LevelEditorOptionsDataParserGatherer.OptionSetParserType.NoOfWinnersData:
                        return HasNumberOfWinners;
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

        #endregion Methods
    }
}
