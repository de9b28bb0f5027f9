/*
 * Top-level tutorial settings under the CMS group name "tutorials": five delay values that each
 * default to 0, a setup index, and the per-scene setups that CMSTutorialSetupSchema describes.
 */
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{

    [CMSGroup("tutorials", false)]
    public class CMSTutorialSchema : CMSDataGroup
    {
        [CMSField("idle_trigger_delay")]
        [CMSDefault(0.0f)]
        public float secondsIdleDelay { get; private set; }

        [CMSField("prompt_auto_close_delay")]
        [CMSDefault(0.0f)]
        public float secondsAutoClosePromptDelay { get; private set; }

        [CMSField("message_auto_close_delay")]
        [CMSDefault(0.0f)]
        public float secondsAutoCloseMessageDelay { get; private set; }

        [CMSField("drop_egg_msg_delay")]
        [CMSDefault(0.0f)]
        public float secondsDropEggMsgDelay { get; private set; }

        [CMSField("nice_drop_msg_delay")]
        [CMSDefault(0.0f)]
        public float secondsNiceDropMsgDelay { get; private set; }

        /// <summary>
        /// Index into Settings that defaults to 0. Nothing here checks it against the array length,
        /// and Settings itself defaults to null, so a reader must check both.
        /// </summary>
        [CMSField("tutorial_setup_index")]
        [CMSDefault(0)]
        public int tutorialSetupIndex { get; private set; }

        [CMSField("tutorial_setup_list")]
        [CMSDefault(null)]
        public CMSTutorialSetupSchema[] Settings { get; private set; }
    }
}
