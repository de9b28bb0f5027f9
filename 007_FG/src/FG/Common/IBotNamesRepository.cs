/*
 * Interfaces for editing bot names by region with fallback names, building debug party loadouts
 * and selected-show strings, and copying state between objects of one type.
 */
using System.Collections.Generic;

namespace FG.Common
{
    public interface IBotNamesRepository : IReadOnlyBotNamesRepository
    {
        void SetNames(string region, IEnumerable<string> names);
        void SetFallbackNames(IEnumerable<string> names);
        void DeleteNames(string region);
        /// <summary>
        /// Reports through its bool result whether the rename took place.
        /// </summary>
        bool TryRenameRegion(string oldName, string newName);
    }

    public interface IDebugPartyLoadoutProvider
    {
        Dictionary<string, string> BuildLoadout();
    }

    public interface IDebugPartySelectedShowsProvider
    {
        string BuildSelectedShowsString();
    }

    public interface ICopyable<T>
    {
        /// <summary>
        /// An explicit public modifier on an interface member needs C# 8 or later.
        /// </summary>
        public void CopyFrom(T other);
    }
}
