using System;
using System.Collections.Generic;
using System.Linq;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;
using static IsNullOrEmptyExtensions;

namespace FG.Common
{
    /// <summary>
    /// Base for content databases; item tables are static and shared across all instances, keyed by
    /// group name and then by Crc32 of the item id.
    /// </summary>
    public abstract class CMSDatabaseSO : ScriptableObject
    {
        /// <summary>
        /// Static, so only the first OnValidate across all database assets in the domain is
        /// skipped, not the first one per asset.
        /// </summary>
        private static bool isFirstCall = true;

        public abstract bool AllDataPresent();

        public abstract void BuildItemDatabaseUsingId();

        private void OnValidate()
        {
            // This is a work around for a previously discovered unity bug when loading & compiling scripable objects at load time within the "OnValidate()" callback which would cause an exception in some scenarios.

            // This just prevents the function from being called on its first execution. The "OnValidate()" callback executes for every serialized field in the fields inspector after the first Unity loop.
            // Catching and deferring the "first call" allows again the exactly expected behavior of checking the validity of the instance and loading serialized fields dynamically.
            if (isFirstCall)
            {
                isFirstCall = false;
                return;
            }
            
            AllDataPresent();
        }


        /// <summary>
        /// Lookups with this hash skip the table and go straight to the default-or-null path.
        /// </summary>
        public const uint UndefinedHashedItemId = 0x00000000;


        protected class ItemValue
        {
            public readonly IItemDefinition Item;
            public readonly string FileName;
            public readonly string CollectionName;


            public ItemValue(IItemDefinition item, string fileName, string collectionName)
            {
                Item = item;
                FileName = fileName;
                CollectionName = collectionName;
            }
        }


        /// <summary>
        /// Maps the Crc32 of an ItemId to the item plus the file and collection it came from, so
        /// duplicate warnings can name both sources.
        /// </summary>
        protected class ItemDatabase : Dictionary<uint, ItemValue>
        {
            public void Add<T>(IEnumerable<T> collection, string fileName, string collectionName) where T : IItemDefinition
            {
                foreach (T item in collection)
                {
                    // One bad item is logged and skipped, so the remaining items are still added.
                    try
                    {
                        Add(item, fileName, collectionName);
                    }
                    catch (Exception exc)
                    {
                        MIVAREX.Utility.GDbg.DebugLogError(
                            $"[FG.Common.ItemDatabase] Trying to add an item to the {nameof(ItemDatabase)} failed with error. Item: \"{((item != null && !item.Equals(null)) ? item.DisplayName : "null")}\" collection name: \"{collectionName}\" file name: \"{fileName}\". CMSDatabase will be incomplete. Error: {exc}");
                    }
                }
            }


            public void Add<T>(T item, string fileName, string collectionName) where T : IItemDefinition
            {
                // item.Equals(null) also catches destroyed Unity objects, which compare equal to
                // null. The literal id "null" is treated as missing.
                if (item != null && !item.Equals(null) && item.ItemId != "null")
                {
                    uint hashedId = Crc32.Calc(item.ItemId);
                    // The first item added with a given id wins; later duplicates, and ids whose
                    // hashes collide, are only warned about and dropped.
                    if (TryGetValue(hashedId, out ItemValue existingValue))
                    {
                        MIVAREX.Utility.GDbg.DebugLogWarning($"[FG.Common.ItemDatabase] Trying to add an item with Item Id \"{item.ItemId}\"  that already exists in the {nameof(ItemDatabase)}, duplicate items are in: \"{collectionName}\" collection in \"{fileName}\" scriptable object file and \"{existingValue.CollectionName}\" collection in \"{existingValue.FileName}\" scriptable object file.");
                    }
                    else
                    {
                        Add(hashedId, new ItemValue(item, fileName, collectionName));
                    }
                }
                else
                {
                    MIVAREX.Utility.GDbg.DebugLogWarning($"[FG.Common.ItemDatabase] Trying to add a null item to the {nameof(ItemDatabase)}, check the value in the \"{collectionName}\" collection in \"{fileName}\" scriptable object file.");
                }
            }
        }


        protected static Dictionary<string, ItemDatabase> _itemDatabases = new Dictionary<string, ItemDatabase>();


        protected static void ClearItemDatabase(string group)
        {
            if (_itemDatabases.TryGetValue(group, out ItemDatabase itemDatabase))
            {
                itemDatabase.Clear();
            }
        }


        protected static void CreateOrUpdateItemDatabase(string group, IEnumerable<IItemDefinition> items, string fileName, string collectionName)
        {
            if (group.IsNullOrEmpty())
            {
                MIVAREX.Utility.GDbg.DebugLogWarning($"[FG.Common.CMSDatabaseSO] Null or empty group used in CreateOrUpdateItemDatabase for {fileName} file and {collectionName} collection. Not updating.");
                return;
            }

            // Existing groups are appended to rather than replaced; call ClearItemDatabase first
            // to rebuild a group.
            if (!_itemDatabases.TryGetValue(group, out ItemDatabase itemDatabase))
            {
                itemDatabase = new ItemDatabase();
                _itemDatabases[group] = itemDatabase;
            }

            if (items != null)
                itemDatabase.Add(items, fileName, collectionName);
        }


        /// <summary>
        /// Makes the group match cmsItems: entries whose ItemId is not a key in cmsItems are
        /// removed, existing items are updated in place, and new ones are created.
        /// </summary>
        protected static void CreateOrUpdateItemDatabaseForCmsItems<TCmsType, TItemDef>(string group, Dictionary<string, TCmsType> cmsItems)
            where TCmsType : CMSItemDefinition
            where TItemDef : ItemDefinitionClass, new()
        {
            bool groupExists = _itemDatabases.TryGetValue(group, out ItemDatabase itemDatabase);

            if (!groupExists)
            {
                itemDatabase = new ItemDatabase();
                _itemDatabases[group] = itemDatabase;
            }
            else
            {
                //Clear out removed cosmetics
                List<uint> listToRemove = new List<uint>(8);
                foreach (var itemValPair in itemDatabase)
                {
                    if (!cmsItems.ContainsKey(itemValPair.Value.Item.ItemId))
                    {
                        listToRemove.Add(itemValPair.Key);
                    }
                }

                for (int i = 0, iEnd = listToRemove.Count; i < iEnd; i++)
                {
                    // Remove all found items
                    itemDatabase.Remove(listToRemove[i]);
                }
            }

            //Update/create new entries
            foreach (var newSet in cmsItems.Values)
            {
                if (newSet == null)
                    continue;

                bool addItemToDatabase = false;

                IItemDefinition cmsItem = null;
                if (groupExists)
                {
                    // Searches by newSet.Id while removal checks ItemId keys, so both must hash
                    // the same string for an existing item to be reused.
                    cmsItem = GetAssetWithId(group, newSet.Id, false);
                }

                if (cmsItem == null)
                {
                    cmsItem = new TItemDef();
                    addItemToDatabase = true;
                }

                cmsItem.SetCMSData(newSet);
                if (addItemToDatabase)
                    itemDatabase.Add(cmsItem, "CMS Data", "CMS");
            }
        }


        /// <summary>
        /// The default is whichever item comes first in dictionary value order, filtered to T;
        /// returns null if the group is missing or empty.
        /// </summary>
        public static T GetDefaultItemForGroup<T>(string group) where T : class, IItemDefinition
        {
            IItemDefinition defaultItem = null;
            List<T> itemDefinitions = GetAssetsWithGroup<T>(group);
            if (itemDefinitions != null && itemDefinitions.Count > 0)
            {
                defaultItem = itemDefinitions[0];
            }
            return defaultItem as T;
        }


        public static void CreateItemsFromCmsData(FallGuysCMSData cmsData)
        {
            CreateOrUpdateItemDatabaseForCmsItems<Nickname, NicknameOption>("cosmetics_nicknames", cmsData.Nicknames);
        }


        /// <param name="group">Id of the group with which the asset was initialized NOT the group set through "SetGroup". This is as long it does not match "SetGroup", it should be unified in the developmen branch.</param>
        /// <param name="itemId">Id of the asset, hashed by calling <see cref="MIVAREX.Utility.Crc32.Calc"/> before the lookup</param>
        public static bool AssetWithIdExists(string group, string itemId)
        {
            uint hashedItemId = Crc32.Calc(itemId);
            return AssetWithIdExists(group, hashedItemId);
        }


        public static bool AssetWithIdExists(string group, uint hashedItemId)
        {
            return _itemDatabases.TryGetValue(group, out ItemDatabase itemDatabase) && itemDatabase.ContainsKey(hashedItemId);
        }


        /// <param name="itemId">Id of the asset to potentially retrieve</param>
        /// <param name="returnDefaultIfAssetNotFound">Returns the first asset with this groupName by default</param>
        /// <param name="group">Id of the group with which the asset was intialzed NOT the group set through "SetGroup". This is as long it does not match "SetGroup", it should be unified in the developmen branch.</param>
        public static IItemDefinition GetAssetWithId(string group, string itemId, bool returnDefaultIfAssetNotFound = false)
        {
            if (string.IsNullOrEmpty(group) || string.IsNullOrEmpty(itemId))
                return null;

            uint hashedItemId = Crc32.Calc(itemId);
            return GetAssetWithId(group, hashedItemId, returnDefaultIfAssetNotFound, itemId);
        }
        
        
        /// <param name="itemId">Id of the asset to potentially retrieve</param>
        /// <param name="returnDefaultIfAssetNotFound">Returns the first asset with this groupName by default</param>
        /// <param name="group">Id of the group with which the asset was intialzed NOT the group set through "SetGroup". This is as long it does not match "SetGroup", it should be unified in the developmen branch.</param>
        protected static IItemDefinition GetAssetWithId(string group, uint hashedItemId, bool returnDefaultIfAssetNotFound, string itemId = null)
        {
            if (string.IsNullOrEmpty(group))
            {
                return null;
            }

            // Early out if we are asked for the undefined character
            if (hashedItemId == UndefinedHashedItemId)
            {
                // With the default flag set, an undefined id returns the group's first item
                // instead of logging an error.
                return returnDefaultIfAssetNotFound ? GetDefaultItemForGroup<IItemDefinition>(group) : null;
            }

            ItemValue assetWithId = null;
            if (_itemDatabases.TryGetValue(group, out ItemDatabase itemDatabase))
            {
                if (!itemDatabase.TryGetValue(hashedItemId, out assetWithId))
                {
                    // if we can't find the name from a crc hash, just use the crc hash
                    string name = itemId.IsNullOrEmpty() ? hashedItemId.ToString() : itemId;
                    if (returnDefaultIfAssetNotFound) // Provide a default value based on a chosen default character
                    {
                        MIVAREX.Utility.GDbg.DebugLogError(
                            $"[FG.Common.CMSDatabaseSO] Could not find asset in group \"{group}\" with id \"{name}\". Using default value.");

                        return GetDefaultItemForGroup<IItemDefinition>(group);
                    }

                    MIVAREX.Utility.GDbg.DebugLogError(
                        $"[FG.Common.CMSDatabaseSO] Could not find asset in group \"{group}\" with id \"{name}\". Returning null.");
                    return null;
                }
            }

            // A missing group gives null here without logging, unlike a missing item in an
            // existing group.
            return assetWithId?.Item;
        }
        
        
        /// <param name="itemId">Id of the asset to potentially retrieve</param>
        /// <param name="returnDefaultIfAssetNotFound">Returns the first asset with this groupName by default</param>
        /// <param name="group">Id of the group with which the asset was intialzed NOT the group set through "SetGroup". This is as long it does not match "SetGroup", it should be unified in the developmen branch.</param>
        public static T GetAssetWithId<T>(string group, string itemId, bool returnDefaultIfAssetNotFound) where T : class, IItemDefinition
        {
            // Unlike the non-generic string overload, a null or empty group or id is not checked
            // before hashing.
            uint hashedItemId = Crc32.Calc(itemId);
            return GetAssetWithId<T>(group, hashedItemId, returnDefaultIfAssetNotFound);
        }


        /// <param name="hashedItemId">Id of the asset to potentially retrieve</param>
        /// <param name="returnDefaultIfAssetNotFound">Returns the first asset with this groupName by default</param>
        /// <param name="group">Id of the group with which the asset was intialzed NOT the group set through "SetGroup". This is as long it does not match "SetGroup", it should be unified in the developmen branch.</param>
        public static T GetAssetWithId<T>(string group, uint hashedItemId, bool returnDefaultIfAssetNotFound) where T : class, IItemDefinition
        {
            IItemDefinition assetWithId = GetAssetWithId(group, hashedItemId, returnDefaultIfAssetNotFound);
            return assetWithId as T;
        }
        

        /// <summary>
        /// Returns a new list on every call; null means the group is unknown or the name is empty.
        /// </summary>
        protected static List<T> GetAssetsWithGroup<T>(string group) where T : class, IItemDefinition
        {
            if (string.IsNullOrEmpty(group))
                return null;

            if (_itemDatabases.TryGetValue(group, out ItemDatabase itemDatabase))
            {
                var itemDefinitions = itemDatabase.Values.Select(i => i.Item).OfType<T>();
                return itemDefinitions.ToList();
            }
            else
            {
                return null;
            }
        }
        
        public static List<T> GetAssetsWithGroupNullSafe<T>(string group) where T : class, IItemDefinition
        {
            var itemDefinitions = GetAssetsWithGroup<T>(group);
            if (itemDefinitions == null)
                return new List<T>();

            return itemDefinitions;
        }
    }
}
