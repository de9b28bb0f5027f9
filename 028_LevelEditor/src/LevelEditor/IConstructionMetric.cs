using System;

namespace LevelEditor
{
    /// <summary>
    /// Score of a possible fillet construction: ordered against the other candidates (lower wins) and copied with
    /// its construction.
    /// </summary>
    public interface IConstructionMetric : IComparable, ICloneable
    {
    }
}
