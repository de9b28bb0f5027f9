/*
 * Defines "live_events" entries with a localised title and description, arrays of challenges and
 * milestones, and image and colour references. Each challenge references a Goal and awards XP.
 * Each milestone pairs an XP threshold with a referenced Reward. A challenge's locked description
 * is a template string with parameters held in LiveEventsDescriptionParameter.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class LiveEventsData : Dictionary<string, LiveEvent> { }

    [CMSGroup("live_events")]
    public class LiveEvent : CMSDataGroup
    {
        [CMSDefault(null), CMSField("title"), CMSReference]
        public LocalisedString Title { get; private set; }

        [CMSDefault(null), CMSField("description"), CMSReference]
        public LocalisedString Description { get; private set; }

        /// <summary>
        /// Challenges and Milestones both declare null as their default, so an event without them
        /// carries null arrays rather than empty ones.
        /// </summary>
        [CMSDefault(null), CMSField("challenges")]
        public LiveEventChallenge[] Challenges { get; private set; }

        [CMSDefault(null), CMSField("milestones")]
        public LiveEventMilestone[] Milestones { get; private set; }

        [CMSField("tool_tip_image"), CMSDefault(null), CMSReference]
        public DlcImagesSchema ToolTipImage { get; private set; }

        [CMSField("background_image"), CMSReference, CMSDefault(null)]
        public DlcImagesSchema BackgroundImage { get; private set; }

        [CMSField("promotional_image"), CMSReference, CMSDefault(null)]
        public DlcImagesSchema PromotionalImage { get; private set; }

        [CMSField("reward_icon_image"), CMSReference, CMSDefault(null)]
        public DlcImagesSchema RewardIconImage { get; private set; }

        [CMSField("ui_detail_colour"), CMSReference, CMSDefault(null)]
        public CMSColour UIDetailColour { get; private set; }
    }

    public class LiveEventChallenge : CMSDataCollection
    {
        /// <summary>
        /// References an entry of the "goals" group, which in turn references player actions, so a
        /// challenge reaches its Show through Goal.Action.Config.ShowId.
        /// </summary>
        [CMSField("goal_id"), CMSReference, CMSDefault(null)]
        public Goal Goal { get; private set; }

        [CMSField("xp_awarded"), CMSDefault(0)]
        public int XpAwarded { get; private set; }

        [CMSField("goal_title_locked"), CMSDefault(null), CMSReference]
        public LocalisedString GoalTitleLocked { get; private set; }

        /// <summary>
        /// Unlike GoalTitleLocked, this field has no CMSReference: it is an inline collection
        /// pairing a referenced template string with its parameters.
        /// </summary>
        [CMSField("goal_description_locked"), CMSDefault(null)]
        public LiveEventsDescriptionParameter GoalDescriptionLocked { get; private set; }
    }

    public class LiveEventMilestone : CMSDataCollection
    {
        /// <summary>
        /// The declared default is 0, so a milestone without this field has a threshold of zero XP.
        /// </summary>
        [CMSField("xp_required"), CMSDefault(0)]
        public int XpRequired { get; private set; }

        [CMSField("reward_id"), CMSDefault(null), CMSReference]
        public Reward Reward { get; private set; }
    }

    public class LiveEventsDescriptionParameter : CMSDataCollection
    {
        [CMSField("template"), CMSReference, CMSDefault(null)]
        public LocalisedString Description { get; private set; }

        [CMSField("template_parameters"), CMSDefault(null)]
        public TemplateParameter[] Parameters { get; private set; }
    }
}
