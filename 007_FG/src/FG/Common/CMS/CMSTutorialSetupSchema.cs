/*
 * One tutorial setup that pairs a scene name with its control prompts and message prompts; both
 * arrays default to null when the CMS leaves them out.
 */
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CMSTutorialSetupSchema : CMSDataCollection
    {
        [CMSField("tutorial_scene_name")]
        [CMSDefault("")]
        public string SceneName { get; private set; }

        [CMSField("control_prompts")]
        [CMSDefault(null)]
        public CMSTutorialControlPromptSchema[] ControlPrompts { get; private set; }

        [CMSField("message_prompts")]
        [CMSDefault(null)]
        public CMSTutorialMessagePromptSchema[] MessagePrompts { get; private set; }
    }
}
