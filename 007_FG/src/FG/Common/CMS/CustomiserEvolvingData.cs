/*
 * Maps string keys to CustomiserCostumeEvolvingSchema entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CustomiserEvolvingData : Dictionary<string, CustomiserCostumeEvolvingSchema>
    {
    }
}
