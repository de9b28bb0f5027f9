/*
 * Describes one tutorial control prompt read from the CMS: an id, an enabled flag that defaults to
 * false, two timing values, an entry message and a list of instruction strings.
 */
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CMSTutorialControlPromptSchema : CMSDataCollection
    {
        [CMSField("id")]
        [CMSDefault("")]
        public string Id { get; private set; }

        [CMSField("enabled")]
        [CMSDefault(false)]
        public bool Enabled { get; private set; }

        /// <summary>
        /// Both timings default to 0 when the CMS omits them; nothing here converts or checks their
        /// units.
        /// </summary>
        [CMSField("instructions_appear_delay")]
        [CMSDefault(0f)]
        public float secondsInstructionsAppearDelay { get; private set; }

        [CMSField("instructions_gap_time")]
        [CMSDefault(0f)]
        public float secondsInstructionsDuration { get; private set; }

        [CMSField("on_enter_message")]
        [CMSDefault("")]
        public string EnterMessage { get; private set; }

        /// <summary>
        /// Defaults to null rather than an empty array, so a caller looping over it must check for
        /// null first.
        /// </summary>
        [CMSField("control_instructions")]
        [CMSDefault(null)]
        public string[] ControlInstructions { get; private set; }
    }
}
