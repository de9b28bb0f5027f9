/*
 * Loads one object from a Resources folder as a coroutine and hands it to a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace FG.Common.Loadables
{ 
    public static class ResourcesLoadUtils
    {
        public static IEnumerator Load<T>(string resourcePath, Action<T> assignment) where T : UnityEngine.Object
        {
            if (!string.IsNullOrEmpty(resourcePath))
            {
                ResourceRequest request = Resources.LoadAsync<T>(resourcePath);
                yield return request;

                // Receives null when nothing is found at the path or the object found is not a T;
                // assignment must not be null on this path.
                assignment.Invoke(request.asset as T);
            }
            else
            {
                // An empty path yields one frame and never calls assignment.
                yield return null;
            }
        }
    }
}
