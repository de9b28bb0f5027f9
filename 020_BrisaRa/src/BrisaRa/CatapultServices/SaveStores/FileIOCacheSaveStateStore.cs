/*
 * Keeps string key-value pairs in a dictionary that is mirrored to one JSON file in the cache
 * storage area. The constructor loads that file once, and after that every read is served from
 * memory. The file is rewritten in full by Save, which SetValue and ClearValue also call when
 * their save flag is true. Changes made with the flag false stay only in memory until some later
 * Save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Catapult.SaveState;
using MIVAREX.Utility;
using Newtonsoft.Json;

namespace BrisaRa.CatapultServices.SaveStores
{
    public class FileIOCacheSaveStateStore : ISaveStateStore
    {
        private const string TAG = "[" + nameof( FileIOCacheSaveStateStore ) + "] ";

        private const string    SaveStoreFileName       = "statestore";

        Dictionary<string, string> _store;

        public FileIOCacheSaveStateStore()
        {
            // If the file cannot be read or parsed, the error is logged, the file is deleted and
            // the store starts empty, so the next save writes fresh content over it.
            if( FileIO.FileExists( FileIO.StorageType.Cache, SaveStoreFileName ) )
            {
                try
                {
                    byte[] data = null;
                    FileIO.ReadAllBytes( FileIO.StorageType.Cache, SaveStoreFileName, ref data );
                    _store = JsonConvert.DeserializeObject<Dictionary<string, string>>( Encoding.UTF8.GetString( data ) );
                }
                catch( Exception e )
                {
                    GDbg.DebugLogError( TAG + "Error loading statestore, will use blank: " + e.Message + "\n" + e.StackTrace );
                    
                    FileIO.DeleteFile( FileIO.StorageType.Cache, SaveStoreFileName );

                    _store = new Dictionary<string, string>( 2 );
                }
            }
            else
            {
                _store = new Dictionary<string, string>( 2 );
            }
        }

        public void SetValue( string key, string value, bool save )
        {
            // The indexer overwrites any existing value for the key instead of throwing on a
            // duplicate.
            _store[ key ] = value;
            if( save )
            {
                Save();
            }
        }

        public string GetValue( string key, string defaultValue )
        {
            return ( _store.TryGetValue( key, out string value ) ? value : defaultValue );
        }

        public void ClearValue( string key, bool save )
        {
            _store.Remove( key );
            if( save )
            {
                Save();
            }
        }

        public void Save()
        {
            // Each save serializes the whole dictionary as UTF-8 JSON, so its cost grows with the
            // number of keys and not with the size of the change.
            FileIO.WriteAllBytes( FileIO.StorageType.Cache, SaveStoreFileName, Encoding.UTF8.GetBytes( JsonConvert.SerializeObject( _store ) ) );
        }
    }
}
