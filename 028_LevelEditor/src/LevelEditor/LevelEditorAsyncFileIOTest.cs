/*
 * Runs an on-demand test of the asynchronous file API against the open level's save data,
 * triggered by setting a flag in the Unity inspector. Update watches the flag, and ExecuteTest
 * starts a single Test coroutine, guarded by _cr. Test serializes the level to JSON, writes it to
 * the AutoSave folder on the SaveData mount, and reads it back to compare the bytes. It then
 * writes a throwaway DeleteMe.json, lists the folder before and after deleting it, and finally
 * lists every .json file. Each stage records its progress in serialized fields that show in the
 * inspector, and logs them through GDbg.
 */
using FG.Common;

using Framework.AsyncFileIO;

using MIVAREX.Utility;

using System;
using System.Collections;
using System.Linq;
using System.Text;

using UnityEngine;

using Albenia.Framework;
using Albenia.Framework.ExtensionMethods;

using Path = System.IO.Path;

#pragma warning disable 0219
#pragma warning disable 0618
#pragma warning disable 0649
#pragma warning disable 0414

namespace LevelEditor
{
    public class LevelEditorAsyncFileIOTest : Singleton<LevelEditorAsyncFileIOTest>
    {
		#region Properties

        /// <summary>
        /// Set by hand to request a run; Update clears it on the next frame, so each setting starts
        /// at most one attempt.
        /// </summary>
        [SerializeField] private bool   _doIt;
        /// <summary>
        /// Overwritten with the level IO's FileName when a run starts; its extension is swapped for
        /// .json to name the written file, e.g. "MyLevel" becomes "MyLevel.json".
        /// </summary>
        [SerializeField] private string _levelName;

        /// <summary>
        /// Started is set when the write is issued, Finished copies the async operation's flag
        /// while it is polled, and Success is read only after it finishes.
        /// </summary>
        [SerializeField] private bool _fileWriteStarted;
        [SerializeField] private bool _fileWriteFinished;
        [SerializeField] private bool _fileWriteSuccess;

        [SerializeField] private bool _fileReadStarted;
        [SerializeField] private bool _fileReadFinished;
        [SerializeField] private bool _fileReadSuccess;
        /// <summary>
        /// True only when the read succeeded and the read data equals the written bytes.
        /// </summary>
        [SerializeField] private bool _fileReadBytesMatch;

        /// <summary>
        /// Changed only when the DeleteMe.json write succeeds.
        /// </summary>
        [SerializeField] private bool _fileDeleteStarted;
        [SerializeField] private bool _fileDeleteFinished;
        [SerializeField] private bool _fileDeleteSuccess;

        /// <summary>
        /// Shared by all three folder listings, so after a full run they hold the state of the last
        /// listing.
        /// </summary>
        [SerializeField] private bool _fileEnumStarted;
        [SerializeField] private bool _fileEnumFinished;
        [SerializeField] private bool _fileEnumSuccess;
        [SerializeField] private string[] _fileEnumResults;

        /// <summary>
        /// A single cached end-of-frame yield, reused by every polling loop, so each pending
        /// operation is checked once per frame.
        /// </summary>
        private readonly YieldInstruction _endOfFrame = Helpers.SafeWaitForEndOfFrame();
        private const string _AutoSaveDirectoryName = "AutoSave";

		#endregion

		#region Fields

        /// <summary>
        /// Non-null while a test is running, which blocks new runs; Test clears it when it ends.
        /// </summary>
        private Coroutine _cr;
        private UnityEngine.Object _instance;

		#endregion

        private void Awake()
        {
            // If another object is already recorded, this component is destroyed at once;
            // otherwise it records itself.
            if (Helpers.IsNotNull(_instance) && _instance != this)
            {
                DestroyImmediate(this);
            }
            else
            {
                _instance = this;
            }
        }

		// Unity's Update() callback method
		// NOTE: Called EVERY FRAME by Unity Engine
		/////////////////////////////////////////////
        private void Update()
        {
            // if test flag triggered - turn off, and run the test
            if (_doIt)
            {
                // Cleared before calling ExecuteTest, so one trigger gives one attempt even when
                // ExecuteTest declines to start.
                _doIt = false;
                ExecuteTest();
            }
        }

		// Start the test...
		/////////////////////////////////////
        private void ExecuteTest()
        {
            // No new run while one is in progress, and LevelEditorManager and its IO must both
            // exist, because the level name and the save data come from them.
            if (null == this._cr && Helpers.IsNotNull(LevelEditorManager.Instance) && Helpers.IsNotNull(LevelEditorManager.Instance.IO))
            {
                _levelName = LevelEditorManager.Instance.IO.FileName;
                _cr = StartCoroutine(Test(_levelName));
            }
        }

		// Coroutine that runs the file IO test on the current level's save data...
		/////////////////////////////////////////////////////
        IEnumerator Test(string levelName)
        {
            // Resets the result fields so values from an earlier run do not carry into this one.
            _fileWriteFinished  = false;
            _fileWriteSuccess   = false;
            _fileReadFinished   = false;
            _fileReadSuccess    = false;
            _fileReadBytesMatch = false;
            _fileDeleteStarted  = false;
            _fileDeleteFinished = false;
            _fileDeleteSuccess  = false;
            _fileEnumStarted    = false;
            _fileEnumFinished   = false;
            _fileEnumSuccess    = false;
            _fileEnumResults    = Array.Empty<string>();

            // Runs the level IO's save-bytes coroutine through a wrapper; yielding on its Routine
            // waits until the JSON string is available in Value.
            var getBytes = this.StartCoroutine<string>(LevelEditorManager.Instance.IO.GetSaveLevelBytes(false));
            yield return getBytes.Routine;

            string json = getBytes.Value;
            // When the serialized level is empty, every file step is skipped and only _cr is
            // cleared.
            if (json.Length > 0)
            {
                // These bytes are written to both files and kept for the byte comparison after the
                // read.
                byte[] bytes = Encoding.UTF8.GetBytes(json);

                // Write...
                var fileWriteAsync = FileWriteAsync.Create(MountPoint.SaveData, _AutoSaveDirectoryName, Path.ChangeExtension(levelName, ".json"), bytes);

                _fileWriteStarted  = true;
                _fileWriteFinished = false;
                // Polls once per frame until the write reports finished; Success is only
                // meaningful after that.
                while (!_fileWriteFinished)
                {
                    yield return _endOfFrame;
                    _fileWriteFinished = fileWriteAsync.Finished;
                }
                _fileWriteSuccess = fileWriteAsync.Success;
                // Logs the write, read and delete flags after each stage.
                arf();

                // Read...
                var fileReadAsync = FileReadAsync.Create(MountPoint.SaveData, _AutoSaveDirectoryName, Path.ChangeExtension(levelName, ".json"));

                _fileReadStarted  = true;
                _fileReadFinished = false;
                while (!_fileReadFinished)
                {
                    yield return _endOfFrame;
                    _fileReadFinished = fileReadAsync.Finished;
                }
                _fileReadSuccess = fileReadAsync.Success;
                arf();

                // is read data same as what was written...
                if (_fileReadSuccess)
                {
                    // SequenceEqual compares element by element, so a difference in length or in
                    // any byte gives false.
                    _fileReadBytesMatch = bytes.SequenceEqual(fileReadAsync.Data);
                }
                arf();

                // write a dummy file that we can delete...
                fileWriteAsync = FileWriteAsync.Create(MountPoint.SaveData, _AutoSaveDirectoryName, Path.ChangeExtension("DeleteMe", ".json"), bytes);
                // This write's result goes into no field; its Success only decides whether the
                // delete and the two listings around it run.
                while (!fileWriteAsync.Finished)
                {
                    yield return _endOfFrame;
                }

                IFileEnumerateAsync fileEnumerateAsync = null;

                // if successfully wrote delete.json file then...
                if (fileWriteAsync.Success)
                {
                    // ..."Delete" it...

                    // ...."List Folder" but before the file is "Deleted"...
                    _fileEnumStarted = true;
                    // Lists the folder, filtered to the DeleteMe file name, before the delete, so
                    // its entries can be compared with the listing taken afterwards.
                    fileEnumerateAsync = FileEnumerateAsync.Create(MountPoint.SaveData, _AutoSaveDirectoryName, Path.ChangeExtension("DeleteMe", ".json"), false);
                    while (!fileEnumerateAsync.Finished)
                    {
                        yield return _endOfFrame;
                    }
                    _fileEnumFinished = true;
                    _fileEnumSuccess = fileEnumerateAsync.Success;
                    if (fileEnumerateAsync.Success)
                    {
                        // Stores a copy of the entries, so the logged array stays as it was even
                        // after the operation object is replaced.
                        _fileEnumResults = fileEnumerateAsync.Entries.Clone() as string[];

                        GDbg.DebugLog("LevelEditor.LevelEditorAsyncFileIOTest._fileEnumResults (BEFORE DELETE):");
                        // Guards against the copy being null before logging each entry and the
                        // count.
                        if (null != _fileEnumResults)
                        {
                            foreach (string res in _fileEnumResults)
                            {
                                GDbg.DebugLog(res);
                            }

                            GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileEnumResults - count = {0}", _fileEnumResults.Length));
                        }
                    }

                    // ....delete the file...
                    var fileDeleteAsync = FileDeleteAsync.Create(MountPoint.SaveData, _AutoSaveDirectoryName, Path.ChangeExtension("DeleteMe", ".json"));

                    // Same per-frame polling as the write and read, with Success read once the
                    // delete finishes.
                    _fileDeleteStarted = true;
                    _fileDeleteFinished = false;
                    while (!_fileDeleteFinished)
                    {
                        yield return _endOfFrame;
                        _fileDeleteFinished = fileDeleteAsync.Finished;
                    }
                    _fileDeleteSuccess = fileDeleteAsync.Success;

                    // ....then "List Folder" again...
                    _fileEnumStarted = true;
                    // Repeats the filtered listing after the delete and overwrites the earlier
                    // results.
                    fileEnumerateAsync = FileEnumerateAsync.Create(MountPoint.SaveData, _AutoSaveDirectoryName, Path.ChangeExtension("DeleteMe", ".json"), false);
                    while (!fileEnumerateAsync.Finished)
                    {
                        yield return _endOfFrame;
                    }
                    _fileEnumFinished = true;
                    _fileEnumSuccess = fileEnumerateAsync.Success;
                    if (fileEnumerateAsync.Success)
                    {
                        _fileEnumResults = fileEnumerateAsync.Entries.Clone() as string[];

                        GDbg.DebugLog("LevelEditor.LevelEditorAsyncFileIOTest._fileEnumResults (AFTER DELETE):");
                        if (null != _fileEnumResults)
                        {
                            foreach (string res in _fileEnumResults)
                            {
                                GDbg.DebugLog(res);
                            }

                            GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileEnumResults - count = {0}", _fileEnumResults.Length));
                        }
                    }
                }

                // Without "Delete"... "List Folder" again WILDCARDS...
                _fileEnumStarted = true;
                // Lists every .json file in the folder, passing true rather than the false used
                // before; it runs whether or not the DeleteMe write succeeded, and its results
                // replace any earlier listing.
                fileEnumerateAsync = FileEnumerateAsync.Create(MountPoint.SaveData, _AutoSaveDirectoryName, "*.json", true);
                while (!fileEnumerateAsync.Finished)
                {
                    yield return _endOfFrame;
                }
                _fileEnumFinished = true;
                _fileEnumSuccess = fileEnumerateAsync.Success;
                if (fileEnumerateAsync.Success)
                {
                    _fileEnumResults = fileEnumerateAsync.Entries.Clone() as string[];

                    GDbg.DebugLog("LevelEditor.LevelEditorAsyncFileIOTest._fileEnumResults (WILDCARD):");
                    if (null != _fileEnumResults)
                    {
                        foreach (string res in _fileEnumResults)
                        {
                            GDbg.DebugLog(res);
                        }

                        GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileEnumResults - count = {0}", _fileEnumResults.Length));
                    }
                }

            }

            // Clearing the handle lets ExecuteTest start another run; it is reached both after a
            // full run and when the JSON was empty.
            this._cr = null;
        }

        /// <summary>
        /// Logs the write, read and delete flags and the byte-match result; the enumeration state
        /// is not included.
        /// </summary>
        private void arf()
        {
            GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileWriteFinished {0}", _fileWriteFinished));
            GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileWriteSuccess {0}", _fileWriteSuccess));
            GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileReadFinished {0}", _fileReadFinished));
            GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileReadSuccess {0}", _fileReadSuccess));
            GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileReadBytesMatch {0}", _fileReadBytesMatch));
            GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileDeleteFinished {0}", _fileDeleteFinished));
            GDbg.DebugLog(string.Format("LevelEditor.LevelEditorAsyncFileIOTest._fileDeleteSuccess {0}", _fileDeleteSuccess));
        }

    }

}
