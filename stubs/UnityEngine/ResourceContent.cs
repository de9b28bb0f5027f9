// Stand-in for the assets a build ships in its Resources folders: none come with the project, so the program
// (or a test) puts the ones it has under their paths and Resources.Load finds them there.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class ResourceContent
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            lock (s_Assets) s_Assets[path] = asset;
        }

        public static bool Unregister(string path)
        {
            lock (s_Assets) return s_Assets.Remove(path);
        }

        internal static T Find<T>(string path) where T : Object
        {
            lock (s_Assets) return path != null && s_Assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }
}
