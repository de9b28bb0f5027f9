/*
 * Serializable CMS item group "costumes_upper"; GroupId repeats the CMSGroup name.
 */
using Rennelor.Tools.ParsingUtils;
using System;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("costumes_upper", false)]
    public class CustomiserCostumeTop : CMSItemDefinition
    {
        public override string GroupId => "costumes_upper";
    }
}
