/*
 * Holds key-value pairs in a dictionary that lasts only as long as the instance. The save flags
 * are ignored and Save does nothing, so no value outlives the object.
 */
using System.Collections.Generic;
using Catapult.SaveState;

namespace BrisaRa.CatapultServices.SaveStores
{
    public class InMemorySaveStateStore : ISaveStateStore
    {
        private readonly Dictionary<string, string> _store;

        public InMemorySaveStateStore()
        {
            _store = new Dictionary<string, string>( 8 );
        }

        public void SetValue( string key, string value, bool save )
        {
            _store[ key ] = value;
        }

        public string GetValue( string key, string defaultValue )
        {
            // A missing key returns the caller's default and does not add an entry.
            return ( _store.TryGetValue( key, out string value ) ? value : defaultValue );
        }

        public void ClearValue( string key, bool save )
        {
            _store.Remove( key );
        }

        public void Save()
        {
        }
    }
}
