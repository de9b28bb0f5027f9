/*
 * Describes one round as data loaded from the content system: its scene, rules, audio, level
 * variation, collectable spawns and bonus tiers. Rounds for user-made levels are built by cloning
 * a loaded template round. The clone gets its own scene data, rules and music, and stays
 * registered in the loader's round table until RemoveUGCInstance takes it out. Collectable spawns
 * and set switchers are built lazily on first read by combining base data with per-round
 * overrides. Set-switcher weightings can then be rescaled for a matchmaking bucket, after which
 * the overrides are laid on top again. RoundSceneData picks the scene to load, and RoundBonus maps
 * badge ids to descriptions and position percentages.
 */
using System;
using System.Collections.Generic;
using Rennelor.Tools.ParsingUtils;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common.CMS
{
    /// <summary>
    /// Round Data (Round, CMSRound)
    /// This contains all the information needed to generate a round, such as which scene to load, 
    /// what part of the scene to spawn in, as well as sound information
    /// </summary>
    [CMSGroup("levels_round", false)]
    public class Round : CMSDataGroup
    {
        [CMSField("display_name"), CMSReference]
        public LocalisedString DisplayName { get; private set; }

        [CMSReference, CMSField("game_rules")]
        public GameRulesSchema GameRules { get; private set; }

        [CMSField("scene_type")]
        public RoundSceneData SceneData { get; private set; }


        [CMSReference, CMSField("level_archetype")]
        public LevelArchetype Archetype { get; private set; }

        [CMSField("player_name_max_distance")]
        public float PlayerNameMaxDistance { get; private set; }
        /// <summary>
        /// When the field is absent the prompt distance falls back to 100; the player-name distance
        /// above has no default attribute.
        /// </summary>
        [CMSDefault(100f), CMSField("crown_prompt_max_distance")]
        public float CrownPromptDisplayMaxDistance { get; private set; }

        [CMSField("preparation_music_soundbank"), CMSDefault("")]
        public string PreparationMusicSoundBank { get; private set; }
        [CMSDefault(""), CMSField("preparation_music_event")]
        public string PreparationMusicEvent { get; private set; }

        [CMSField("ingame_music_soundbank"), CMSDefault("")]
        public string IngameMusicSoundBank { get; private set; }
        [CMSField("ingame_music_event"), CMSDefault("")]
        public string IngameMusicEvent { get; private set; }


        [CMSDefault(""), CMSField("extra_ambience_soundbank")]
        public string ExtraAmbienceSoundBank { get; private set; }
        [CMSDefault(""), CMSField("extra_ambience_event")]
        public string ExtraAmbienceEvent { get; private set; }

        [CMSDefault(AudioConsts.IngameMainAmbienceState.Normal), CMSField("main_ambience_state")]
        public AudioConsts.IngameMainAmbienceState IngameMainAmbienceState { get; private set; }

        [CMSField("loading_screen_name")]
        public string LoadingScreenName { get; private set; }

        [CMSDefault(""), CMSField("level_badge_name")]
        public string LevelBadgeName { get; private set; }

        /// <summary>
        /// Source of the base set switchers; when null, SetSwitchers resolves to null and no
        /// overrides are applied.
        /// </summary>
        [CMSDefault(null), CMSReference, CMSField("level_variation")]
        public LevelVariationSchema LevelVariation { get; private set; }
        /// <summary>
        /// Applied to every round that has them; the bot overrides below are applied after these,
        /// so for a key present in both lists the bot entry decides.
        /// </summary>
        [CMSField("level_variation_overrides"), CMSDefault(null), CMSReference]
        public LevelVariationOverridesSchema LevelVariationOverrides { get; private set; }
        
        /// <summary>
        /// Has effect only when bots are present and the game options do not force variants with
        /// bots; see ApplySetSwitcherOverrides.
        /// </summary>
        [CMSField("tom_level_variation_supported"), CMSDefault(false)]
        public bool BotLevelVariationSupported { get; private set; }
        [CMSField("tom_level_variation_overrides"), CMSDefault(null), CMSReference]
        public LevelVariationOverridesSchema BotLevelVariationOverrides { get; private set; }
        
        /// <summary>
        /// Base collectable pattern; when null, CollectableSpawnData is null whatever the overrides
        /// hold.
        /// </summary>
        [CMSField("collectable_spawn"), CMSReference, CMSDefault(null)]
        public CollectableSpawnSchema CollectableSpawn { get; private set; }
        /// <summary>
        /// When set, CollectableSpawnData is built from these overrides alone, replacing the base
        /// pattern rather than merging with it field by field.
        /// </summary>
        [CMSReference, CMSDefault(null), CMSField("collectable_spawn_overrides")]
        public CollectableSpawnOverrideSchema CollectableSpawnOverrides { get; private set; }

        [CMSDefault(null), CMSField("timeattack_spawns"), CMSReference]
        public TimeAttackSpawnSchema TimeAttackSpawns { get; private set; }
        [CMSDefault(null), CMSField("tags"), CMSReference]
        public Tag[] Tags { get; private set; }

        [CMSField("bonus")]
        public RoundBonus Bonus { get; private set; }

        [CMSReference, CMSDefault(null), CMSField("fall_feed")]
        public FallFeed FallFeed { get; private set; }
        
        #region UGC

        /// <summary>
        /// Set to true only by CreateInstanceForUGC; rounds read from data keep false.
        /// </summary>
        public bool IsTemplatedRound { get; private set; } = false;

        /// <summary>
        /// Builds a round for a user-made level from a loaded template. MemberwiseClone makes a
        /// shallow copy, so any field not replaced here still points at the template's objects.
        /// That includes the lazy collectable and set-switcher caches and their flags. The music
        /// helpers run after the clone so that, when they find nothing usable, the audio strings
        /// copied from the template stay.
        /// </summary>
        public static Round CreateInstanceForUGC(LevelInfoDto levelInfoDto, Round template)
        {
            Round newRound = (Round)template.MemberwiseClone();

            // The id comes from the level info and is the same key used for the loader's round
            // table below.
            newRound.Id = UGCTemplateManager.GetIDFromLevelInfo(levelInfoDto);
            newRound.DisplayName = LocalisedString.CreateInstanceForUGC(levelInfoDto.Title);

            // A new RoundSceneData is built instead of editing the cloned reference, which is
            // shared with the template; only the DLC level is set, so PrimeLevel and DlcLevelJSON
            // stay null.
            newRound.SceneData = new RoundSceneData
            {
                Type = RoundSceneData.SceneType.ugc,
                DlcLevel = DlcLevelsSchema.CreateInstanceForUGC(levelInfoDto, template.SceneData.DlcLevel)
            };
            newRound.GameRules = GameRulesSchema.CreateInstanceForUGC(levelInfoDto, template.GameRules);
            newRound.IsTemplatedRound = true;

            CreateUGCRoundDynamicIngameMusicIfPossible(levelInfoDto, newRound);
            CreateUGCRoundDynamicPreparationMusicIfPossible(levelInfoDto, newRound);

            // The indexer adds or replaces any entry under this id, so creating the same level
            // twice leaves only the newer round registered.
            CMSLoader.Instance.CMSData.Rounds[newRound.Id] = newRound;

            return newRound;
        }

        /// <summary>
        /// Reverses CreateInstanceForUGC: asks the DLC level and the game rules to drop their UGC
        /// instances, then removes this round from the loader's round table by id.
        /// </summary>
        public void RemoveUGCInstance()
        {
            SceneData?.DlcLevel.RemoveUGCInstance();

            GameRules.RemoveUGCInstance();

            CMSLoader.Instance.CMSData.Rounds.Remove(Id);
        }
        #endregion

        #region Collectables

        /// <summary>
        /// Raised before generation runs, so the data is built once and later reads return the
        /// cached result, even when that result is null.
        /// </summary>
        private bool _hasGeneratedCollectables = false;

        /// <summary>
        /// Built on first read from CollectableSpawn and CollectableSpawnOverrides; once built,
        /// later reads return the same result.
        /// </summary>
        public CollectableSpawnSchema CollectableSpawnData { 
            get {
                if (!_hasGeneratedCollectables)
                {
                    GenerateCollectableSpawns();
                }
                return _collectableSpawnData;
            }
            private set => _collectableSpawnData = value;
        }


        private CollectableSpawnSchema _collectableSpawnData;


        /// <summary>
        /// Resolves the spawn schema in use. Without a base pattern it is null. With a base pattern
        /// and no overrides it is the base pattern itself. Otherwise it is a new schema filled from
        /// the overrides, whose DLC item and rounds take the place of the base ones.
        /// </summary>
        private void GenerateCollectableSpawns()
        {
            _hasGeneratedCollectables = true;
            // If there is no base spawn pattern then we don't have any collectable spawns
            if (CollectableSpawn == null)
            {
                CollectableSpawnData = null; 
                return;
            }

            // Default to our base collectable spawn settings
            CollectableSpawnData = CollectableSpawn;

            // If there are overrides on this round, then we set those up
            if (CollectableSpawnOverrides != null)
            {
                // Create a object to hold the merged settings
                CollectableSpawnSchema mergedSpawn = new CollectableSpawnSchema();

                // Use the Dlc from the override
                mergedSpawn.DlcItem = CollectableSpawnOverrides.DlcItem;

                // Copy the override round spawns
                if (CollectableSpawnOverrides.Rounds.Length > 0)
                { 
                    // Rounds and zones are copied into new objects, so the result holds no round
                    // or zone objects from the override schema; CollectableTypeSpawns is assigned
                    // as is.
                    mergedSpawn.Rounds = new CollectableCMSRound[CollectableSpawnOverrides.Rounds.Length];
                    for (int i = 0; i < CollectableSpawnOverrides.Rounds.Length; i++)
                    {
                        mergedSpawn.Rounds[i] = new CollectableCMSRound
                        {
                            RoundNumber = CollectableSpawnOverrides.Rounds[i].RoundNumber,
                        };

                        // A round with no zones keeps Zones at whatever a new CollectableCMSRound
                        // holds.
                        if (CollectableSpawnOverrides.Rounds[i].Zones.Length > 0)
                        {
                            mergedSpawn.Rounds[i].Zones = new CollectableCMSZone[CollectableSpawnOverrides.Rounds[i].Zones.Length];
                            for (int j = 0; j < CollectableSpawnOverrides.Rounds[i].Zones.Length; j++)
                            {
                                mergedSpawn.Rounds[i].Zones[j] = new CollectableCMSZone
                                {
                                    ZoneId = CollectableSpawnOverrides.Rounds[i].Zones[j].ZoneId,
                                    CollectableTypeSpawns = CollectableSpawnOverrides.Rounds[i].Zones[j].CollectableTypeSpawns,
                                    MinSpawnValue = CollectableSpawnOverrides.Rounds[i].Zones[j].MinSpawnValue,
                                    MaxSpawnValue = CollectableSpawnOverrides.Rounds[i].Zones[j].MaxSpawnValue,
                                };
                            }
                        }
                    }
                }

                // Use our new CollectableSpawnSchema
                CollectableSpawnData = mergedSpawn;
            }
        }
        #endregion

        #region Set Switchers

        /// <summary>
        /// Same lazy pattern as the collectables. The flag is raised before GenerateSetSwitchers
        /// runs. TryApplySetSwitcherOverride reads SetSwitchers through this getter, so it gets the
        /// array under construction rather than starting a second generation.
        /// </summary>
        private bool _hasGeneratedSetSwitchers = false;

        public SetSwitcher[] SetSwitchers 
        { 
            get
            {
                if (!_hasGeneratedSetSwitchers)
                {
                    GenerateSetSwitchers();
                }
                return _setSwitchers;
            }
            private set
            {
                _setSwitchers = value;
            }
        }

        private SetSwitcher[] _setSwitchers;


        private void GenerateSetSwitchers()
        {
            _hasGeneratedSetSwitchers = true;

            if (LevelVariation == null)
            {
                SetSwitchers = null; 
                return;
            }

            // Overrides are applied to the array returned by CreateSetSwitchersCopy, not to
            // LevelVariation.SetSwitchers itself.
            SetSwitchers = LevelVariationSchemaUtils.CreateSetSwitchersCopy(LevelVariation.SetSwitchers);

            ApplySetSwitcherOverrides();
        }


        /// <summary>
        /// Applies the round's overrides first. Then, when the bot conditions hold, it applies the
        /// bot overrides. Each matched switcher has all of its weightings rewritten by
        /// OverrideSetWeightings, so a bot override for the same key is applied on top of the first
        /// pass. Under UseDefaults, the bot pass keeps the first pass's values for unlisted
        /// weightings.
        /// </summary>
        private void ApplySetSwitcherOverrides()
        {
            SetSwitcherOverride[] setSwitcherOverrides = LevelVariationOverrides?.SetSwitcherOverrides;

            if (setSwitcherOverrides != null)
            {
                foreach (SetSwitcherOverride setSwitcherOverride in setSwitcherOverrides)
                {
                    TryApplySetSwitcherOverride(setSwitcherOverride);
                }
            }

            // Reads the current game options at call time, so the result can differ between the
            // first lazy generation and a later re-application.
            bool shouldApplyBotOverrides
                = NetworkGameData.currentGameOptions_._botsPresent && BotLevelVariationSupported &&
                  !NetworkGameData.currentGameOptions_._forceVariantsWithBots;
            
            if (shouldApplyBotOverrides)
            {
                setSwitcherOverrides = BotLevelVariationOverrides?.SetSwitcherOverrides;
            
                if (setSwitcherOverrides != null)
                {
                    foreach (SetSwitcherOverride setSwitcherOverride in setSwitcherOverrides)
                    {
                        TryApplySetSwitcherOverride(setSwitcherOverride);
                    }
                }
            }
        }


        /// <summary>
        /// Finds the base switcher with the same Key. The loop does not stop at a match, so with
        /// duplicate keys the last match is the one overridden. An unmatched key only logs a
        /// warning and changes nothing.
        /// </summary>
        private void TryApplySetSwitcherOverride(SetSwitcherOverride setSwitcherOverride)
        {
            SetSwitcher setToOverride = null;
            foreach (SetSwitcher setSwitcher in SetSwitchers)
            {
                if (setSwitcher.Key == setSwitcherOverride.Key)
                {
                    setToOverride = setSwitcher;
                }
            }

            if (setToOverride != null)
            {
                OverrideSetWeightings(setToOverride, setSwitcherOverride);
            }
            else
            {
                Debug.LogWarning(
                    $"CMS Parsing - Round {Id}, has defined an override with the Key {setSwitcherOverride.Key} that does not exist in the base level variation setup.");
            }
        }


        /// <summary>
        /// Recomputes every weighting's AdjustedWeighting from its BaseWeighting using the bucket
        /// multiplier for its difficulty. Reading SetSwitchers here triggers lazy generation first
        /// if it has not yet happened. Overridden weightings are then restored to their override
        /// values, so they do not end up scaled.
        /// </summary>
        public void ModifySetWeightingsForMatchmakingBucket(
            LevelVariationAdjustmentSchema levelVariationAdjustmentSchema, MatchmakingBucket matchmakingBucket)
        {
            if (SetSwitchers != null)
            {
                foreach (SetSwitcher setSwitcher in SetSwitchers)
                {
                    foreach (SetWeighting setWeighting in setSwitcher.Weightings)
                    {
                        AdjustWeightingForBucketUsingSetDifficulty(
                            setWeighting, levelVariationAdjustmentSchema, matchmakingBucket);
                    }
                }
            }

            // We always re-apply setswitcher overrides to make sure they remain unadjusted
            ApplySetSwitcherOverrides();
        }


        /// <summary>
        /// Worked example: BaseWeighting 3 with a multiplier of 1.5 gives 4.5, which CeilToInt
        /// rounds up to 5; a multiplier of 0 gives 0. A difficulty with no entry uses 1, leaving
        /// the weighting equal to its base.
        /// </summary>
        private void AdjustWeightingForBucketUsingSetDifficulty(SetWeighting setWeighting,
            LevelVariationAdjustmentSchema levelVariationAdjustmentSchema, MatchmakingBucket matchmakingBucket)
        {
            BucketMultiplier[] bucketMultipliers = GetBucketMultipliersForDifficulty(
                levelVariationAdjustmentSchema.DifficultyBuckets, setWeighting.Difficulty);

            float multiplierForBucket = bucketMultipliers == null
                ? 1f
                : GetMultiplierForBucket(bucketMultipliers, matchmakingBucket);

            setWeighting.AdjustedWeighting = Mathf.CeilToInt(setWeighting.BaseWeighting * multiplierForBucket);
        }


        /// <summary>
        /// Linear search that returns the first entry with an equal Difficulty; null means the
        /// difficulty has no bucket multipliers, which the caller treats as a multiplier of 1.
        /// </summary>
        private BucketMultiplier[] GetBucketMultipliersForDifficulty(
            DifficultyBucketMultipliers[] difficultyBucketMultipliersSet, LevelVariationDifficultySchema difficulty)
        {
            foreach (DifficultyBucketMultipliers difficultyBucketMultipliers in difficultyBucketMultipliersSet)
            {
                if (difficultyBucketMultipliers.Difficulty == difficulty)
                {
                    return difficultyBucketMultipliers.BucketMultipliers;
                }
            }

            return null;
        }


        /// <summary>
        /// Returns the first matching bucket's multiplier; a bucket that is not listed falls back
        /// to 1, the same neutral value used for an unlisted difficulty.
        /// </summary>
        private float GetMultiplierForBucket(
            BucketMultiplier[] bucketMultipliers, MatchmakingBucket matchmakingBucket)
        {
            foreach (BucketMultiplier bucketMultiplier in bucketMultipliers)
            {
                if (bucketMultiplier.Bucket == matchmakingBucket)
                {
                    return bucketMultiplier.Multiplier;
                }
            }

            return 1f;
        }


        /// <summary>
        /// Rewrites every weighting of the matched switcher. Keys listed in the override take the
        /// override's BaseWeighting. Unlisted keys follow UndefinedWeightingsBehaviour: UseDefaults
        /// keeps the current AdjustedWeighting, which after a bucket adjustment is the scaled
        /// value, and SetToZero writes 0.
        /// </summary>
        private void OverrideSetWeightings(SetSwitcher setToOverride, SetSwitcherOverride setSwitcherOverride)
        {
            foreach (SetWeighting setWeighting in setToOverride.Weightings)
            {
                if (!HasDefinedWeightingOverride(setWeighting, setSwitcherOverride.Weightings,
                    out int overrideWeightingValue))
                {
                    // No matching weighting override was found, default to either using the base round weightings (post-matchmaker bucket adjustment), or to 0
                    switch (setSwitcherOverride.UndefinedWeightingsBehaviour)
                    {
                        case SetSwitcherOverride.UndefinedWeightingsBehaviours.UseDefaults:
                            overrideWeightingValue = setWeighting.AdjustedWeighting;
                            break;
                        case SetSwitcherOverride.UndefinedWeightingsBehaviours.SetToZero:
                            overrideWeightingValue = 0;
                            break;
                    }
                }

                // For a behaviour value matching neither case the switch assigns nothing, so the 0
                // written by HasDefinedWeightingOverride's out parameter is used.
                setWeighting.AdjustedWeighting = overrideWeightingValue;
            }
        }


        /// <summary>
        /// Matches by Key and takes the first match's BaseWeighting, not its AdjustedWeighting; the
        /// out value is 0 whenever no key matches.
        /// </summary>
        private bool HasDefinedWeightingOverride(SetWeighting setWeighting, SetWeighting[] overrideWeightings,
            out int overrideWeightingValue)
        {
            foreach (SetWeighting weightingOverride in overrideWeightings)
            {
                if (weightingOverride.Key == setWeighting.Key)
                {
                    overrideWeightingValue = weightingOverride.BaseWeighting;
                    return true;
                }
            }

            overrideWeightingValue = 0;
            return false;
        }

        #endregion

        #region Util Functions
        /// <summary>
        /// A round without scene data counts as not UGC.
        /// </summary>
        public bool IsUGC()
        {
            return SceneData?.IsUGC() ?? false;
        }

        /// <summary>
        /// Only the ugc scene type loads by share code; ugc_json counts as UGC in IsUGC but returns
        /// false here.
        /// </summary>
        public bool LoadUGCViaShareCode()
        {
            return SceneData?.IsUGCUsingShareCode() ?? false;
        }

        /// <summary>
        /// Delegates to RoundSceneData.GetSceneName; SceneData is not null-checked here, so it must
        /// be set before calling.
        /// </summary>
        public string GetSceneName()
        {
            return SceneData.GetSceneName();
        }
        #endregion

        /// <summary>
        /// The scene name that RoundSceneData.GetSceneName returns for both UGC scene types.
        /// </summary>
        public const string UGCBootstrapSceneName = "FallGuy_FraggleBootstrap";

        #region UGCMusic
        /// <summary>
        /// Keys looked up in the level info's Config dictionary; their values are used only when
        /// they are strings.
        /// </summary>
        public const string IngameMusicSoundtrackCMSKey = "ingame_music_soundtrack";
        public const string IngameThemeCMSKey = "ingame_theme";

        /// <summary>
        /// Picks in-game music for a UGC round. A string soundtrack id in the level config is
        /// resolved through the AudioManager. If the key is absent, not a string or unknown, a
        /// random gameplay track is used instead. Event and bank are each written only when
        /// non-empty; otherwise the value cloned from the template stays.
        /// </summary>
        internal static void CreateUGCRoundDynamicIngameMusicIfPossible(LevelInfoDto levelInfoDto, Round newRound)
        {
            string eventToUse = null;
            string bankToUse = null;

            // Ingame music
            object cmsValue = null;
            // A null Config, a missing key or a non-string value all leave this false; the is
            // check is what makes the string cast below valid.
            bool hasIngameMusicValue = levelInfoDto.Config != null && levelInfoDto.Config.TryGetValue(IngameMusicSoundtrackCMSKey, out cmsValue) && cmsValue is string;
            if (hasIngameMusicValue)
            {
                LevelsSoundtracks soundTrackFromCMS = Singleton<AudioManager>.Instance.GetSoundtrackFromID((string)cmsValue);
                hasIngameMusicValue = soundTrackFromCMS != null;
                if (hasIngameMusicValue)
                {
                    eventToUse = soundTrackFromCMS.AudioData.EventName;
                    bankToUse = soundTrackFromCMS.AudioData.BankName;
                }
            }

            // If either we didn't have a config entry for this CMS value, or didnt match up, we grab a random music track
            if (!hasIngameMusicValue)
            {
                Singleton<AudioManager>.Instance.GetRandomGameplayMusicAndBank(out eventToUse, out bankToUse);
            }

            newRound.IngameMusicEvent = !string.IsNullOrEmpty(eventToUse) ? eventToUse : newRound.IngameMusicEvent;
            newRound.IngameMusicSoundBank = !string.IsNullOrEmpty(bankToUse) ? bankToUse : newRound.IngameMusicSoundBank;
        }

        /// <summary>
        /// Picks the extra ambience and the preparation-phase music for a UGC round from the theme
        /// named in the config. The theme's Ambience fills the ExtraAmbience fields, and its
        /// Stinger fills the PreparationMusic fields. Without a usable theme, the creative-mode
        /// defaults from AudioManager.EventMasterData are used.
        /// </summary>
        internal static void CreateUGCRoundDynamicPreparationMusicIfPossible(LevelInfoDto levelInfoDto, Round newRound)
        {
            string ambienceEventToUse = null;
            string ambienceBankToUse = null;

            string tinkerMusicEventToUse = null;
            string tinkerMusicBankToUse = null;


            // Ingame theme
            object cmsValue = null;
            // Same checks as for the soundtrack key; here the flag tracks whether a theme was
            // found.
            bool hasIngameMusicValue = levelInfoDto.Config != null && levelInfoDto.Config.TryGetValue(IngameThemeCMSKey, out cmsValue) && cmsValue is string;
            if (hasIngameMusicValue)
            {
                LevelsThemes themeFromCmsDefinition = Singleton<AudioManager>.Instance.GetThemeFromCMSID((string)cmsValue);
                hasIngameMusicValue = themeFromCmsDefinition != null;
                if (hasIngameMusicValue)
                {
                    ambienceEventToUse = themeFromCmsDefinition.Ambience.AudioData.EventName;
                    ambienceBankToUse = themeFromCmsDefinition.Ambience.AudioData.BankName;

                    tinkerMusicEventToUse = themeFromCmsDefinition.Stinger.AudioData.EventName;
                    tinkerMusicBankToUse = themeFromCmsDefinition.Stinger.AudioData.BankName;
                }
            }

            if (!hasIngameMusicValue)
            {
                // Use fallback ambience/tinker music for UGC
                ambienceEventToUse = AudioManager.EventMasterData.CreativeModeDefaultAmbienceEvent;
                ambienceBankToUse = AudioManager.EventMasterData.CreativeModeDefaultAmbienceBank;

                tinkerMusicEventToUse = AudioManager.EventMasterData.CreativeModeDefaultPreparationPhaseEvent;
                tinkerMusicBankToUse = AudioManager.EventMasterData.CreativeModeDefaultPreparationPhaseBank;
            }

            // Each event and bank is checked on its own, so a non-empty event with an empty bank
            // pairs the new event with the bank cloned from the template.
            newRound.ExtraAmbienceEvent = !string.IsNullOrEmpty(ambienceEventToUse) ? ambienceEventToUse : newRound.ExtraAmbienceEvent;
            newRound.ExtraAmbienceSoundBank = !string.IsNullOrEmpty(ambienceBankToUse) ? ambienceBankToUse : newRound.ExtraAmbienceSoundBank;

            newRound.PreparationMusicEvent = !string.IsNullOrEmpty(tinkerMusicEventToUse) ? tinkerMusicEventToUse : newRound.PreparationMusicEvent;
            newRound.PreparationMusicSoundBank = !string.IsNullOrEmpty(tinkerMusicBankToUse) ? tinkerMusicBankToUse : newRound.PreparationMusicSoundBank;
        }
        #endregion
    }

    /// <summary>
    /// A simple wrapper object for a round, as it can be in different states with different
    /// </summary>
    public class RoundSceneData : CMSDataCollection
    {
        /// <summary>
        /// prime rounds load their own scene; both ugc types load the bootstrap scene, and only ugc
        /// is loaded by share code.
        /// </summary>
        public enum SceneType
        {
            prime,
            ugc,
            ugc_json
        }

        [CMSField("type")]
        public SceneType Type { get; set; }


        /// <summary>
        /// Read only for the prime scene type through GetSceneName; rounds built by
        /// Round.CreateInstanceForUGC leave it null.
        /// </summary>
        [CMSReference, CMSDefault(null), CMSField("prime_level")]
        public PrimeLevels PrimeLevel { get; set; }

        /// <summary>
        /// Set on UGC rounds built from a template and read again by Round.RemoveUGCInstance.
        /// </summary>
        [CMSReference, CMSDefault(null), CMSField("dlc_level")]
        public DlcLevelsSchema DlcLevel { get; set; }

        [CMSReference, CMSField("dlc_level_json"), CMSDefault(null)]
        public DlcLevelsJSONSchema DlcLevelJSON { get; set; }

        public bool IsUGC()
        {
            return (Type == SceneType.ugc || Type == SceneType.ugc_json);
        }

        public bool IsUGCUsingShareCode()
        {
            return (Type == SceneType.ugc);
        }

        public string GetSceneName()
        {
            return IsUGC() ? Round.UGCBootstrapSceneName : PrimeLevel?.SceneName;
        }
    }

    /// <summary>
    /// Bonus tiers for a round; Type selects which tier data GetBadgeDescription and
    /// GetBadgePositionPercentage look at, and the other tier arrays are ignored by them.
    /// </summary>
    public class RoundBonus : CMSDataCollection
    {
        /// <summary>
        /// Sentinel returned by the percentage lookup when no percentage applies.
        /// </summary>
        public const int InvalidBadgeIndex = -1;

        public enum BonusType
        {
            position,
            team_position,
            team_score,
            possession,
            qualification
        }

        [CMSField("type")]
        public BonusType Type { get; private set; }


        [CMSField("position_tiers"), CMSDefault(null)]
        public PositionBonusData[] PositionTiers { get; private set; }

        [CMSDefault(null), CMSField("team_position_tiers")]
        public CommonBonusData[] TeamPositionTiers { get; private set; }

        [CMSField("team_score_tiers"), CMSDefault(null)]
        public CommonBonusData[] TeamScoreTiers { get; private set; }

        [CMSField("possession_tiers"), CMSDefault(null)]
        public CommonBonusData[] PossessionTiers { get; private set; }

        [CMSField("qualification_tier"), CMSDefault(null)]
        public CommonBonusData QualificationTier { get; private set; }

        /// <summary>
        /// Returns the description of the tier whose badge id matches, searching only the array for
        /// the current Type. The qualification type has a single tier and returns its description
        /// without comparing badge ids. An enum value outside the listed cases throws.
        /// </summary>
        public string GetBadgeDescription(string badgeId)
        {
            switch (Type)
            {
                case BonusType.position:
                    return FindDescriptionByBadgeId(PositionTiers, badgeId);
                case BonusType.team_position:
                    return FindDescriptionByBadgeId(TeamPositionTiers, badgeId);
                case BonusType.team_score:
                    return FindDescriptionByBadgeId(TeamScoreTiers, badgeId);
                case BonusType.possession:
                    return FindDescriptionByBadgeId(PossessionTiers, badgeId);
                case BonusType.qualification:
                    return QualificationTier?.Description;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Note: This will no longer work with collections that have duplicate badges as entries!
        /// </summary>
        string FindDescriptionByBadgeId<T>(T[] collection, string targetBadgeId) where T : CommonBonusData
        {
            // A null array or a null or empty id yields null without searching; otherwise the
            // first tier whose badge id matches wins, and tiers without a badge are skipped.
            if (collection == null || string.IsNullOrEmpty(targetBadgeId))
                return null;

            foreach (T item in collection)
            {
                if (item.Badge?.Id == targetBadgeId)
                    return item.Description;
            }

            return null;
        }

        /// <summary>
        /// Note: This will no longer work with collections that have duplicate badges as entries!
        /// </summary>
        public int GetBadgePositionPercentage(string targetBadgeId)
        {
            // Only the position type carries percentages; every other type returns
            // InvalidBadgeIndex. For example, a matching tier with position_percentage 25 returns
            // 25.
            switch (Type)
            {
                case BonusType.position:
                    return FindPositionPercentageByBadgeId(PositionTiers, targetBadgeId);
                default:
                    return InvalidBadgeIndex;
            }
        }

        /// <summary>
        /// Same search as FindDescriptionByBadgeId but returns PositionPercentage; that field
        /// defaults to 0, so 0 is a real result distinct from -1, which also covers a missing
        /// array, an empty id or no match.
        /// </summary>
        int FindPositionPercentageByBadgeId(PositionBonusData[] collection, string targetBadgeId)
        {
            if (collection == null || string.IsNullOrEmpty(targetBadgeId))
            {
                return InvalidBadgeIndex;
            }

            foreach (PositionBonusData item in collection)
            {
                if (item.Badge?.Id == targetBadgeId)
                    return item.PositionPercentage;
            }

            return InvalidBadgeIndex;
        }

        /// <summary>
        /// Base tier shared by all bonus types; PositionBonusData derives from it, so both satisfy
        /// the generic constraint of FindDescriptionByBadgeId.
        /// </summary>
        public class CommonBonusData : CMSDataCollection
        {
            [CMSField("badge"), CMSReference, CMSDefault(null)]
            public CMSBadgeSchema Badge { get; protected set; }

            [CMSField("description"), CMSReference, CMSDefault(null)]
            public LocalisedString Description { get; protected set; }

            [CMSField("medal_description"), CMSReference, CMSDefault(null)]
            public LocalisedString MedalDescription { get; protected set; }

            /// <summary>
            /// Defaults to 0 when the data leaves it out.
            /// </summary>
            [CMSDefault(0), CMSField("medal_description_value")]
            public int MedalValue { get; protected set; }
        }

        public class PositionBonusData : CommonBonusData
        {
            [CMSDefault(0), CMSField("position_percentage")]
            public int PositionPercentage { get; private set; }
        }
    }
}
