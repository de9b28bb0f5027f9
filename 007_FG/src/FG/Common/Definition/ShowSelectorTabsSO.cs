/*
 * ScriptableObject holding the ShowSelectorTabsData passed to Init; ShowSelectorTabs stays null
 * until Init runs, and each Init call replaces the stored reference.
 */
using FG.Common.CMS;
using UnityEngine;

namespace FG.Common.Definition
{
    [CreateAssetMenu(menuName = "CMSSO/ShowSelectorTabsSO")]
    public class ShowSelectorTabsSO : ScriptableObject
    {
        public ShowSelectorTabsData ShowSelectorTabs { get; private set; }

        public void Init(ShowSelectorTabsData showSelectorTabsData)
        {
            ShowSelectorTabs = showSelectorTabsData;
        }
    }
}
