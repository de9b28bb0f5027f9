/*
 * Awake creates a nested debug-options object and keeps it in a field for the component's
 * lifetime. The nested class has an empty finalizer and a handler that logs a warning with an
 * exception's message, tagged for the SRDebugger Creator Id options.
 */
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.Fraggle
{
    public class CreatorIdDebugCommands : MonoBehaviour
    {
        private class CreatorIdDebugOptions
        {
            ~CreatorIdDebugOptions()
            {
            }

            private void OnDebugOptionError(System.Exception error)
            {
                GDbg.DebugLogWarning("[SRDebugger][Creator Id] Error executing a debug option: " + error.Message);
            }
        }
        
        private CreatorIdDebugOptions _debugOptionsHandler;
        
        private void Awake()
        {
            SetupDebugHandlers();
        }

        /// <summary>
        /// Instantiates and hooks up all things SROptions related.
        /// </summary>
        private void SetupDebugHandlers()
        {
            _debugOptionsHandler = new CreatorIdDebugOptions();
        }
    }
}
