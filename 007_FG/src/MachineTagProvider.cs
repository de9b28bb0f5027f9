/*
 * Writes hardware and OS facts onto a Sentry scope as string tags. SetTags is the only entry
 * point: it ignores a null scope, then fills OS, CPU, audio, uptime and memory tags before
 * graphics tags. Numbers and booleans are formatted with the invariant culture so tag values read
 * the same under every locale. System memory, which Unity reports in megabytes, is tagged in bytes
 * using long math, e.g. 16384 MB gives 17179869184, a value past the int range, and it is skipped
 * when Unity reports 0.
 */
using System;
using System.Globalization;
using Sentry;
using UnityEngine;

/// <summary>
/// This tag provider returns hardware specific information for tagging sentry events.
/// </summary>
internal sealed class MachineTagProvider : IFGTagProvider
{
    /// <summary>
    /// Sets the tags on a given scope.
    /// Note for this instance that these tags are all static hence this should only be used
    /// as a static tag provider.
    /// </summary>
    public void SetTags(Scope scope)
    {
        if (scope == null) return;
        
        SetOSTags(scope);
        SetGraphicCardTags(scope);
    }
    
    private void SetOSTags(Scope scope)
    {
        // GetEnvironmentVariable returns null when the variable is unset; the machine tag is
        // written, lower-cased, only when the IsNullOrEmpty check fails.
        string osArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
        if (!osArchitecture.IsNullOrEmpty())
        {
            scope.SetTag("uname.machine", osArchitecture.ToLower()); 
        }

        // Sysname uses the friendly mapping from GetPlatformName, while fullname and family carry
        // Unity's raw operating system strings.
        scope.SetTag("uname.sysname", GetPlatformName());
        scope.SetTag("uname.version", Environment.OSVersion.Version.ToString());
        scope.SetTag("uname.fullname", SystemInfo.operatingSystem);
        scope.SetTag("uname.family", SystemInfo.operatingSystemFamily.ToString());
        scope.SetTag("cpu.count", SystemInfo.processorCount.ToString(CultureInfo.InvariantCulture));
        scope.SetTag("cpu.frequency", SystemInfo.processorFrequency.ToString(CultureInfo.InvariantCulture));
        scope.SetTag("cpu.brand", SystemInfo.processorType);
        scope.SetTag("audio.supported", SystemInfo.supportsAudio.ToString(CultureInfo.InvariantCulture));

        // TickCount counts milliseconds since the system started and wraps to negative after about
        // 24.9 days; any value at or below zero is tagged as Int32.MaxValue instead, e.g. -5000
        // becomes 2147483647.
        int systemTimeTicks = Environment.TickCount;
        if (systemTimeTicks <= 0) systemTimeTicks = Int32.MaxValue;

        scope.SetTag("cpu.boottime", systemTimeTicks.ToString(CultureInfo.InvariantCulture));

        // Physical Memory, technically we have Virtual or RSS.
        // This could be the wrong thing.
        if (SystemInfo.systemMemorySize != 0) scope.SetTag("vm.rss.size", ((long)SystemInfo.systemMemorySize * 1024 * 1024).ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Copies SystemInfo graphics values as they are; numeric ids, memory and shader level use the
    /// invariant culture, and booleans render as True or False.
    /// </summary>
    private void SetGraphicCardTags(Scope scope)
    {
        scope.SetTag("graphic.type", SystemInfo.graphicsDeviceType.ToString());
        scope.SetTag("graphic.memory", SystemInfo.graphicsMemorySize.ToString(CultureInfo.InvariantCulture));
        scope.SetTag("graphic.id", SystemInfo.graphicsDeviceID.ToString(CultureInfo.InvariantCulture));
        scope.SetTag("graphic.name", SystemInfo.graphicsDeviceName);
        scope.SetTag("graphic.vendor", SystemInfo.graphicsDeviceVendor);
        scope.SetTag("graphic.vendor.id", SystemInfo.graphicsDeviceVendorID.ToString(CultureInfo.InvariantCulture));
        scope.SetTag("graphic.driver.version", SystemInfo.graphicsDeviceVersion);
        scope.SetTag("graphic.multithreaded", SystemInfo.graphicsMultiThreaded.ToString(CultureInfo.InvariantCulture));
        scope.SetTag("graphic.shader", SystemInfo.graphicsShaderLevel.ToString(CultureInfo.InvariantCulture));
        scope.SetTag("graphic.topUv", SystemInfo.graphicsUVStartsAtTop.ToString(CultureInfo.InvariantCulture));
    }

    private string GetPlatformName()
    {
        // Groups related runtime platforms under one name, e.g. the Windows editor, the Windows
        // player and all three WSA players report Windows.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            
            case RuntimePlatform.IPhonePlayer:
                return "IOS";
            
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.LinuxEditor:
                return "Linux";
            
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
                return "Mac OS";
            
            case RuntimePlatform.PS3:
                return "ps3";
            
            case RuntimePlatform.PS4:
                return "ps4";
            
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WSAPlayerX64:
            case RuntimePlatform.WSAPlayerX86:
            case RuntimePlatform.WSAPlayerARM:
                return "Windows";
            
            case RuntimePlatform.XboxOne:
            case RuntimePlatform.XBOX360:
                return "Xbox";
            
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";

            case RuntimePlatform.Switch:
                return "switch";

            case RuntimePlatform.WiiU:
                return "WiiU";

            case RuntimePlatform.tvOS:
                return "tvOS";
            
            case RuntimePlatform.TizenPlayer:
            case RuntimePlatform.SamsungTVPlayer:
                return "Samsung TV";

            // Any platform not listed falls back to the enum's own name, so every platform still
            // gets a sysname tag.
            default:
                return Application.platform.ToString();
        }
    }
}
