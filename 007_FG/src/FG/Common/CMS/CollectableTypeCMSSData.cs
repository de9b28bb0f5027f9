/*
 * Maps string keys to CollectableTypeCMSSchema entries and adds no members of its own.
 */
using Rennelor.Tools.ParsingUtils;
using System.Collections.Generic;
using UnityEngine;

namespace FG.Common.CMS
{
    public class CollectableTypeCMSSData : Dictionary<string, CollectableTypeCMSSchema>
    {
    }
}
