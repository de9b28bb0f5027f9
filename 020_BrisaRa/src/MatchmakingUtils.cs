/*
 * Gathers what a matchmaking or lobby request needs from client-wide singletons: the selected
 * shows and the quality-of-service data used to pick a region. Show selection reads ShowsManager's
 * SelectedShowDef map, where a true value marks a selected show. When multiple show types are
 * disabled, it returns the shows of only one type, chosen by a random roll. Each QoS method first
 * asks QosManager for a region the user picked, and only when that is blank are the measured QoS
 * results converted to either the matchmaking or the lobby DTO shape. Missing QoS results are
 * logged and yield null instead of blocking the request.
 */
using System.Collections.Generic;
using UnityEngine;
using MIVAREX.Utility;
using BrisaRa;
using System;
using FallGuys.Gateway.Protocol.Client.Matchmaking;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using BrisaRa.Qos;
using FG.Common.CMS;

public static class MatchmakingUtils
{
    /// <summary>
    /// Applies the same filtering as BuildListOfSelectedShows and keeps each show's
    /// ShowSelectorShow.Id in the same order.
    /// </summary>
    public static List<string> BuildListOfSelectedShowIds()
    {
        var selectedShowData = BuildListOfSelectedShows();
        var selectedShowIds = new List<string>();
        foreach (var show in selectedShowData)
        {
            selectedShowIds.Add(show.ShowSelectorShow.Id);
        }
        return selectedShowIds;
    }
    
    public static List<ShowData> BuildListOfSelectedShows()
    {
        if (PlayerTargetSettings.MultiShowTypesEnabled)
        {
            var listOfSelectedShows = new List<ShowData>();
            // Every show whose flag is true is kept, whatever its type.
            foreach (var kvp in ShowsManager.Instance.SelectedShowDef)
            {
                if (kvp.Value)
                {
                    listOfSelectedShows.Add(kvp.Key);
                }
            }
            return listOfSelectedShows;
        }
        else
        {
            var fallGuysShows = new List<ShowData>();
            var rennelorPlusShows = new List<ShowData>();
            foreach (var kvp in ShowsManager.Instance.SelectedShowDef)
            {
                if (kvp.Value)
                {
                    // A FallGuysShow goes into rennelorPlusShows and an MTPlusOnlyShow into
                    // fallGuysShows; a selected show of any other type is dropped.
                    if (kvp.Key.ShowSelectorShow.ShowType.Type == ShowTypeSwitch.ShowType.FallGuysShow)
                    {
                        rennelorPlusShows.Add(kvp.Key);
                    }
                    else if (kvp.Key.ShowSelectorShow.ShowType.Type == ShowTypeSwitch.ShowType.MTPlusOnlyShow)
                    {
                        fallGuysShows.Add(kvp.Key);
                    }
                }
            }

            var random = new System.Random();
            // Next(0, 10) yields 0 to 9, so the flag is true for 3 through 9, which is seven of
            // ten outcomes.
            bool biasTowardsRennelorPlusWhenPlayerIsEntitled = random.Next(0, 10) > 2;
            bool hasRennelorPlusShows = rennelorPlusShows.Count > 0;
            bool hasFallGuysShows = fallGuysShows.Count > 0;
            bool hasBothTypesSelected = hasRennelorPlusShows && hasFallGuysShows;
            
            // fallGuysShows is returned when rennelorPlusShows is empty, even if fallGuysShows
            // is empty too. It is also returned when both lists have entries and the roll passes.
            // Otherwise rennelorPlusShows is returned.
            if (!hasRennelorPlusShows || (hasBothTypesSelected && biasTowardsRennelorPlusWhenPlayerIsEntitled))
            {
                return fallGuysShows;
            }
            else
            {
                return rennelorPlusShows;
            }
        }
    }

    /// <summary>
    /// Takes the first key in SelectedShowDef whose Index matches, whether or not that show is
    /// selected, and returns string.Empty when none matches.
    /// </summary>
    public static string GetShowIdFromIndex(int index)
    {
        var showId = string.Empty;
        foreach (var show in ShowsManager.Instance.SelectedShowDef.Keys)
        {
            if (show.Index == index)
            {
                showId = show.ShowSelectorShow.Id;
                break;
            }
        }
        
        return showId;
    }
    
    /// <summary>
    /// A non-blank user-selected region wins, so resultsDto stays null and the caller gets only the
    /// override. Otherwise regionIdOverride keeps the blank value that came back, and resultsDto
    /// holds the measured results or null.
    /// </summary>
    public static void GetMatchmakingQosData(out QosResultsDto resultsDto, out string regionIdOverride)
    {
        resultsDto = null;
        regionIdOverride = GlobalGameStateClient.Instance.QosManager.GetUserSelectedMultiplayRegionId();
        if (string.IsNullOrWhiteSpace(regionIdOverride))
        {
            resultsDto = GetMatchmakingQosResultsDto();
        }
    }

    
    static QosResultsDto GetMatchmakingQosResultsDto()
    {
        IList<QosResultMultiplay> qosResults = GlobalGameStateClient.Instance.QosManager.GetQosResults();
        // A null list and an empty list both count as having no data.
        if (qosResults != null && qosResults.Count > 0)
        {
            var qosResultDtos = new List<FallGuys.Gateway.Protocol.Client.Matchmaking.QosResultDto>();
            for (int i = 0; i < qosResults.Count; ++i)
            {
                var qosResult = qosResults[i];
                // Results are converted in order, one DTO for each measurement.
                qosResultDtos.Add(qosResult.ToMatchmakingQosResultDto());
            }
            return new QosResultsDto()
            {
                QoSResults = qosResultDtos
            };
        }
        else
        {
            // We still want to end up running into a matchmaker error and not having the client get hung up here
            Debug.LogError("[MatchmakingUtils] No QoS results existed, we shouldn't have got this far in matchmaking! Request will probably be rejected by Catapult servers");
        }
        // Reached only from the empty branch, so GetMatchmakingQosData then hands back a null
        // resultsDto.
        return null;
    }

    /// <summary>
    /// Makes the same region decision as GetMatchmakingQosData, but returns the CreateLobby
    /// protocol's QosResultDto list in place of a wrapped matchmaking object.
    /// </summary>
    public static void GetLobbyQosData(out List<FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto> resultsDtos, out string regionIdOverride)
    {
        resultsDtos = null;
        regionIdOverride = GlobalGameStateClient.Instance.QosManager.GetUserSelectedMultiplayRegionId();
        if (string.IsNullOrWhiteSpace(regionIdOverride))
        {
            resultsDtos = GetLobbyQosResults();
        }
    }

    static List<FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto> GetLobbyQosResults()
    {
        IList<QosResultMultiplay> qosResults = GlobalGameStateClient.Instance.QosManager.GetQosResults();
        if (qosResults != null && qosResults.Count > 0)
        {
            var qosResultDtos = new List<FallGuys.Lobby.Protocol.Client.CreateLobby.QosResultDto>();
            for (int i = 0; i < qosResults.Count; ++i)
            {
                var qosResult = qosResults[i];
                // The lobby path differs from the matchmaking path only in this conversion and in
                // returning a bare list.
                qosResultDtos.Add(qosResult.ToLobbyQosResultDto());
            }
            return qosResultDtos;
        }
        else
        {
            // We still want to end up running into a matchmaker error and not having the client get hung up here
            Debug.LogError("[MatchmakingUtils] No QoS results existed, we shouldn't have got this far in matchmaking! Request will probably be rejected by Catapult servers");
        }
        return null;
    }
}
