using System.Collections;
using UnityEngine;

namespace FG.Common
{
    public partial class LevelEditorAutoSave : MonoBehaviour
    {
        [SerializeField] private string _directory = "AutoSave";
        [SerializeField] private int _intervalInSeconds = 60;

        /// <summary>
        /// Yields once and finishes, so callers resume one frame later.
        /// </summary>
        public IEnumerator LoadAutoSaveAsync()
        {
            yield return null;
        }

        public void __FakeExit()
        {
        }
    }
}
