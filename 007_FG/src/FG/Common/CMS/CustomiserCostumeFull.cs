/*
 * CMS item group "costumes_monolithic"; GroupId repeats the CMSGroup name.
 */
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    [CMSGroup("costumes_monolithic", false)]
    public class CustomiserCostumeFull : CMSItemDefinition
    {
        public override string GroupId => "costumes_monolithic";
    }
}
