/*
 * Debug overlay that draws three text boxes side by side, each 300 pixels wide at x 0, 300 and
 * 600. They show referenced assets with their owners, pending requests, and unused assets with
 * their timestamps. OnGUI rebuilds all three from the manager's internal collections on every
 * call, sharing one StringBuilder that each box clears first.
 */
using System.Text;
using UnityEngine;

namespace FG.Common.Loadables
{
    internal class LoadableAssetManagerOnGUIWindow
    {
        private LoadableAssetManager _loadableAssetManager;
        private StringBuilder _strBuilder = new StringBuilder();

        public LoadableAssetManagerOnGUIWindow(LoadableAssetManager assetManager)
        {
            _loadableAssetManager = assetManager;
        }

        public void OnGUI()
        {
            DebugAssetReferences();
            DebugPendingRequests();
            DebugDrawUnusedAssets();
        }

        private void DebugAssetReferences()
        {
            _strBuilder.Clear();
            // Box height is 10 plus 15 pixels per text line, so the line count is tracked
            // alongside the text.
            int linesCount = 1;
            _strBuilder.AppendLine("== REFERENCES ==");
            if (_loadableAssetManager._assetReferences.Count > 0)
            {
                linesCount += 1;
                _strBuilder.AppendLine();
            }
                
            foreach (var item in _loadableAssetManager._assetReferences)
            {
                // Assets with no references are skipped, but the blank line above is still added
                // whenever any asset is loaded.
                if (item.Value.Count == 0)
                    continue;
                
                _strBuilder.AppendLine($"== {item.Key.Name} [{item.Value.Count}] ==");
                linesCount += 1;
                
                foreach (var refItem in item.Value)
                {
                    // Unity's overloaded null check also treats destroyed owners as null here.
                    _strBuilder.AppendLine($"{((refItem.Owner != null) ? refItem.Owner.name : "[NULL]")}");
                    linesCount += 1;
                }
            }
            
            GUI.Box(new Rect(0, 0, 300, 10+15*linesCount), _strBuilder.ToString());
        }
        
        private void DebugPendingRequests()
        {
            int pendingCount = _loadableAssetManager._pendingRequests.Count;
            // The count is the header plus one line per request. For example, 2 requests give 1 +
            // 2, plus 1 for the blank line, which makes 4 lines and a 70 pixel box.
            int linesCount = 1 + pendingCount;

            _strBuilder.Clear();
            _strBuilder.AppendLine($"== PENDING REQUESTS [{pendingCount}] ==");
            if (pendingCount > 0)
            {
                linesCount += 1;
                _strBuilder.AppendLine();
            }

            foreach (var item in _loadableAssetManager._pendingRequests)
            {
                // Destroyed owners compare equal to null under Unity's operator, which is why they
                // get this label.
                _strBuilder.AppendLine((item.Owner != null ? item.Owner.name : "Destroyed") + " -> " + item.LoadableAsset.Name);
            }
            
            GUI.Box(new Rect(300, 0, 300, 10+15*linesCount), _strBuilder.ToString());
        }
        
        private void DebugDrawUnusedAssets()
        {
            int count = _loadableAssetManager._unusedAssets.Count;
            int linesCount = 1 + count;

            _strBuilder.Clear();
            _strBuilder.AppendLine($"== UNUSED [{count}] ==");
            if (count > 0)
            {
                linesCount += 1;
                _strBuilder.AppendLine();
            }

            foreach (var item in _loadableAssetManager._unusedAssets)
            {
                _strBuilder.AppendLine($"{item.Loadable.Name} - {item.LastTimeUsed}");
            }
            
            GUI.Box(new Rect(600, 0, 300, 10+15*linesCount), _strBuilder.ToString());
        }
    }
}
