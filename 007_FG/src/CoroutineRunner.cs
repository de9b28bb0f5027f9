using System.Collections;
using MIVAREX.Utility;
using UnityEngine;

/// <summary>
/// Hosts coroutines for code that is not a behaviour itself; created on first use and kept
/// across scene loads.
/// </summary>
public class CoroutineRunner : Singleton<CoroutineRunner>
{
    public static Coroutine Begin(IEnumerator routine)
    {
        return Instance.StartCoroutine(routine);
    }
}
