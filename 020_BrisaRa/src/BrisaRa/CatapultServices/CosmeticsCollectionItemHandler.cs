/*
 * Applies item grants, updates and removals to the cosmetics service's cached collection so it
 * follows the item changes. Every operation first maps the content type through OwnedDtoType.
 * Types outside the map are refused with false, and types inside it are always answered with true.
 * Lookups and writes go through OwnedList, which reads the collection from the service on each
 * call and creates a missing list on first use. Changes that alter the collection stamp LastUpdate
 * with the UTC time, and every handled grant raises OnItemAdded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Catapult.Modules.Items.Protocol.Dtos;
using FallGuys.Player.Protocol.Client.Cosmetics;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Keeps the cosmetics service's cached collection in step with the items the services grant,
    /// set or take away; each cosmetic content type maps to one owned list of the collection.
    /// </summary>
    public class CosmeticsCollectionItemHandler : IOwnedCosmeticItemHandler
    {
        private readonly IPlayerCosmeticsService _cosmeticsService;

        public CosmeticsCollectionItemHandler(IPlayerCosmeticsService cosmeticsService)
        {
            _cosmeticsService = cosmeticsService;
        }

        public event ItemAddedEventHandler OnItemAdded;

        public DateTime LastUpdate { get; private set; }

        /// <summary>
        /// Only the content type decides; the content id is not checked.
        /// </summary>
        public bool CanHandleItem(string contentType, string contentId)
        {
            return OwnedDtoType(contentType) != null;
        }

        public bool TryAddItem(ItemAddedDto itemAdded)
        {
            if (!CanHandleItem(itemAdded.ContentType, itemAdded.ContentId))
                return false;

            // An item the player already owns is not listed twice.
            if (FindOwnedCosmetic(itemAdded.ContentType, itemAdded.ContentId) == null)
            {
                // The matching change entry's item is used when the grant has one. Otherwise a
                // single-quantity item is built from the type and id alone.
                ItemDto item = itemAdded.Changes?.Find(change => change.Item?.ContentId == itemAdded.ContentId)?.Item
                               ?? new ItemDto { ContentType = itemAdded.ContentType, ContentId = itemAdded.ContentId, Quantity = 1 };
                AddOwned(item);
            }

            // The event fires for every handled grant, even when the item was already owned or the
            // collection has not loaded and nothing was stored.
            OnItemAdded?.Invoke(itemAdded);
            return true;
        }

        public bool TrySetItem(ItemDto itemDto)
        {
            if (!CanHandleItem(itemDto.ContentType, itemDto.ContentId))
                return false;

            IOwnedCosmeticDto owned = FindOwnedCosmetic(itemDto.ContentType, itemDto.ContentId);
            if (owned != null)
            {
                // Replacing only Item keeps the owned entry's EarnedAt.
                owned.Item = itemDto;
                LastUpdate = DateTime.UtcNow;
            }
            else
            {
                AddOwned(itemDto);
            }
            return true;
        }

        public bool TryRemoveItem(ItemRemovedDto itemRemoved)
        {
            if (!CanHandleItem(itemRemoved.ContentType, itemRemoved.ContentId))
                return false;

            IOwnedCosmeticDto owned = FindOwnedCosmetic(itemRemoved.ContentType, itemRemoved.ContentId);
            if (owned != null)
            {
                OwnedList(itemRemoved.ContentType).Remove(owned);
                LastUpdate = DateTime.UtcNow;
            }
            // Handled types return true even when nothing was owned to remove.
            return true;
        }

        public bool TryGetQuantity(string contentType, string contentId, out int quantity)
        {
            quantity = 0;
            if (!CanHandleItem(contentType, contentId))
                return false;

            // A cosmetic is owned once or not at all.
            quantity = FindOwnedCosmetic(contentType, contentId) != null ? 1 : 0;
            return true;
        }

        /// <summary>
        /// Searches only the type's own list, compares content ids and returns the first match.
        /// Entries without an Item are skipped, and an unloaded collection or an unknown type gives
        /// null.
        /// </summary>
        public IOwnedCosmeticDto FindOwnedCosmetic(string contentType, string contentId)
        {
            IList owned = OwnedList(contentType);
            if (owned == null)
                return null;

            foreach (IOwnedCosmeticDto dto in owned)
            {
                if (dto.Item != null && dto.Item.ContentId == contentId)
                    return dto;
            }
            return null;
        }

        /// <summary>
        /// Does nothing while the collection has not loaded. For example, a new "cosmetics_emotes"
        /// item becomes an EmoteDto with EarnedAt set to now, appended to the Emotes list.
        /// </summary>
        private void AddOwned(ItemDto item)
        {
            IList owned = OwnedList(item.ContentType);
            if (owned == null)
                return;

            // The DTO type comes from the same content type as the list, so the new entry matches
            // the list's element type; the two switches must list the same set of types.
            var dto = (IOwnedCosmeticDto)Activator.CreateInstance(OwnedDtoType(item.ContentType));
            dto.Item = item;
            dto.EarnedAt = DateTime.UtcNow;
            owned.Add(dto);
            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Unknown content types give null, which is how CanHandleItem refuses them.
        /// </summary>
        private static Type OwnedDtoType(string contentType)
        {
            switch (contentType)
            {
                case "costumes_upper": return typeof(UpperCostumePieceDto);
                case "costumes_lower": return typeof(LowerCostumePieceDto);
                case "costumes_colour_schemes": return typeof(ColourSchemeDto);
                case "costumes_patterns": return typeof(PatternDto);
                case "costumes_faceplates": return typeof(FaceplateDto);
                case "costumes_monolithic": return typeof(MonolithicCostumeDto);
                case "cosmetics_emotes": return typeof(EmoteDto);
                case "cosmetics_punchlines": return typeof(PunchlineDto);
                case "cosmetics_nameplates": return typeof(NameplateDto);
                case "cosmetics_nicknames": return typeof(NicknameDto);
                case "cosmetics_plinths": return typeof(PlinthDto);
                default: return null;
            }
        }

        /// <summary>
        /// The collection's list for the content type, created when the collection has none yet;
        /// null before the collection has loaded.
        /// </summary>
        private IList OwnedList(string contentType)
        {
            CosmeticsCollectionDto collection = _cosmeticsService.CosmeticsCollection;
            if (collection == null)
                return null;

            switch (contentType)
            {
                // The ??= stores the new list on the collection, so later adds land in the cached
                // collection itself.
                case "costumes_upper": return collection.UpperCostumePieces ??= new List<UpperCostumePieceDto>();
                case "costumes_lower": return collection.LowerCostumePieces ??= new List<LowerCostumePieceDto>();
                case "costumes_colour_schemes": return collection.ColourSchemes ??= new List<ColourSchemeDto>();
                case "costumes_patterns": return collection.Patterns ??= new List<PatternDto>();
                case "costumes_faceplates": return collection.Faceplates ??= new List<FaceplateDto>();
                case "costumes_monolithic": return collection.MonolithicCostumes ??= new List<MonolithicCostumeDto>();
                case "cosmetics_emotes": return collection.Emotes ??= new List<EmoteDto>();
                case "cosmetics_punchlines": return collection.Punchlines ??= new List<PunchlineDto>();
                case "cosmetics_nameplates": return collection.Nameplates ??= new List<NameplateDto>();
                case "cosmetics_nicknames": return collection.Nicknames ??= new List<NicknameDto>();
                case "cosmetics_plinths": return collection.Plinths ??= new List<PlinthDto>();
                default: return null;
            }
        }
    }
}
