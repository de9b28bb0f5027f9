/*
 * Declares a generic cache of U round pools in a string-keyed dictionary, updated from T DTOs
 * singly or as a list.
 */
using System.Collections.Generic;

namespace BrisaRa.Discovery
{
    public interface IDiscoveryDataCache<T, U>
    {
        Dictionary<string, U> RoundPools { get; }

        void UpdateRoundPool(T roundPoolDto);
        void UpdateRoundPools(IList<T> roundPoolDtos);
        void AddRoundPool(U roundPool);
    }
}
