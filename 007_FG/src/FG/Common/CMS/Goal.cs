/*
 * Defines the CMS groups "goals" and "player_actions" with their nested collections. A goal
 * references a player-action entry, carries a target value, a localised title and description, and
 * description parameters. A player action's config references a Show entry.
 */
using Rennelor.Tools.ParsingUtils;
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class GoalsData : Dictionary<string, Goal> { }

    public class PlayerActionsData : Dictionary<string, PlayerActions> { }

    [CMSGroup("goals")]
    public class Goal : CMSDataGroup
    {
        /// <summary>
        /// Action, then Config, then ShowId forms a chain from a goal to a Show through two CMS
        /// references.
        /// </summary>
        [CMSField("player_action_id"), CMSReference, CMSDefault(null)]
        public PlayerActions Action { get; private set; }

        [CMSField("target"), CMSDefault(null)]
        public Target Target { get; private set; }

        [CMSField("title"), CMSReference, CMSDefault(null)]
        public LocalisedString Title { get; private set; }

        [CMSField("description"), CMSReference, CMSDefault(null)]
        public LocalisedString Description { get; private set; }

        [CMSField("description_parameters"), CMSDefault(null)]
        public DescriptionParameter[] Parameters { get; private set; }
    }

    public class Target : CMSDataCollection
    {
        [CMSField("value"), CMSDefault(null)]
        public int Value { get; private set; }
    }

    [CMSGroup("player_actions")]
    public class PlayerActions : CMSDataGroup
    {
        [CMSField("config"), CMSDefault(null)]
        public PlayerActionsConfig Config { get; private set; }
    }

    public class PlayerActionsConfig : CMSDataCollection
    {
        [CMSField("show_id"), CMSDefault(null), CMSReference]
        public Show ShowId { get; private set; }
    }
}
