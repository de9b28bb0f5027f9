using System;
using UnityEngine;
using UnityEngine.Assertions;
using System.Runtime.CompilerServices;

public static class CrossPlatformMemberIDExtensions
{
    #region ExtensionMethods
    /// <summary>
    /// Obfuscate a PlayerID / MemberId etc so it is not printed in clear text to the logs / console / storage
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Obsolete("These functions have been removed and now just return '...', anything that was using them should not be logged really (player names/ids)")]
    public static string Obfuscate(this CrossPlatformMemberID id)
    {
        return id.ToString().Obfuscate();
    }
    #endregion ExtensionMethods
}
