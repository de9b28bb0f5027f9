/*
 * Maps string keys to CustomiserColour entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CustomiserColoursData : Dictionary<string, CustomiserColour>
    {
    }
}
