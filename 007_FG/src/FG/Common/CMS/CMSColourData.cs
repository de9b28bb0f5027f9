/*
 * Named dictionary type from string keys to CMSColour entries; it adds no members.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CMSColourData : Dictionary<string, CMSColour>
    {
    }
}
