/*
 * Passes every call on to a PlayerPrefsWrapperSaveStateStore and prefixes each key with the index
 * given to the constructor. Stores built with different indexes therefore read and write separate
 * keys in the same backing store.
 */
using Catapult.SaveState;
using FG.Common.CatapultServices;

namespace BrisaRa.CatapultServices.SaveStores
{
    public class MultiClientPlayerPrefsSaveStateStore : ISaveStateStore
    {
        private readonly int _index;
        private readonly ISaveStateStore _store;

        public MultiClientPlayerPrefsSaveStateStore( int index )
        {
            _index = index;
            _store = new PlayerPrefsWrapperSaveStateStore();
        }

        public void ClearValue( string key, bool save )
        {
            // For example, index 2 with key "volume" becomes "2_volume". The same prefix is built
            // in GetValue and SetValue, and the save flag is passed through unchanged.
            _store.ClearValue( _index.ToString() + "_" + key, save );
        }

        public string GetValue( string key, string defaultValue )
        {
            return _store.GetValue( _index.ToString() + "_" + key, defaultValue );
        }

        public void Save()
        {
            _store.Save();
        }

        public void SetValue( string key, string value, bool save )
        {
            _store.SetValue( _index.ToString() + "_" + key, value, save );
        }
    }
}
