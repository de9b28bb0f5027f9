/*
 * Maps string keys to ConnectionQualityManager entries and adds no members of its own.
 */
using Rennelor.Tools.ParsingUtils;
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class ConnectionQualityManagerData : Dictionary<string, ConnectionQualityManager>
    {

    }
}
