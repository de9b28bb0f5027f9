/*
 * Holds one "challenge_background_schedules" entry whose only value is a DlcImagesSchema reference
 * tagged CMSDefault(null).
 */
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    [CMSGroup("challenge_background_schedules")]
    public class ChallengeBackgroundSchedule : CMSDataGroup
    {
        [CMSField("background_image"), CMSReference, CMSDefault(null)]
        public DlcImagesSchema BackgroundImage { get; private set; }
    }
}
