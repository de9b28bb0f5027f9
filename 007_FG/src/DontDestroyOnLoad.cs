using UnityEngine;

/// <summary>
///     MonoBehaviour that allows for more control over objects that need to survive scene reloads.
/// </summary>
/// <remarks>
///     This is a good alternative to making something a MonoSingleton and this should be preferred for things that aren't
///     meant to be global singletons.
/// </remarks>
public class DontDestroyOnLoad : MonoBehaviour
{
    /// <summary>
    /// Runs in Awake so the object is marked to survive loads before any scene change can destroy
    /// it; only root objects are kept by Unity.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
