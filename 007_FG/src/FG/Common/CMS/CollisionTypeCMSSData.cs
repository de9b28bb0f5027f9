/*
 * Maps string keys to CollisionTypeCMSSchema entries and adds no members of its own.
 */
using System.Collections.Generic;

namespace FG.Common.CMS
{
    public class CollisionTypeCMSSData : Dictionary<string, CollisionTypeCMSSchema>
    {
    }
}
