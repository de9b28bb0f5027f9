/*
 * Resolves Unity's persistent data path once and returns it as a full path.
 */
using System.IO;
using UnityEngine;

public static class PersistentDataPath
{
    private static readonly string CachedPersistentDataPath = Application.persistentDataPath;

    public static string Location { get { return Path.GetFullPath(CachedPersistentDataPath); } }
}
