/*
 * Looks up shows through the matchmaking gates listed in the CMS show selector. One method keeps
 * only gates whose schedule is currently active; the other keeps gates that are active or
 * upcoming. Both build that scheduled gate set and hand it to one shared search.
 */
using FallGuys.Scheduling.Resolution;
using FG.Common.CMS;
using BrisaRa;
using Rennelor.Tools.ParsingUtils;
using System.Collections.Generic;
using System.Linq;

public static class FallGuysCMSDataExtensions
{
    public static bool TryGetActiveShowById(this FallGuysCMSData cmsData, string showID, out Show show)
    {
        IEnumerable<IScheduled<MatchmakingGate>> activeMatchmakingGates = cmsData.MatchMakingGates.GetActiveItems(cmsData);
        return TryGetShowInMatchmakingGates(cmsData, showID, activeMatchmakingGates, out show);
    }

    public static bool IsShowActiveOrUpcoming(this FallGuysCMSData cmsData, string showID)
    {
        IEnumerable<IScheduled<MatchmakingGate>> activeMatchmakingGates = cmsData.MatchMakingGates.GetActiveAndUpcomingItems(cmsData);
        return TryGetShowInMatchmakingGates(cmsData, showID, activeMatchmakingGates, out _);
    }

    /// <summary>
    /// Walks only CMS-shows sections, in their stored order. It resolves each listed gate by item
    /// id and accepts it when that gate is in the scheduled set and carries the requested show id;
    /// the first match wins. A null or empty set returns false with a null show without reading any
    /// section.
    /// </summary>
    private static bool TryGetShowInMatchmakingGates(FallGuysCMSData cmsData, string showID, IEnumerable<IScheduled<MatchmakingGate>> matchmakingGates, out Show show)
    {
        if (matchmakingGates != null && matchmakingGates.Any())
        {
            foreach (FG.Common.CMS.ShowSelectorSection section in cmsData.ShowSelectorSection.Values)
            {
                if (section.Section.IsCMSShowsSection)
                {
                    foreach (GateContainer gateContainer in section.Section.Gates)
                    {
                        MatchmakingGate gate = cmsData.MatchMakingGates[gateContainer.ScheduledGate.Item.ItemId];
                        foreach (var activeMatchmakingGate in matchmakingGates)
                        {
                            if (gate.Id == activeMatchmakingGate.Item.Id && gate.Show.Id == showID)
                            {
                                show = gate.Show;
                                return true;
                            }
                        }
                    }
                }
            }
        }

        show = null;
        return false;
    }
}
