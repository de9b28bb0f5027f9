/*
 * Builds a slash-joined hierarchy path for a Transform by walking up its parents and putting each
 * name in front.
 */
using System.Text;
using UnityEngine;

namespace Albenia.Framework.ExtensionMethods
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The object's place in the hierarchy, root first, e.g. "Level/Floor/Wall".
        /// </summary>
        public static string GetPath(this Transform transform)
        {
            if (transform == null)
            {
                // A null transform gives an empty string, not null.
                return string.Empty;
            }

            var path = new StringBuilder(transform.name);
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
            {
                // Each ancestor goes to the front, so Wall under Floor under Level builds Wall,
                // then Floor/Wall, then Level/Floor/Wall.
                path.Insert(0, parent.name + "/");
            }

            return path.ToString();
        }
    }
}
