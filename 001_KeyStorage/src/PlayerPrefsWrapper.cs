/*
 * Passes PlayerPrefs calls straight through to Unity, storing bools as the ints 0 and 1. It also
 * keeps refresh callbacks grouped by priority. Invoking them runs Highest, then High, then Normal,
 * with the newest callback first within each group.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Wrapper for PlayerPrefs.
/// </summary>
public static class PlayerPrefsWrapper
{
    /// <summary>
    /// A group's list is created on the first registration at that priority and never removed.
    /// </summary>
    static Dictionary<RefreshDelegatePriority, List<OnPlayerPrefsRefreshedDelegate>> _refreshDelegates =
        new Dictionary<RefreshDelegatePriority, List<OnPlayerPrefsRefreshedDelegate>>();

    public enum RefreshDelegatePriority
    {
        Normal,
        High,
        Highest
    }

    public delegate void OnPlayerPrefsRefreshedDelegate();

    public static void AddRefreshDelegate(OnPlayerPrefsRefreshedDelegate callback, RefreshDelegatePriority priority = RefreshDelegatePriority.Normal)
    {
        if (_refreshDelegates.ContainsKey(priority) == false)
        {
            _refreshDelegates.Add(priority, new List<OnPlayerPrefsRefreshedDelegate>());
        }

        var delegates = _refreshDelegates[priority];
        // A callback already in this group is not added twice, though it can sit in several
        // groups.
        if (delegates.Contains(callback) == false)
        {
            delegates.Add(callback);
        }
    }

    public static void RemoveRefreshDelegate(OnPlayerPrefsRefreshedDelegate callback)
    {
        // Removes the callback from every group, whatever priority it was added with.
        foreach (var del in _refreshDelegates.Values)
        {
            del.Remove(callback);
        }
    }

    static void InvokeRefreshDelegates()
    {
        InvokeRefreshDelegatesInternal(RefreshDelegatePriority.Highest);
        InvokeRefreshDelegatesInternal(RefreshDelegatePriority.High);
        InvokeRefreshDelegatesInternal(RefreshDelegatePriority.Normal);
    }

    static void InvokeRefreshDelegatesInternal(RefreshDelegatePriority priority)
    {
        if (_refreshDelegates.ContainsKey(priority) == true)
        {
            var delegates = _refreshDelegates[priority];
            // Walking backwards lets a callback remove itself during the call without another
            // being skipped; null entries are passed over.
            for (var i = delegates.Count - 1; i >= 0; --i)
            {
                delegates[i]?.Invoke();
            }
        }
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        var storedValue = GetInt(key, defaultValue ? 1 : 0);
        // Any nonzero stored int reads as true, so a stored 5 gives true; a missing key gives the
        // default.
        if (storedValue == 0)
        {
            return false;
        }
        return true;
    }

    public static void SetBool(string key, bool setValue)
    {
        SetInt(key, setValue ? 1 : 0);
    }

    public static void Init() { }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    /// <summary>
    /// A missing key returns an empty string unless another default is passed.
    /// </summary>
    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetInt(string key, int setValue)
    {
        PlayerPrefs.SetInt(key, setValue);
    }

    public static void SetFloat(string key, float setValue)
    {
        PlayerPrefs.SetFloat(key, setValue);
    }

    public static void SetString(string key, string setValue)
    {
        PlayerPrefs.SetString(key, setValue);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string keyToDel)
    {
        PlayerPrefs.DeleteKey(keyToDel);
    }

    [Conditional("DEBUG_OUTPUT")]
    static void Log(string text)
    {
    }
}
