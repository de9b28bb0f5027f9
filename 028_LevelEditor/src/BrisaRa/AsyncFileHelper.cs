/*
 * Wraps the framework's async file enumerate and read operations in coroutines run on the
 * singleton instance and returns typed coroutine objects whose final yield carries the result.
 * Each coroutine polls its operation until Finished, waiting on a shared yield instruction between
 * polls. ReadFile first confirms through enumeration that the file exists. It yields an empty
 * string when the file is missing or the read fails.
 */
using System;using System.Collections;using System.IO; using System.Text; using MIVAREX.Utility; using UnityEngine; using Albenia.Framework.ExtensionMethods;
#pragma warning disable 436
namespace BrisaRa { public class AsyncFileHelper: Singleton<AsyncFileHelper>
    {
        private static IEnumerator ReadFileCR(Framework.AsyncFileIO.MountPoint mountPoint, string directory, string filename)
        {
            // Stays empty on a missing file or a failed read, so callers cannot tell an empty file
            // from a failure.
            string contents = string.Empty;

            Framework.AsyncFileIO.IFileEnumerateAsync fileCheckAsync = Framework.AsyncFileIO.FileEnumerateAsync.Create(mountPoint, directory, filename, false);
            while (!fileCheckAsync.Finished)
            { yield return _yieldInstruction; }

            // Existence requires the enumeration to succeed and return at least one entry for the
            // filename.
            if (fileCheckAsync.Success && fileCheckAsync.Entries.Length > 0)
            {
                Framework.AsyncFileIO.IFileReadAsync readFileAsync = Framework.AsyncFileIO.FileReadAsync.Create(mountPoint, directory, filename);
                while (!readFileAsync.Finished)
                { yield return _yieldInstruction; }

                if (readFileAsync.Success)
                { contents = Encoding.UTF8.GetString(readFileAsync.Data); }
            }
            else { GDbg.DebugLogError("AsyncFileHelper.ReadFile: Error, file does not exist - \"" + Path.Combine(directory, filename) + "\""); }

            yield return contents;
        }
        public static Albenia.Framework.ExtensionMethods.MonoBehaviorExtensions.Coroutine<string> ReadFile(Framework.AsyncFileIO.MountPoint mountPoint, string directory, string filename)
        {
            // Runs on the singleton's MonoBehaviour, so the read keeps going only while that
            // object is active.
            return Instance.StartCoroutine<string>(ReadFileCR(mountPoint, directory, filename));
        }

        private static IEnumerator EnumerateCR(Framework.AsyncFileIO.MountPoint mountPoint, string directory, string searchPattern, bool includeSubdirs)
        {
            Framework.AsyncFileIO.IFileEnumerateAsync enumeratedFilesAsync = Framework.AsyncFileIO.FileEnumerateAsync.Create(mountPoint, directory, searchPattern, includeSubdirs);
            while (!enumeratedFilesAsync.Finished)
            { yield return _yieldInstruction; }

            // Entries are yielded without checking Success.
            yield return enumeratedFilesAsync.Entries;
        }
        public static Albenia.Framework.ExtensionMethods.MonoBehaviorExtensions.Coroutine<string[]> Enumerate(Framework.AsyncFileIO.MountPoint mountPoint, string directory, string searchPattern, bool includeSubdirs)
        {
            return Instance.StartCoroutine<string[]>(EnumerateCR(mountPoint, directory, searchPattern, includeSubdirs));
        }
        /// <summary>
        /// The yield instruction is static and set only here; coroutines started before Awake yield
        /// null, which Unity treats as waiting a single frame.
        /// </summary>
        void Awake()
        {
            AsyncFileHelper._yieldInstruction = Albenia.Framework.Helpers.SafeWaitForEndOfFrame();
        }

        private static UnityEngine.YieldInstruction _yieldInstruction;
    }
}
