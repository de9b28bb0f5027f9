/*
 * A game mode that runs the base rulebook setup unchanged and reports parser data exactly as the
 * base does. It adds HasNumberOfWinners, which reads the shared current winner count.
 */
namespace Albenia.LevelEditor.Runtime
{
    using LevelOptionsDataParsers;
    using MIVAREX.Utility;
    using UnityEngine;

    public class GameModeDataGauntlet: GameModeData
    {
        #region Properties

        private static LevelEditorOptionsSingleton LevelEditorOptions
        {
            get => Singleton<LevelEditorOptionsSingleton>.Instance;
        }

        public bool HasNumberOfWinners
        {
            get => LevelEditorOptions.CurrentNoOfWinners != -1;
        }

        #endregion Properties

        #region Methods

        public override void SetGameModeRulebookValues()
        {
            base.SetGameModeRulebookValues();
        }

        public override bool HasParserData(LevelEditorOptionsDataParserGatherer.OptionSetParserType data)
        {
            // Both branches return the base result, so no extra parser types are reported.
            if (!base.HasParserData(data))
            {
                return false;
            }
            return true;
        }

        #endregion Methods
    }
}
