/*
 * Read-only lookups into the CMS data held by the CMSLoader singleton: seasons by id or by start
 * time, settings environments by id, name or client name, and matchmaking profiles by id. Each
 * method first sets its out value to a default. It returns false when the loader, its data or the
 * relevant collection is missing, or when nothing matches. The searches over Values return the
 * first match in the order the collection yields its entries.
 */
using System;
using FG.Common.CMS;
using Rennelor.Tools.ParsingUtils;

namespace BrisaRa.CatapultServices.Utils
{
    public class CMSUtils
    {
        /// <summary>
        /// Also returns false for a null or empty id before touching the table. Otherwise it does a
        /// keyed lookup that leaves cmsData null on a miss.
        /// </summary>
        public static bool TryGetSeasonCMSData(string seasonId, out Season cmsData)
        {
            cmsData = null;
            if (CMSLoader.Instance == null || CMSLoader.Instance.CMSData?.Seasons == null ||
                string.IsNullOrEmpty(seasonId))
            {
                return false;
            }

            if (CMSLoader.Instance.CMSData.Seasons.TryGetValue(seasonId, out cmsData))
            {

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds on TryGetSeasonCMSData. It yields the season's EndTime, or default DateTime with
        /// false when the season isn't found.
        /// </summary>
        public static bool TryGetSeasonEndTime(string seasonId, out DateTime availableTo)
        {
            availableTo = default;

            if (TryGetSeasonCMSData(seasonId, out var cmsData))
            {
                availableTo = cmsData.EndTime;

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Returns the first season found whose StartTime is strictly later than utcTime, which is
        /// not necessarily the earliest such season. For example, if seasons starting in March and
        /// in January both follow a December time, whichever is enumerated first wins. A season
        /// starting exactly at utcTime doesn't count.
        /// </summary>
        public static bool TryGetSeasonStartingAfter(DateTime utcTime, out Season outSeason)
        {
            outSeason = null;
            if (CMSLoader.Instance == null|| CMSLoader.Instance.CMSData?.Seasons == null)
            {
                return false;
            }

            foreach (Season season in CMSLoader.Instance.CMSData.Seasons.Values)
            {
                if (season.StartTime > utcTime)
                {
                    outSeason = season;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches on ClientEnvironmentName and returns that entry's Id. environmentID stays empty
        /// when nothing matches or the data is absent.
        /// </summary>
        public static bool TryGetEnvironmentID(string environmentName, out string environmentID)
        {
            environmentID = string.Empty;

            if (CMSLoader.Instance?.CMSData?.SettingsEnvironment?.Values != null)
            {
                foreach (var environment in CMSLoader.Instance.CMSData.SettingsEnvironment.Values)
                {
                    if (environment.ClientEnvironmentName.Equals(environmentName))
                    {
                        environmentID = environment.Id;
                        return true;
                    }
                }
            }            

            return false;
        }

        /// <summary>
        /// Matches on EnvironmentId and returns EnvironmentName. These are different fields from
        /// the ClientEnvironmentName and Id pair that TryGetEnvironmentID uses.
        /// </summary>
        public static bool TryGetEnvironmentName(string environmentID, out string environmentName)
        {
            environmentName = string.Empty;

            if (CMSLoader.Instance?.CMSData?.SettingsEnvironment?.Values != null)
            {
                foreach (var environment in CMSLoader.Instance.CMSData.SettingsEnvironment.Values)
                {
                    if (environment.EnvironmentId.Equals(environmentID))
                    {
                        environmentName = environment.EnvironmentName;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same EnvironmentId match as TryGetEnvironmentName, but it returns the whole entry, or
        /// null when not found.
        /// </summary>
        public static bool TryGetEnvironmentById(string environmentID, out SettingsEnvironment environmentFound)
        {
            environmentFound = null;

            if (CMSLoader.Instance?.CMSData?.SettingsEnvironment?.Values != null)
            {
                foreach (var environment in CMSLoader.Instance.CMSData.SettingsEnvironment.Values)
                {
                    if (environment.EnvironmentId.Equals(environmentID))
                    {
                        environmentFound = environment;
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Finds the first entry whose EnvironmentName equals the argument and returns the whole
        /// entry.
        /// </summary>
        public static bool TryGetEnvironmentByName(string environmentName, out SettingsEnvironment environmentFound)
        {
            environmentFound = null;

            if (CMSLoader.Instance?.CMSData?.SettingsEnvironment?.Values != null)
            {
                foreach (var environment in CMSLoader.Instance.CMSData.SettingsEnvironment.Values)
                {
                    if (environment.EnvironmentName.Equals(environmentName))
                    {
                        environmentFound = environment;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Matches on ClientEnvironmentName like TryGetEnvironmentID, but it returns the whole
        /// entry instead of its Id.
        /// </summary>
        public static bool TryGetEnvironmentByClientName(string environmentClientName, out SettingsEnvironment environmentFound)
        {
            environmentFound = null;

            if (CMSLoader.Instance?.CMSData?.SettingsEnvironment?.Values != null)
            {
                foreach (var environment in CMSLoader.Instance.CMSData.SettingsEnvironment.Values)
                {
                    if (environment.ClientEnvironmentName.Equals(environmentClientName))
                    {
                        environmentFound = environment;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Searches the matchmaking multiplay profiles for the first one whose ProfileId equals the
        /// argument, leaving null when there is none.
        /// </summary>
        public static bool TryGetProfileById(string profileId, out SettingsMatchmakingMultiplayProfiles profileFound)
        {
            profileFound = null;

            if (CMSLoader.Instance?.CMSData?.SettingsMatchmakingMultiplayProfiles?.Values != null)
            {
                foreach (var profile in CMSLoader.Instance.CMSData.SettingsMatchmakingMultiplayProfiles.Values)
                {
                    if (profile.ProfileId.Equals(profileId))
                    {
                        profileFound = profile;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
