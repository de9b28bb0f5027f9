/*
 * Serializable CMS item group "costumes_colour_schemes"; GroupId repeats the name given in its
 * CMSGroup attribute.
 */
using Rennelor.Tools.ParsingUtils;
using System;

namespace FG.Common.CMS
{
    [Serializable]
    [CMSGroup("costumes_colour_schemes", false)]
    public class CustomiserColour : CMSItemDefinition
    {
        public override string GroupId => "costumes_colour_schemes";

    }
}
