using System.Globalization;
using Rewired;
using UnityEngine;

internal sealed class RuntimeTagProvider : IFGTagProvider
{
    public void SetTags(Sentry.Scope scope)
    {
        if (scope == null) return;
        // Api compatibility level
        scope.SetTag("api.compatibility", GetApiCompatibility());
        // Scripting backend
        scope.SetTag("scripting.backend", GetScriptingBackend());
        // application - product name
        scope.SetTag("application", Application.productName);
        // application version - application version
        scope.SetTag("application.version", Application.version);
        // web url where the applicatio is running
        if (!Application.absoluteURL.IsNullOrEmpty()) scope.SetTag("application.url", Application.absoluteURL);
        // application - company name
        scope.SetTag("application.company.name", Application.companyName);
        // application identifier
        if (!Application.identifier.IsNullOrEmpty()) scope.SetTag("application.id", Application.identifier);
        // application - is editor
        scope.SetTag("application.editor", Application.isEditor.ToString(CultureInfo.InvariantCulture));
        // application - is mobile
        scope.SetTag("application.mobile", Application.isMobilePlatform.ToString(CultureInfo.InvariantCulture));
        // application - sand box type
        scope.SetTag("application.sandboxType", Application.sandboxType.ToString());
        // system language
        scope.SetTag("application.system.language", Application.systemLanguage.ToString());
        // unity version
        scope.SetTag("application.unity.version", Application.unityVersion);
        // is development build?
        scope.SetTag("application.debug", Debug.isDebugBuild.ToString());
    }
    
    private string GetScriptingBackend()
    {
        string backend;
#if IL2CPP
        backend = "IL2CPP";
#else
        backend = "Mono";
#endif

        return backend;
    }

    private string GetApiCompatibility()
    {
        string apiCompatibility;
#if NET_4_6
        apiCompatibility = ".NET 4.x";
#else
        apiCompatibility = ".NET Framework 4.5";
#endif

        return apiCompatibility;
    }
}
