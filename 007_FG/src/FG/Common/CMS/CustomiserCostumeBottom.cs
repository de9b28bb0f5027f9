/*
 * Serializable CMS item group "costumes_lower"; GroupId repeats the CMSGroup name.
 */
using Rennelor.Tools.ParsingUtils;
using System;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("costumes_lower", false)]
    public class CustomiserCostumeBottom : CMSItemDefinition
    {
        public override string GroupId => "costumes_lower";
    }
}
