/*
 * Editor-created asset holding size values, all defaulting to zero.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "File IO/Switch Config Values")]
public class SwitchConfigValues : ScriptableObject
{
    /// <summary>
    /// FormerlySerializedAs lets assets saved with the capitalised field names still load into
    /// these fields.
    /// </summary>
    [FormerlySerializedAs("SaveDataSize")]
    public long saveDataSize = 0;
    [FormerlySerializedAs("SaveDataJournalSize")]
    public long saveDataJournalSize = 0;
    [FormerlySerializedAs("CacheStorageSize")]
    public long cacheStorageSize = 0;
    [FormerlySerializedAs("CacheStorageJournalSize")]
    public long cacheStorageJournalSize = 0;
    [FormerlySerializedAs("TemporaryStorageSize")]
    public long temporaryStorageSize = 0;
}
