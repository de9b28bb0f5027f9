/*
 * Routes file and directory operations through one root folder. Every public call prefixes the
 * path with the mount folder for its storage type, rejects empty or overlong results, logs, and
 * then calls System.IO. All storage types resolve to the persistent data path, so they share one
 * folder. Logging of normal operations stays off until Initialise finds -logFileIO on the command
 * line, while errors are always logged. The symbol defined here keeps calls to both log methods
 * compiled in.
 */
#define GDBG_LOGS_ENABLED

using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Wraps file I/O in a platform agnostic wrapper that uses the mount points defined by each platform
/// </summary>
public static class FileIO
{
    /// <summary>
    /// Captured once when the class is first used; all three mounts are the same folder.
    /// </summary>
    private static readonly string CacheMountName = PersistentDataPath.Location;
    private static readonly string HostMountName = PersistentDataPath.Location;
    private static readonly string SaveMountName = PersistentDataPath.Location;

    /// <summary>
    /// Applies to the full path after the mount is prefixed, so a 20-character name under a
    /// 240-character mount gives 261 characters and is rejected.
    /// </summary>
    private const int MaxPathLength = 256;

    private static bool _enableLog = false;

    //==============================
    // Public API
    //==============================

    public enum StorageType
    {
        Cache,
        Host,
        Save,
        PERSISTENT_DATA,
        PersistentDataPath
    }

    public static void Initialise()
    {
        // Array.Find returns null when the flag is absent, which turns logging off.
        _enableLog = !string.IsNullOrEmpty(Array.Find(Environment.GetCommandLineArgs(), x => x == "-logFileIO"));
    }

    /// <summary>
    /// Calls are kept only where GDBG_LOGS_ENABLED is defined, which this file does at its top.
    /// </summary>
    [Conditional("GDBG_LOGS_ENABLED")]
    private static void Log(string text)
    {
        if (_enableLog)
        {
            Debug.Log("[FileIO] " + text);
        }
    }

    [Conditional("GDBG_LOGS_ENABLED")]
    private static void LogError(string text)
    {
        Debug.LogError("[FileIO] " + text);
    }

    //==============================
    // File Mount Handling
    //==============================

    public static string GetMountPath(StorageType storageType, bool removePathing = false)
    {
        string mountPath = string.Empty;
        switch (storageType)
        {
            case StorageType.Cache:
                mountPath = CacheMountName;
                break;
            case StorageType.Host:
                mountPath = HostMountName;
                break;
            case StorageType.Save:
                mountPath = SaveMountName;
                break;
            case StorageType.PERSISTENT_DATA:
            case StorageType.PersistentDataPath:
                mountPath = PersistentDataPath.Location;
                break;
            default:
                // Undefined enum values, such as a cast integer, throw here rather than fall back
                // to a default mount.
                throw new Exception($"GetMountPath storageType is invalid: {storageType}");
        }
        if (removePathing == true)
        {
            // Keeps only the text before the first colon, so C:/Data/Game becomes C; a mount
            // without a colon is returned whole.
            mountPath = mountPath.Split(':')[0];
        }
        return mountPath;
    }

    private static string AffixMountPath(StorageType storageType, string path)
    {
        path = path ?? string.Empty;
        var mountPath = GetMountPath(storageType);
        // A path that already begins with the mount is left as is, which lets internal calls pass
        // an already prefixed path without doubling it.
        if (path.StartsWith(mountPath) == false)
        {
            path = Path.Combine(mountPath, path);
        }
        path = path.Replace("//", "/");
        path = path.Replace("\\", "/");

        return path;
    }

    private static bool CheckPathIsValid(string path)
    {
        if (string.IsNullOrWhiteSpace(path) == true)
        {
            LogError($"The path was either null or empty: '{path}'");
            return false;
        }
        if (path.Length >= MaxPathLength)
        {
            LogError($"The path is too long. Path: '{path}'. Length: {path.Length}. Max length: {MaxPathLength}.");
            return false;
        }

        return true;
    }

    //===============================
    // File Handling
    //===============================

    public static bool FileExists(StorageType storageType, string path)
    {
        path = AffixMountPath(storageType, path);
        if (CheckPathIsValid(path) == false)
        {
            return false;
        }

        Log($"FileExists() called. Path: '{path}'");

        bool exists = false;

        exists = File.Exists(path);

        Log($"FileExists() finished. Exists: {exists}. Path: '{path}'");

        return exists;
    }

    public static bool CreateFile(StorageType storageType, string path, long size, out long alignedFileSize)
    {
        alignedFileSize = 0;

        path = AffixMountPath(storageType, path);
        if (CheckPathIsValid(path) == false)
        {
            return false;
        }

        Log($"CreateFile() called. Path: '{path}'. Size: {size}");

        bool created = false;
        long alignedSize = CalculateAlignedDataSize(size);

        // An existing file is left untouched and still counts as success.
        if (FileExists(storageType, path) == true)
        {
            Log($"File already exists. Path: '{path}'");

            alignedFileSize = alignedSize;
            return true;
        }

        // The new file is empty whatever size is requested; the stream is disposed at once so no
        // handle stays open.
        var fileStream = File.Create(path);
        fileStream.Dispose();
        created = true;

        alignedFileSize = alignedSize;
        Log($"CreateFile() finished. Created: {created}. Path: '{path}'");
        return true;
    }

    public static bool DeleteFile(StorageType storageType, string path)
    {
        // The existence check runs on the caller's path, so a missing file is reported with the
        // unprefixed path and returns false.
        if (FileExists(storageType, path) == false)
        {
            LogError($"Ignoring a file deletion for a file that does not exist. Path: '{path}'");
            return false;
        }

        path = AffixMountPath(storageType, path);
        if (CheckPathIsValid(path) == false)
        {
            return false;
        }

        Log($"DeleteFile(). Path: '{path}'");

        bool succeeded = false;
        // Only deletion catches exceptions and turns a failure into a logged false; other
        // operations here let System.IO exceptions reach the caller.
        try
        {
            File.Delete(path);
            succeeded = true;
        }
        catch (Exception e)
        {
            succeeded = false;
            LogError(e.Message);
        }

        Log($"DeleteFile() finished. Deleted: {succeeded}. Path: '{path}'");

        return succeeded;
    }

    public static bool DirectoryExists(StorageType storageType, string path)
    {
        path = AffixMountPath(storageType, path);
        if (CheckPathIsValid(path) == false)
        {
            return false;
        }

        Log($"DirectoryExists() called. Path: '{path}'");

        var exists = Directory.Exists(path);

        Log($"DirectoryExists() finished. Exists: {exists}. Path: '{path}'");

        return exists;
    }

    public static bool CreateDirectory(StorageType storageType, string path)
    {
        path = AffixMountPath(storageType, path);
        if (CheckPathIsValid(path) == false)
        {
            return false;
        }

        Log($"CreateDirectory(). Path: '{path}'");

        // Creates any missing parent folders and does nothing if the folder already exists, so it
        // returns true whenever it does not throw.
        Directory.CreateDirectory(path);
        return true;
    }

    private static readonly System.Collections.Generic.List<string> _getFileCache = new System.Collections.Generic.List<string>(20);

    public static string[] GetFiles(StorageType storageType, string path, string searchPattern = null)
    {
        // An invalid path returns this empty array; a missing folder makes Directory.GetFiles
        // throw instead.
        string[] files = new string[0];

        path = AffixMountPath(storageType, path);
        if (CheckPathIsValid(path) == false)
        {
            return files;
        }

        Log($"GetFiles(). Path: '{path}'");

        if (searchPattern == null)
        {
            // Returned entries include the prefixed folder path, not just file names.
            files = Directory.GetFiles(path);
        }
        else
        {
            files = Directory.GetFiles(path, searchPattern);
        }

        Log("Found files:\n" + string.Join("\n", files));

        return files;
    }

    public static int ReadAllBytes(StorageType storageType, string path, ref byte[] bytes)
    {
        int numBytes = 0;

        // The buffer is reused when large enough and only ever grown, so it can be longer than the
        // file; the return value is the count of valid bytes. For a 100-byte buffer and a 40-byte
        // file, the buffer stays 100 long and 40 is returned.
        bytes = bytes ?? new byte[0];

        path = AffixMountPath(storageType, path);
        if (CheckPathIsValid(path) == false)
        {
            return numBytes;
        }

        Log($"ReadAllBytes() called. Path: '{path}'");

        // An invalid path and a missing file both return 0, as does an empty file.
        if (FileExists(storageType, path) == false)
        {
            LogError($"Ignoring a file read for a file that doesn't exist. Path: '{path}'");
            return numBytes;
        }

        using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            numBytes = (int)fs.Length;
            if (bytes.Length < numBytes)
            {
                Array.Resize(ref bytes, numBytes);
            }

            fs.Read(bytes, 0, numBytes);
        }

        return numBytes;
    }

    public static bool WriteAllBytes(StorageType storageType, string path, byte[] bytes)
    {
        // A null array passes a count of zero, but WriteBytes rejects null before using it.
        return WriteBytes(storageType, path, bytes, bytes?.Length ?? 0);
    }

    public static bool WriteBytes(StorageType storageType, string path, byte[] bytes, long numBytes)
    {
        if (bytes == null)
        {
            LogError($"Ignoring a file write as the byte array was null. Path: '{path}'");
            return false;
        }

        path = AffixMountPath(storageType, path);
        if (CheckPathIsValid(path) == false)
        {
            return false;
        }

        Log($"WriteBytes() called. Path: '{path}'");

        bool succeeded = false;
        // FileMode.Create replaces any existing contents, so the file holds exactly the first
        // numBytes bytes; with a 10-byte array and numBytes of 4, the file is 4 bytes long.
        using (FileStream fileStream = File.Open(path, FileMode.Create, FileAccess.Write))
        {
            fileStream.Write(bytes, 0, (int)numBytes);
            succeeded = true;
        }

        return succeeded;
    }

    /// <summary>
    /// Returns its input unchanged, and CreateFile reports this value as the aligned size.
    /// </summary>
    private static long CalculateAlignedDataSize(long dataSize)
    {
        Log($"CalculateDataSize() called. Size: {dataSize}");
        long sizeBytes = dataSize;
        Log($"CalcaulateDataSize() finished. Aligned size: {sizeBytes}");
        return sizeBytes;
    }
}
