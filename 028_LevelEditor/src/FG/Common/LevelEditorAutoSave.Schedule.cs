using System.Collections;
using Path = System.IO.Path;
using System.Text;
using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;
using Framework.AsyncFileIO;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// The schedule: once every interval, while the level has unsaved changes, the level's save data is written to
    /// the auto-save directory under the level's file name. One write runs at a time.
    /// </summary>
    public partial class LevelEditorAutoSave
    {
        private float _secondsSinceSave;
        private Coroutine _autoSaveCR;

        private void Update()
        {
            _secondsSinceSave += Time.unscaledDeltaTime;
            if (_secondsSinceSave < _intervalInSeconds || _autoSaveCR != null)
            {
                return;
            }
            _secondsSinceSave = 0f;

            LevelEditorManager manager = LevelEditorManager.Instance;
            if (Helpers.IsNotNull(manager) && Helpers.IsNotNull(manager.IO) && manager.LevelDirty())
            {
                _autoSaveCR = StartCoroutine(AutoSave(manager.IO));
            }
        }

        private IEnumerator AutoSave(LevelEditorManagerIO io)
        {
            var getBytes = this.StartCoroutine<string>(io.GetSaveLevelBytes(true));
            yield return getBytes.Routine;

            if (!string.IsNullOrEmpty(getBytes.Value))
            {
                IFileWriteAsync fileWriteAsync = FileWriteAsync.Create(MountPoint.SaveData, _directory, Path.ChangeExtension(io.FileName, ".json"), Encoding.UTF8.GetBytes(getBytes.Value));
                while (!fileWriteAsync.Finished)
                {
                    yield return null;
                }
            }
            _autoSaveCR = null;
        }
    }
}
