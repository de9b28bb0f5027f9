/*
 * Maps string keys to CustomiserCostumeBottom entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CustomiserCostumesBottomData : Dictionary<string, CustomiserCostumeBottom>
    {
    }
}
