/*
 * Data group for levels_director whose only field is a referenced TagWeightings, plus a factory
 * for a debug director.
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [CMSGroup("levels_director", false)]
    public class Director : CMSDataGroup
    {
        [CMSReference]
        [CMSField("tag_weighting")]
        public TagWeightings TagWeightings { get; private set; }

        /// <summary>
        /// Builds a director with an empty TagWeightings and without setting Id or adding it to any
        /// sheet. Episode.GenerateDebugEpisodeFromRound uses it.
        /// </summary>
        public static Director GenerateDebugDirector()
        {
            Director toReturn = new Director();
            toReturn.TagWeightings = new TagWeightings();
            return toReturn;
        }
    }

    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
