/*
 * Maps string keys to ConnectionQualitySettings entries and adds no members of its own.
 */
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    public class ConnectionQualitySettingsData : Dictionary<string, ConnectionQualitySettings>
    {

    }
}
