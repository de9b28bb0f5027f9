/*
 * Maps string keys to CustomiserCostumeTop entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CustomiserCostumesTopData : Dictionary<string, CustomiserCostumeTop>
    {
    }
}
