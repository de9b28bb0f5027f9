/*
 * Collects DLC image ids across calls, keeping duplicates and order, with a readiness flag that
 * only this assembly can set.
 */
using System.Collections.Generic;

namespace FG.Common
{
    public class DlcImageCatalog
    {
        public List<string> Images { get; private set; } = new List<string>();
        public bool IsReady { get; internal set; } = false;

        public void RegisterImages(List<string> imageIds)
        {
            // Appends without checking for existing entries; only ClearCatalog removes ids.
            Images.AddRange(imageIds);
        }

        public void ClearCatalog()
        {
            Images.Clear();
        }
    }
}
