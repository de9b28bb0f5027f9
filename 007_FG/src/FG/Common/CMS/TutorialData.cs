/*
 * Maps string keys to CMSTutorialSchema entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class TutorialData : Dictionary<string, CMSTutorialSchema>
    {
    }
}
