/*
 * Describes one tutorial message prompt: an id, an enabled flag that defaults to false, and the
 * message text, which defaults to an empty string.
 */
using UnityEngine;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CMSTutorialMessagePromptSchema : CMSDataCollection
    {
        [CMSField("id")]
        [CMSDefault("")]
        public string Id { get; private set; }

        [CMSField("enabled")]
        [CMSDefault(false)]
        public bool Enabled { get; private set; }

        [CMSField("message")]
        [CMSDefault("")]
        public string Message { get; private set; }
    }
}
