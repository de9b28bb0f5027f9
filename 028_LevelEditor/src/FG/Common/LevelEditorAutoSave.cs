using System.Collections;
using Path = System.IO.Path;
using Albenia.Framework;
using Framework.AsyncFileIO;
using UnityEngine;

namespace FG.Common
{
    public partial class LevelEditorAutoSave : MonoBehaviour
    {
        [SerializeField] private string _directory = "AutoSave";
        [SerializeField] private int _intervalInSeconds = 60;

        /// <summary>
        /// When the auto-save directory holds the level's file (named as the schedule writes it), yields a loader of
        /// it, marked as coming from the auto-save and named for the level's own file; else ends without one.
        /// </summary>
        public IEnumerator LoadAutoSaveAsync()
        {
            LevelEditorManager manager = LevelEditorManager.Instance;
            if (Helpers.IsNull(manager) || Helpers.IsNull(manager.IO))
            {
                yield break;
            }

            IFileEnumerateAsync fileEnumerateAsync = FileEnumerateAsync.Create(MountPoint.SaveData, _directory, Path.ChangeExtension(manager.IO.FileName, ".json"), false);
            while (!fileEnumerateAsync.Finished)
            {
                yield return null;
            }
            if (!fileEnumerateAsync.Success || fileEnumerateAsync.Entries.Length == 0)
            {
                yield break;
            }

            IFileReadAsync fileReadAsync = FileReadAsync.Create(MountPoint.SaveData, _directory, fileEnumerateAsync.Entries[0]);
            while (!fileReadAsync.Finished)
            {
                yield return null;
            }
            if (fileReadAsync.Success)
            {
                yield return new LevelLoader(fileReadAsync.Data).FromAutoSave(fileEnumerateAsync.Entries[0]);
            }
        }

        public void __FakeExit()
        {
        }
    }
}
