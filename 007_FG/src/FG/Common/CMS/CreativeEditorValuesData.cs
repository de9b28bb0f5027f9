/*
 * Maps string keys to CreativeEditorValues entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class CreativeEditorValuesData : Dictionary<string, CreativeEditorValues>
    {
    }
}
