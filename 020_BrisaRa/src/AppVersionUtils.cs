using System;
using UnityEngine;

public static class AppVersionUtils
{
    /// <summary>
    /// This is parsed once, and the type fails to initialise if Application.version is not in
    /// Version format.
    /// </summary>
    public static readonly Version LocalVersion = new Version(Application.version);

    /// <returns>
    /// OtherIsNewer if the specified version is newer than the local version.
    /// OtherIsOlder if the specified version is older than the local version.
    /// Equal if both versions are the same.
    /// </returns>
    public static ComparisonResult CompareVersionAgainstLocal(Version localVersion, string otherVersionString,
        bool compareOnlyMajorMinorVersions = false)
    {
        bool success = TryParseVersion(otherVersionString, out Version otherVersion);
        if (!success)
        {
            // An unparseable string counts as older, so it can never appear newer than the local
            // build.
            Debug.LogWarning($"[AppVersionUtils] App version '{otherVersionString}' is invalid, treating it as older than local version");
            return ComparisonResult.OtherIsOlder;
        }

        return CompareVersionAgainstLocal(localVersion, otherVersion, compareOnlyMajorMinorVersions);
    }

    /// <returns>
    /// OtherIsNewer if the specified version is newer than the local version.
    /// OtherIsOlder if the specified version is older than the local version.
    /// Equal if both versions are the same.
    /// </returns>
    public static ComparisonResult CompareVersionAgainstLocal(Version localVersion, Version otherVersion,
        bool compareOnlyMajorMinorVersions = false)
    {
        if (compareOnlyMajorMinorVersions)
        {
            otherVersion = SafeCreateVersion(otherVersion.Major, otherVersion.Minor, localVersion.Build, localVersion.Revision);
        }

        int result = localVersion.CompareTo(otherVersion);
        if (result < 0)
        {
            return ComparisonResult.OtherIsNewer;
        }

        if (result > 0)
        {
            return ComparisonResult.OtherIsOlder;
        }

        return ComparisonResult.Equal;
    }

    /// <returns> true if the version was successfully parsed, false otherwise </returns>
    public static bool TryParseVersion(string versionString, out Version version)
    {
        try
        {
            // Null, empty, fewer than two or more than four parts, or non-numeric parts all throw,
            // and each becomes false here.
            version = new Version(versionString);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError($"[AppVersionUtils] Failed to parse App version '{versionString}'\n{e}");
            version = null;
            return false;
        }
    }

    /// <summary>
    /// System.Version rejects negative components, and an unset build or revision reads as -1, as
    /// in local "1.2". The shorter constructors are used instead.
    /// </summary>
    private static Version SafeCreateVersion(int major, int minor, int build, int revision)
    {
        if (build >= 0 && revision >= 0)
        {
            return new Version(major, minor, build, revision);
        }

        if (build >= 0)
        {
            return new Version(major, minor, build);
        }

        return new Version(major, minor);
    }

    public enum ComparisonResult
    {
        OtherIsNewer,
        OtherIsOlder,
        Equal
    }
}
