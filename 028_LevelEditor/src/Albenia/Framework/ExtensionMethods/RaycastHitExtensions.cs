using UnityEngine;

namespace Albenia.Framework.ExtensionMethods
{
    public static class RaycastHitExtensions
    {
        /// <summary>
        /// A hit that struck something; a default hit (nothing struck) has no collider.
        /// </summary>
        public static bool IsValid(this RaycastHit hit) => hit.collider != null;
    }
}
