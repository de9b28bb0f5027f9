using System;
using System.Reflection;
using FallGuys.Gateway.Protocol.Client;
using UnityEngine;

public static class ClientBuildDetails
{
    public static readonly string AppVersion = Application.version;

    public static string Platform
    {
        get
        {
#if UNITY_IOS
            return "ios";
#elif UNITY_ANDROID
            return "android";
#else
            return "win";
#endif
        }
    }

    public static string PlatformServiceProvider
    {
        get
        {
#if UNITY_IOS
            return "apple";
#elif UNITY_ANDROID
            return "google";
#else
            return "egs";
#endif
        }
    }
    public static string ProtocolVersion
    {
        get
        {
            if (string.IsNullOrEmpty(_protocolVersion))
            {
                var gatewayProtocolMarker = typeof(FallGuysGatewayClientProtocolMarker);
                Assembly protocolAssembly = Assembly.GetAssembly(gatewayProtocolMarker);
                _protocolVersion = protocolAssembly.GetName().Version.ToString();
            }
            return _protocolVersion;
        }
    }
    private static string _protocolVersion;
}
