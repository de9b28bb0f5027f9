/*
 * Signals a rate-limited request; ReplacedText holds a same-length asterisk mask of the refused
 * text.
 */
using System;

namespace FG.Common
{
    public class SanitiserRateLimitedException : Exception
    {
        public string ReplacedText { get; }
        
        public SanitiserRateLimitedException(string text)
        {
            ReplacedText = SanitiserUtils.CreateSanitisedString(text);
        }
    }
}
