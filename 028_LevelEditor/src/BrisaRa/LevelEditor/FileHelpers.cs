/*
 * Static helpers for level files in the save-data levels folder: one strips line ends from a
 * string, one coroutine copies a level's .png and .json files to a new name, and one deletes a
 * level's .json file. The two coroutines must be driven by a Unity coroutine runner. Each async
 * file operation is polled once per frame until Finished, so a caller that stops iterating leaves
 * the later steps undone.
 */
using System.Collections;
using System.IO;
using Framework.AsyncFileIO;
using UnityEngine;
using Albenia.Framework;

namespace BrisaRa.LevelEditor
{
    public class FileHelpers
    {
        /// <summary>
        /// Extensions that DuplicateLevel copies, in this order: the .png first, then the .json.
        /// </summary>
        private static readonly string[] _extensions = new string[] { ".png", ".json" };

        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
        }

        public static string RemoveLineEnds(string input)
        {
            string result = "";

            foreach (char character in input)
            {
                // Drops every '\r' and '\n' and keeps all other characters in order, e.g. "a\r\nb"
                // becomes "ab".
                if (character != '\r' && character != '\n')
                {
                    result += character;
                }
            }

            return result;
        }

        public static IEnumerator DuplicateLevel(string sourcePath, string destinationPath)
        {
            string sourceFile = Path.GetFileName(sourcePath);
            string destinationFile = Path.GetFileName(destinationPath);
            YieldInstruction wait = Helpers.SafeWaitForEndOfFrame();

            foreach (string ext in _extensions)
            {
                // Searches for the source name with this extension swapped in, e.g. source
                // "lvl.json" with ".png" looks for "lvl.png". A failed or empty lookup skips only
                // this extension.
                IFileEnumerateAsync fileEnumerateAsync = FileEnumerateAsync.Create(MountPoint.SaveData, FG.Common.LevelEditorManagerProxy.levelsFolder, Path.ChangeExtension(sourceFile, ext), false);
                while (!fileEnumerateAsync.Finished)
                {
                    yield return wait;
                }

                if (!fileEnumerateAsync.Success || fileEnumerateAsync.Entries.Length == 0)
                {
                    continue;
                }

                IFileReadAsync fileReadAsync = FileReadAsync.Create(MountPoint.SaveData, FG.Common.LevelEditorManagerProxy.levelsFolder, fileEnumerateAsync.Entries[0]);
                while (!fileReadAsync.Finished)
                {
                    yield return wait;
                }

                if (!fileReadAsync.Success)
                {
                    continue;
                }

                // The extension is appended to the destination file name rather than swapped in,
                // so destination "copy" yields "copy.png" and "copy.json".
                IFileWriteAsync fileWriteAsync = FileWriteAsync.Create(MountPoint.SaveData, FG.Common.LevelEditorManagerProxy.levelsFolder, destinationFile + ext, fileReadAsync.Data);
                while (!fileWriteAsync.Finished)
                {
                    yield return wait;
                }
            }
        }

        public static IEnumerator DeleteLevelAsync(string path)
        {
            // Only the .json file is deleted, because whatever extension path carries is replaced
            // with .json.
            string fileName = Path.ChangeExtension(Path.GetFileName(path), ".json");
            IFileDeleteAsync fileDeleteAsync = FileDeleteAsync.Create(MountPoint.SaveData, FG.Common.LevelEditorManagerProxy.levelsFolder, fileName);

            while (!fileDeleteAsync.Finished)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
