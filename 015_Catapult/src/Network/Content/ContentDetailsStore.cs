/*
 * Persists login content details in the save-state store, one entry per DetailType under a key
 * built by Key. For example, DetailType.ETag becomes "ContentDetail:ETag". Reads rebuild a
 * ContentDetail on demand, SaveDetail saves at once, and ClearAllDetails removes the entry for
 * every enum value.
 */
using System;
using Catapult.SaveState;
using UniRx;

namespace Catapult.Network.Content
{
    
    // Stores LoginResponse details, required for UserState
    public class ContentDetailsStore : IContentDetailsStore
    {
        private readonly ISaveStateStore _saveStateStore;

        
        public ContentDetailsStore (ISaveStateStore saveStateStore)
        {
            _saveStateStore = saveStateStore;
        }

        public bool TryGetValue(DetailType type, out ContentDetail detail)
        {
            var valueString = _saveStateStore.GetValue(Key(type), null);
            // Null or empty stored values count as missing, so a detail saved with an empty Value
            // is later read back as absent.
            if (string.IsNullOrEmpty(valueString))
            {
                detail = null;
                return false;
            }

            detail = new ContentDetail(type, valueString);
            return true;
        }

        public void SaveDetail(ContentDetail detail)
        {
            _saveStateStore.SetValue(Key(detail.Type), detail.Value, save: true);
        }
        
        public void ClearAllDetails()
        {
            foreach (DetailType type in Enum.GetValues(typeof(DetailType)))
            {
                // Each clear skips saving so that the single Save below persists all the removals
                // at once.
                _saveStateStore.ClearValue(Key(type), save: false);
            }
            
            _saveStateStore.Save();
        }

        private static string Key(DetailType detailType)
        {
            return $"ContentDetail:{detailType}";
        }
    }
}
