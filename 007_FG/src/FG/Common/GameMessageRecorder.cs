/*
 * Collects raw message payloads in memory, writes them to a timestamped .msgs file under
 * PersistentDataPath.Location, and reads the newest such file back into the same list. Add appends
 * entries, and ArchiveGameMessages writes every entry in insertion order as a length-prefixed byte
 * block. LoadGameMessages reads those blocks until the stream ends and appends them to whatever
 * the list already holds, rather than replacing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    // =======================================================================================
    /// <summary> Used for recording game messages for later playback. </summary>
    public class GameMessageRecorder
    {
        /// <summary>
        /// Preallocated for 100000 entries so a long recording can grow without early reallocation.
        /// </summary>
        private readonly List<GameMessageEntry> _gameMessages = new List<GameMessageEntry>(100000);

        public void Add(EnumGameMessageType gmt, byte[] data)
        {
            if(_gameMessages == null) return;
            GameMessageEntry entry;
            entry._gmt = gmt;
            // The array reference is stored, not copied, so a caller that later reuses or changes
            // the buffer also changes the recorded entry.
            entry._bytes = data;
            _gameMessages.Add(entry);
        }

        public void ArchiveGameMessages()
        {
            // With nothing recorded, no file is created.
            if (_gameMessages == null || _gameMessages.Count == 0) return;

            // Get filename
            var path = CreateFilePath();

            // FileMode.Create replaces an existing file of the same name, and names only differ to
            // the second, so two archives within one second overwrite each other.
            using (var fs = File.Open(path, FileMode.Create, FileAccess.ReadWrite))
            {
                var writer = new BinaryWriter(fs);
                foreach (var gameMessage in _gameMessages)
                {
                    gameMessage.Serialize(writer);
                }
                writer.Flush();
                fs.Flush();
                Debug.Log(string.Format("\"{0}\" file size is {1}", path, fs.Length));
                fs.Close();
            }            
        }

        public void LoadGameMessages()
        {
            if (_gameMessages == null) return;

            // Find the newest *.msgs file
            var dirInfo = new DirectoryInfo(PersistentDataPath.Location);
            var files = dirInfo.GetFiles("*.msgs");
            var lastest = DateTime.MinValue;
            var path = "";

            foreach (var fileInfo in files)
            {
                // The comparison is strictly greater, so among files with equal write times the
                // first one enumerated is kept; with no .msgs files, path stays empty and nothing
                // is loaded.
                if (fileInfo.LastWriteTime > lastest)
                {
                    lastest = fileInfo.LastWriteTime;
                    path = fileInfo.FullName;
                }
            }

            // Deserialize that file
            if (!string.IsNullOrEmpty(path))
            {
                Debug.Log("Loading Game Messages from " + path);
                using (var fs = File.Open(path, FileMode.Open))
                {
                    BinaryReader reader = new BinaryReader(fs);
                    // Reads length-prefixed entries until the end of the file; only the bytes are
                    // restored, so each loaded entry's _gmt stays at the enum's default value.
                    while (reader.BaseStream.Position != reader.BaseStream.Length)
                    {
                        GameMessageEntry gameMessage = new GameMessageEntry();
                        gameMessage.Deserialize(reader);
                        _gameMessages.Add(gameMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Everything's in UTC - AWS server and the game itself
        /// </summary>
        protected string CreateFilePath()
        {
            // Filename = date (UTC) + "." + extension
            string date = DateTime.UtcNow.ToString("s").Replace(':', '.');
            var extension = "msgs";
            return PersistentDataPath.Location + "/messages-" + date + "." + extension;
        }

        /// <summary> Internal struct used for manipulating a the game messages as a byte array </summary>
        private struct GameMessageEntry
        {
            public EnumGameMessageType _gmt;
            public byte[] _bytes;

            public void Deserialize(BinaryReader reader)
            {
                var length = reader.ReadInt32();
                _bytes = reader.ReadBytes(length);
            }

            public void Serialize(BinaryWriter writer)
            {
                writer.Write(_bytes.Length);
                writer.Write(_bytes);
            }
        }
    }
}
