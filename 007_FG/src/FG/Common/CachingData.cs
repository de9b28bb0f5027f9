/*
 * Builds read-only data objects from round-pool DTOs. Each constructor copies its DTO's values,
 * and RoundPoolData also wraps every level and the caching block in their own data types.
 * ToRoundPoolData checks the DTO's runtime type and returns the paged form or the plain form.
 */
using System;

namespace FG.Common
{
    public class CachingData
    {
        public DateTime Expiry { get; }
        public int ExpiresInSeconds { get; }
        
        public CachingData(CachingDto dto)
        {
            Expiry = dto.Expiry;
            ExpiresInSeconds = dto.ExpiresInSeconds;
        }
    }

    public class PagedRoundPoolData : RoundPoolData
    {
        public PagingData Paging { get; }
        
        /// <summary>
        /// The base constructor runs first, so Levels and Caching are filled before Paging.
        /// </summary>
        public PagedRoundPoolData(PagedRoundPoolDto dto) : base(dto)
        {
            Paging = new PagingData(dto.Paging);
        }
    }
    
    public class PagingData
    {
        public int TotalCount { get; }
        
        public int Page { get; }
        
        public int PageSize { get; }

        public PagingData(PagingDto dto)
        {
            TotalCount = dto.TotalCount;
            Page = dto.Page;
            PageSize = dto.PageSize;
        }
    }

    public class RoundPoolData
    {
        public string Id { get; }
        public DateTime RefreshTimeUtc { get; }
        /// <summary>
        /// Filled once in the constructor; the property has no setter, but the list's contents can
        /// still be changed.
        /// </summary>
        public System.Collections.Generic.List<RoundPoolLevelData> Levels { get; }
        public CachingData Caching { get; }
        
        public RoundPoolData(RoundPoolDto dto)
        {
            Id = dto.Id;
            RefreshTimeUtc = dto.RefreshTimeUtc;

            Levels = new System.Collections.Generic.List<RoundPoolLevelData>();
            // Levels are wrapped in DTO order, so indices match the source.
            foreach (var level in dto.Levels)
            {
                Levels.Add(new RoundPoolLevelData(level));
            }
            
            Caching = new CachingData(dto.Caching);
        }
    }
    
    public class RoundPoolLevelData
    {
        public LevelInfoDto LevelInfo { get; }
        public string Token { get; }

        public RoundPoolLevelData(RoundPoolLevelDto dto)
        {
            // The snapshot becomes an aggregate with a one-entry version history taken from its
            // VersionMetadata, and that metadata is passed alongside it.
            LevelInfo = new LevelInfoDto(new LevelAggregateDto(dto.Snapshot), dto.Snapshot.VersionMetadata);
            Token = dto.Token;
        }
    }

    public static class RoundPoolDataAdapter
    {
        public static RoundPoolData ToRoundPoolData(this RoundPoolDto roundPoolDto)
        {
            // Checked first, because a paged DTO would also fit the plain constructor, which would
            // drop its paging.
            if (roundPoolDto is PagedRoundPoolDto)
            {
                return new PagedRoundPoolData(roundPoolDto as PagedRoundPoolDto);
            }
            else
            {
                return new RoundPoolData(roundPoolDto);
            }
        }
    }

}
