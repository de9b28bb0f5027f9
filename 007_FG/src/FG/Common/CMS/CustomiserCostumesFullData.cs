/*
 * Maps string keys to CustomiserCostumeFull entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CustomiserCostumesFullData : Dictionary<string, CustomiserCostumeFull>
    {
    }
}
