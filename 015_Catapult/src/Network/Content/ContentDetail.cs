/*
 * Pairs a DetailType with its string value, the unit that the content details store reads and
 * writes.
 */
using JetBrains.Annotations;

namespace Catapult.Network.Content
{
    public class ContentDetail
    {
        public DetailType   Type { get; set; }
        public string       Value { get; set; }

        public ContentDetail(DetailType type, string value)
        {
            Type  = type;
            Value = value;
        }
    }
}
