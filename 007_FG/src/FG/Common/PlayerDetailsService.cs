using Events;
using FGDebug;
using MIVAREX.Utility;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace FG.Common
{
    /// <summary>
    /// Holds one entry per player key, each with a reactive Name that starts as a placeholder and
    /// is filled in once sanitisation succeeds or fails.
    /// </summary>
    public class PlayerDetailsService : IPlayerDetailsService
    {
        public enum NameSource
        {
            InGame,
            PrivateLobby,
            Party,
            LocalPlayer,
        }

        public class PlayerDetails : IDisposable
        {
            private readonly bool _sanitisationEnabled;
            private readonly PlayerNameType _nameType;
            private string _generatedName;

            public string PlatformId { get; private set; }

            public string UnsanitizedPlatformAccountName { get; private set; }

            public ReactiveProperty<string> Name { get; private set; }

            public NameSource NameSource { get; private set; }

            /// <summary>
            /// True while the generated name is still the "..." placeholder constant.
            /// </summary>
            public bool IsGeneratedNamePlaceholder => _generatedName == PlaceholderName;

            public PlayerDetails(NameSource nameSource,
                bool sanitisationEnabled,
                string platformId,
                string platformAccountName,
                string generatedName,
                PlayerNameType nameType,
                bool usePlaceholderName)
            {
                _sanitisationEnabled = sanitisationEnabled;
                NameSource = nameSource;
                PlatformId = platformId;
                UnsanitizedPlatformAccountName = platformAccountName;
                _generatedName = generatedName;
                _nameType = nameType;

                // Platform-name players show "..." until sanitised; generated-name players show
                // their generated name straight away.
                string placeholderName = _nameType == PlayerNameType.PlatformAccountName ? PlaceholderName : generatedName;
                Name = usePlaceholderName ? new ReactiveProperty<string>(placeholderName) : new ReactiveProperty<string>(_nameType == PlayerNameType.PlatformAccountName ? platformAccountName : generatedName);
            }

            public bool ShouldSubscribeToName()
            {
                // If this player's displayed name is their platform account name,
                // we need to subscribe for when this player's name gets sanitised
                if (_sanitisationEnabled && _nameType == PlayerNameType.PlatformAccountName)
                {
                    return true;
                }

                // We also need to subscribe while the generated name is still the placeholder, as it will be updated once known
                if (IsGeneratedNamePlaceholder)
                {
                    return true;
                }

                return false;
            }

            public void UpdatePlatformAccountName(string platformAccountName)
            {
                UnsanitizedPlatformAccountName = platformAccountName;
            }

            public void UpdateGeneratedName(string generatedName)
            {
                _generatedName = generatedName;
            }

            public void RevertToFallbackName()
            {
                // We use this to set the name back to the local generated one,
                // sanitisation is the bit that should have failed so we don't want to
                // use the unsanitized name
                Name.Value = _generatedName;
            }

            public void Dispose()
            {
                Name?.Dispose();
            }
        }

        /// <summary>
        /// Also serves as a marker: SanitiseName refuses to send this string to the sanitiser.
        /// </summary>
        public const string PlaceholderName = "...";

        private readonly ISanitiserService _sanitiserService;
        private readonly Dictionary<string, PlayerDetails> _playerDict = new Dictionary<string, PlayerDetails>();

        public PlayerDetailsService(ISanitiserService sanitiserService)
        {
            _sanitiserService = sanitiserService;

            // Debug functions
            Broadcaster.Instance.Register<GlobalDebug.TestSanitiserBatchingLimits>(Debug_TestSanitiserBatchingLimits);
            Broadcaster.Instance.Register<GlobalDebug.TestSanitiserBatchingMultiline>(Debug_MultilineTestSanitiserBatching);
            Broadcaster.Instance.Register<GlobalDebug.TestSanitiserForceError>(Debug_ForceSanitiserError);
            Broadcaster.Instance.Register<GlobalDebug.TestSanitiserToggleThrowBatchCountMismatchError>(Debug_ToggleThrowBatchCountMismatchError);
            Broadcaster.Instance.Register<GlobalDebug.TestSanitiserToggleForceSetRateLimitingActive>(Debug_ToggleSetRateLimitingActive);
            Broadcaster.Instance.Register<GlobalDebug.TestSwitchFakeSanitiserTestCase>(Debug_SwitchFakeSanitiserTestCase);
        }

        /// <summary>
        /// Returns the key so callers can look the player up later; for example, platform "pc" and
        /// name "Bob" give "pc_Bob".
        /// </summary>
        public string AddOrUpdatePlayer(NameSource nameSource, string platformId, string platformAccountName, string generatedName, bool isLocalPlayer, string networkId = null)
        {
            // The platformAccountName will be empty for local only matches, so generatedName acts as a fallback.
            if (platformAccountName.IsNullOrEmpty())
            {
                platformAccountName = generatedName;
            }                
            
            string key = MakePlayerKey(platformId, platformAccountName);
            // The key is built before the debug override is applied inside, so an override changes
            // the name but not the key.
            AddOrUpdatePlayer(key, nameSource, platformId, platformAccountName, generatedName, isLocalPlayer, networkId);
            return key;
        }

        public void AddOrUpdatePlayerWithKey(string key, NameSource nameSource, string platformId, string platformAccountName, string generatedName, bool isLocalPlayer, string networkId = null)
        {
            AddOrUpdatePlayer(key, nameSource, platformId, platformAccountName, generatedName, isLocalPlayer, networkId);
        }

        private void AddOrUpdatePlayer(string key, NameSource nameSource, string platformId, string platformAccountName, string generatedName, bool isLocalPlayer, string networkId)
        {
            // Debug name override
            if (!string.IsNullOrWhiteSpace(SROptions.Current.NameOverride))
            {
                platformAccountName = SROptions.Current.NameOverride;
            }

            // Determine whether we already know these players - different platforms might have the same name!
            bool foundPlayerDetails = TryGetPlayerDetails(key, out PlayerDetails playerDetails, false);
            // Same key with the same unsanitised name means nothing changed, so no repeat sanitise
            // request is made.
            if (foundPlayerDetails && playerDetails.UnsanitizedPlatformAccountName == platformAccountName
                && !(playerDetails.IsGeneratedNamePlaceholder && generatedName != PlaceholderName))
            {
                // We have all the player details already, no need to update anything
                return;
            }

            PlayerNameType nameType = PlayerNameManager.Instance.GetNameTypeForPlayer(platformId, false, networkId);

            // If we already know about this player, update their details
            if (foundPlayerDetails)
            {
                CheckToUpdatePlayer(key, platformAccountName, generatedName, nameType, playerDetails);
                return;
            }

            // Otherwise this is the first time we've seen them, add one!
            if (isLocalPlayer)
            {
                // The local player's own name is never sent for sanitising.
                nameSource = NameSource.LocalPlayer;
            }

            // Sanitising applies only with a sanitiser present, for other platform groups, and
            // never for the local player.
            bool sanitiseName = _sanitiserService != null && PlatformUtils.IsSamePlatformGroup(platformId) == false && nameSource != NameSource.LocalPlayer;
            
            // If this is a bot, don't sanitise the name
            if (platformId == "bots")
            {
                sanitiseName = false;
            }

            PlayerDetails newPlayerDetails = new PlayerDetails(
                nameSource,
                _sanitiserService != null,
                platformId,
                platformAccountName,
                generatedName,
                nameType,
                sanitiseName);
            
            // Add throws on a duplicate key, but the lookup above guarantees this key is new.
            _playerDict.Add(key, newPlayerDetails);

            // Since this isn't a name we've seen before, we need to start getting a sanitised version of it now if needed
            if (nameType == PlayerNameType.PlatformAccountName && sanitiseName)
            {
                SanitiseName(key, platformAccountName);
            }
        }

        private void CheckToUpdatePlayer(string key, string platformAccountName, string generatedName, PlayerNameType nameType, PlayerDetails playerDetails)
        {
            // The existing PlayerNameConverter assumes internal player names can be
            // shown if they belong to the local platform group, so we have to set the details accordingly for those players
            if (nameType == PlayerNameType.PlatformAccountName)
            {
                // The generated name is the fallback if sanitising fails, so a placeholder is replaced once it is known
                if (playerDetails.IsGeneratedNamePlaceholder)
                {
                    playerDetails.UpdateGeneratedName(generatedName);
                }

                // Update the platform account name - i.e. what the platform tells us their name is
                playerDetails.UpdatePlatformAccountName(platformAccountName);


                // At the point this happens, depending on whether the sanitiser service is present we either have the nice
                // platform account name to use and better ways to trigger updates (i.e. don't need to go through the reactive
                // property as much), or we're the player's local platform so we don't need to go through the enormous faff of
                // using the sanitiser service regardless and we just update the player details as if we've finished the
                // sanitisation process
                if (_sanitiserService != null)
                {
                    // Reaching here means the name changed, so a fresh sanitise is requested even
                    // for players once sanitised.
                    SanitiseName(key, platformAccountName);
                }
                else
                {
                    playerDetails.Name.Value = platformAccountName;
                }
            }
            else
            {
                // Since this won't change we don't need to do anything other than update the generated name in the
                // event of us having previously not known it and are having to use a placeholder name
                if (playerDetails.IsGeneratedNamePlaceholder)
                {
                    playerDetails.UpdateGeneratedName(generatedName);

                    // Update the existing reactive property in case anything already cares about it
                    playerDetails.Name.Value = generatedName;
                }
            }
        }

        private void SanitiseName(string key, string playerName)
        {
            // Extra safety in case something that previously was the PlatformAccountName changes to be the placeholder - 
            // if this happens we definitely don't want to go through this for the placeholder
            if (playerName == PlaceholderName)
            {
                return;
            }

            // Use the timeout from the sanitiser service to handle situations where the sanitiser goes AWOL but we're stuck waiting
            _sanitiserService.SanitiseString(playerName, out TimeSpan timeout)
                .ObserveOnMainThread()
                .Timeout(timeout)
                .Subscribe(
                    result => HandleSanitiseNameFinished(key, result),
                    error => HandleSanitiseNameFailed(key, error)
                );
        }

        public void Update()
        {
            if (_sanitiserService != null)
            {
                _sanitiserService.Update();
            }
        }

        // Dumb but the format is public already due to passing between splitscreen players,
        // i.e. NetworkCrownTracker/Scorekeeper
        public static string MakePlayerKey(string platformId, string platformAccountName)
        {
            // Underscore join, so different id/name pairs can give the same key, as "a_b" + "c"
            // and "a" + "b_c".
            return platformId + "_" + platformAccountName;
        }

        private void HandleSanitiseNameFinished(string key, SanitiserResult result)
        {
            if (result.HasChanged)
            {
                GDbg.DebugLog("[PlayerDetailsService] Received changed sanitisation response, text:\n" + result.Text.Obfuscate());
            }

            // The player may have been cleared while the request was in flight, so a missing key
            // is ignored.
            if (_playerDict.TryGetValue(key, out PlayerDetails playerDetails) && playerDetails.Name != null)
            {
                playerDetails.Name.Value = result.Text;
            }
        }

        private void HandleSanitiseNameFailed(string key, Exception error)
        {
            // This could be a case where we didn't get a response from the sanitiser service
            LogType logType = error is TimeoutException ? LogType.Warning : LogType.Error;
            Debug.unityLogger.Log(logType, $"[PlayerDetailService] Sanitise name failed, error: {error}");

            // If things went wrong but we know about this player, revert back to the generated name
            if (_playerDict.TryGetValue(key, out PlayerDetails playerDetails) && playerDetails.Name != null)
            {
                // Falls back to the generated name and never to the unsanitised one.
                playerDetails.RevertToFallbackName();
            }
        }

        public bool ContainsPlayerWithKey(string key)
        {
            return _playerDict.ContainsKey(key);
        }

        public bool TryGetPlayerDetails(string key, out PlayerDetails playerDetails, bool warnIfNotFound = true)
        {
            var foundPlayer = _playerDict.TryGetValue(key, out playerDetails);
            if (warnIfNotFound && foundPlayer == false)
            {
                GDbg.DebugLogWarning($"[PlayerDetailsService] Unable to find player with key: {key.Obfuscate()}, placeholder name will be used");
            }

            return foundPlayer;
        }

        public void ClearEntries(NameSource source)
        {
            GDbg.DebugLog($"[PlayerDetailsService] Clear entries, source: {source}");

            // Keys are collected first because removing from a dictionary while enumerating it
            // throws.
            List<string> keysToRemove = new List<string>(_playerDict.Count);
            foreach (KeyValuePair<string, PlayerDetails> kvp in _playerDict)
            {
                if (kvp.Value.NameSource != source)
                {
                    continue;
                }

                // Disposing completes the Name property for anyone still subscribed.
                kvp.Value.Dispose();
                keysToRemove.Add(kvp.Key);
            }

            for (int i = 0, count = keysToRemove.Count; i < count; i++)
            {
                _playerDict.Remove(keysToRemove[i]);
            }
        }

        private void Debug_TestSanitiserBatchingLimits(GlobalDebug.TestSanitiserBatchingLimits evt)
        {
            SanitiserServiceDebugUtils.TestSanitiserBatchingLimits();
        }

        private void Debug_MultilineTestSanitiserBatching(GlobalDebug.TestSanitiserBatchingMultiline evt)
        {
            SanitiserServiceDebugUtils.MultilineTestSanitiserBatching();
        }

        private void Debug_ForceSanitiserError(GlobalDebug.TestSanitiserForceError evt)
        {
            SanitiserServiceDebugUtils.ForceSanitiserError();
        }

        private void Debug_ToggleThrowBatchCountMismatchError(GlobalDebug.TestSanitiserToggleThrowBatchCountMismatchError evt)
        {
            SanitiserServiceDebugUtils.ToggleThrowBatchCountMismatchError(evt.Enabled);
        }

        private void Debug_ToggleSetRateLimitingActive(GlobalDebug.TestSanitiserToggleForceSetRateLimitingActive evt)
        {
            SanitiserServiceDebugUtils.ForceSetRateLimitingActive(evt.Active);
        }

        private void Debug_SwitchFakeSanitiserTestCase(GlobalDebug.TestSwitchFakeSanitiserTestCase evt)
        {
            SanitiserServiceDebugUtils.SwitchFakeSanitiserTestCase(evt.TestCase);
        }
    }
}
