/*
 * Marks one show as selected in ShowsManager and broadcasts ShowSelectedChanged carrying only that
 * show. It matches showName first, then fallbackShow, then the first dictionary entry. It returns
 * true only after broadcasting; a missing manager or an empty show list logs and returns false.
 */
using System.Collections.Generic;
using System.Linq;
using BrisaRa;
using MIVAREX.Utility;
using UnityEngine;

public class AutomatedClientCommonCommands
{
    //Selects show specified by a name, or main_show (if name is empty or name is unavailable)
    public static bool TrySelectShow(string showName = "", string fallbackShow = "main_show")
    {
        bool showSelected = false;
        GDbg.DebugLog("[Automation] Attempting Show Selection");

        // Holds only the chosen show and becomes the event payload; other entries in
        // SelectedShowDef are left unchanged.
        Dictionary<ShowData, bool> selectedShow = new Dictionary<ShowData, bool>();

        if (ShowsManager.Instance != null)
        {
            // An empty dictionary is filled through GetShowSelectorPageData before the selection
            // is attempted.
            if (ShowsManager.Instance.SelectedShowDef.Count == 0)
            {
                ShowsManager.Instance.GetShowSelectorPageData();
            }

            var showDefs = ShowsManager.Instance.SelectedShowDef;
            if (showDefs.Count > 0)
            {
                // Match is by exact, case-sensitive show Id, and the first matching entry is
                // taken.
                if (!showName.IsNullOrEmpty())
                {
                    foreach (var kvp in showDefs)
                    {
                        if (kvp.Key.ShowSelectorShow.Id == showName)
                        {
                            ShowsManager.Instance.SelectedShowDef[kvp.Key] = true;
                            selectedShow.Add(kvp.Key, true);
                            GDbg.DebugLog($"[Automation] Found show {kvp.Key.ShowSelectorShow.Id}");
                            break;
                        }
                    }
                }

                if (selectedShow.Count == 0)
                {
                    ShowData fallback = null;
                    foreach (var kvp2 in showDefs)
                    {
                        if (kvp2.Key.ShowSelectorShow.Id == fallbackShow)
                        {
                            fallback = kvp2.Key;
                            break;
                        }
                    }

                    if (fallback == null)
                    {
                        // Neither id matched, so the first entry in the dictionary's enumeration
                        // order is used.
                        fallback = showDefs.First().Key;
                    }

                    GDbg.DebugLog($"[Automation] Show not found, using a default: '{fallback.ShowSelectorShow.ShowName}'");
                    ShowsManager.Instance.SelectedShowDef[fallback] = true;
                    selectedShow.Add(fallback, true);
                }

                if (selectedShow.Count != 1)
                {
                    GDbg.DebugLog("[Automation] Only one show is expected to be chosen, in an unexpected state");
                }
                else
                {
                    showSelected = true;
                    Events.Broadcaster.Instance.Broadcast(new ShowSelectedChanged { ShowDefs = selectedShow });
                }
            }
            else
            {
                GDbg.DebugLog("[Automation] No shows found in ShowsManager.SelectedShowDef, skipping show selection");
            }
        }
        else
        {
            GDbg.DebugLog("[Automation] ShowsManager could not be found, skipping show selection");
        }

        return showSelected;
    }
}
