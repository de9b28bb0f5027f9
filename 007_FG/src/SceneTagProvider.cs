using UnityEngine.SceneManagement;

/// <summary>
/// Tags describe the active scene at the moment an event is built, so they are filled per event in
/// GetTags rather than once on the scope.
/// </summary>
internal sealed class SceneTagProvider : IFGDynamicTagProvider
{
    public void GetTags(Sentry.SentryEvent sentryEvent)
    {
        if (sentryEvent == null) return;
        // Active scene information
        Scene activeScene = SceneManager.GetActiveScene();
        
        // Scene count loaded in the build settings
        if (SceneManager.sceneCountInBuildSettings > 0)
        {
            sentryEvent.SetTag("scene.count.build", SceneManager.sceneCountInBuildSettings.ToString());
        }
        
        // Scene count loaded - normally 1 when we have a scene loaded, but that could change in the future if we
        // change our loading strategy.
        sentryEvent.SetTag("scene.count", SceneManager.sceneCount.ToString());
        // Current active scene
        sentryEvent.SetTag("scene.active", activeScene.name);
        // Current active scene build index (the order in which it is included in the Build settings.)
        sentryEvent.SetTag("scene.buildIndex", activeScene.buildIndex.ToString());
        // A scene's Handle uniquely identifies it.
        sentryEvent.SetTag("scene.handle", activeScene.handle.ToString());
        // Returns true if the Scene needs to be saved.
        sentryEvent.SetTag("scene.isDirty", activeScene.isDirty.ToString());
        // Is the Scene loaded?
        sentryEvent.SetTag("scene.isLoaded", activeScene.isLoaded.ToString());
        // Returns the full path of the scene including the .unity extension.
        sentryEvent.SetTag("scene.path", activeScene.path);
    }

    /// <summary>
    /// Registers every scene key on the scope with an empty value; the real values are written onto
    /// each event by GetTags before it is sent.
    /// </summary>
    public void SetTags(Sentry.Scope scope)
    {
        if (scope == null) return;
        // Active scene information
        Scene activeScene = SceneManager.GetActiveScene();
        
        scope.SetTag("scene.count.build", "");
        scope.SetTag("scene.count", "");
        scope.SetTag("scene.active", "");
        scope.SetTag("scene.buildIndex", "");
        scope.SetTag("scene.handle", "");
        scope.SetTag("scene.isDirty", "");
        scope.SetTag("scene.isLoaded", "");
        scope.SetTag("scene.path", "");
    }
    
    /// <summary>
    /// Unsets exactly the keys SetTags registered, so the two lists must be kept in step.
    /// </summary>
    public void RemoveTags(Sentry.Scope scope)
    {
        if (scope == null) return;
        
        scope.UnsetTag("scene.count.build");
        scope.UnsetTag("scene.count");
        scope.UnsetTag("scene.active");
        scope.UnsetTag("scene.buildIndex");
        scope.UnsetTag("scene.handle");
        scope.UnsetTag("scene.isDirty");
        scope.UnsetTag("scene.isLoaded");
        scope.UnsetTag("scene.path");
    }
}
