/*
 * Holds, in one Unity asset, the names of sound banks, parameters and events as strings, plus
 * references to 2D/3D event pair assets, grouped in the inspector by Header labels. It has no
 * methods or logic: every value is a public serialized field set per asset in the editor. A few
 * fields have default strings in their initializers; the rest start unset until filled in on the
 * asset.
 */
using FG.Common;
using UnityEngine;

namespace FG.Common.Audio
{
    /// <summary>
    /// The menu entry lets an instance be created as an asset file from the editor's Create menu,
    /// named AudioEventMasterData by default. Each such asset keeps its own copy of every value
    /// below. Unity stores these values by field name, so renaming a field, odd spellings included,
    /// makes existing assets lose that value. Reordering fields or moving them between headers
    /// keeps the values.
    /// </summary>
    [CreateAssetMenu(fileName = "AudioEventMasterData", menuName = "Fall Guys/Audio/Audio Event Master Data")]
    public class AudioEventMasterData : ScriptableObject
    {
        /// <summary>
        /// Header only draws a label in the inspector above the field it is attached to. Every
        /// following field shows beneath that label until the next Header, so blank lines in the
        /// source do not start new groups. It has no effect on stored data.
        /// </summary>
        [Header("Soundbanks")]
        [AudioBank] public string BaseMasterSoundBank;
        [AudioBank] public string MainMenuMusicFallbackSoundbank;
        [AudioBank] public string InGameFallbackSoundBank;
        /// <summary>
        /// The three arrays may hold any number of bank names, including none, so a loop over them
        /// has to cope with zero entries. Entries keep the order set in the inspector.
        /// </summary>
        [AudioBank] public string[] CommonLevelSoundBanks;
        [AudioBank] public string[] VictorySoundBanks;
        [AudioBank] public string[] RewardSoundBanks;

        [Header("Params - Surfaces")]
        [AudioParam] public string SurfaceParam;
        [AudioParam] public string ImpactStrengthParam;

        [Header("Params - Gameplay")]
        [AudioParam] public string FoleyIdleParam;
        [AudioParam] public string InGameMessageParam;
        [AudioParam] public string InvisibeansVisibilityParam;
        [AudioParam] public string InvisibeansVisibilityJailParam;
        [AudioParam] public string RollingBallSpeedParam;
        [AudioParam] public string RollingBallBounceForceParam;
        [AudioParam] public string RollingBallIsInAirParam;

        /// <summary>
        /// Attribute order on a field does not matter here: Header still draws its label above
        /// MainMenuMusicParam even though it is listed after AudioParam. The same layout is used
        /// for the audio settings, objects and music events groups further down.
        /// </summary>
        [AudioParam]
        [Header("Params - Music")]
        public string MainMenuMusicParam;
        [AudioParam] public string LowerMainAmbienceVolumeParam;
        [AudioParam] public string SpectatorMusicParam;
        [AudioParam] public string LicensedMusicParam;

        [Header("Params - UI")]
        [AudioParam] public string InGameMenuParam;
        [AudioParam] public string RewardMedalParam;
        [AudioParam] public string QualificationEliminationPitchParam;
        /// <summary>
        /// CrownShardNumberParam is a parameter name and is separate from the CrownShardNumber
        /// event field under Events - Crown Shards. Setting one does not set the other.
        /// </summary>
        [AudioParam] public string CrownShardNumberParam;
        [AudioParam] public string SymphonyRewardsCollectParam;

        [AudioParam]
        [Header("Params - Audio Settings")]
        public string MasterVolumeParam;
        [AudioParam] public string MusicVolumeParam;
        [AudioParam] public string SFXVolumeParam;
        [AudioParam] public string VibrationVolumeParam;
        [AudioParam] public string AudioFormatParam;
        [AudioParam] public string AudioPanParam;

        [AudioParam]
        [Header("Params - Objects")]
        public string DrumsComboParam;
        [AudioParam] public string SpeedBoostComboParam;
        [AudioParam] public string SpeedBoostSpeedLevelParam;
        [AudioParam] public string JumpRopesSpeedParam;
        [AudioParam] public string BlastBallActivateParam;
        [AudioParam] public string BouncingFloorVelocityParam;
        [AudioParam] public string BoomBlasterSpeedParam;
        [AudioParam] public string BoomBlasterPowerParam;
        [AudioParam] public string BounceBoardParam;

        [Header("Params - Creative Mode")]
        [AudioParam] public string CreativeModeDynamicItemParam;
        [AudioParam] public string CreativeModeBudgetParam;
        [AudioParam] public string CreativeModeRotationParam;
        [AudioParam] public string CreativeModeResizeParam;
        [AudioParam] public string BuildTestModeChangedParam;
        [AudioParam] public string BerlinistParamRules;
        [AudioParam] public string BerlinistParamBasics;
        [AudioParam] public string BerlinistParamBlocks;
        [AudioParam] public string BerlinistParamObstacles;
        [AudioParam] public string BerlinistParamComplex;
        [AudioParam] public string BerlinistParamDecor;

        /// <summary>
        /// These three fields lack the bank, parameter and event attributes and come with initial
        /// strings that end in an underscore, so text joined after them needs no separator:
        /// GP_Bool_ joined with Foo gives GP_Bool_Foo. An initializer only supplies the value for a
        /// newly created asset or a newly added field; a value already saved in an asset takes
        /// precedence. They have no Header of their own, so the inspector shows them under Params -
        /// Creative Mode.
        /// </summary>
        public string BubbleScorePrefix = "SFX_OBJ_Bubbles_";
        public string BooleanParamPrefix = "GP_Bool_";
        public string Continuous01Prefix = "GP_Continuous1_";

        /// <summary>
        /// Loading-screen, fallback and result-screen music each get one event name here.
        /// </summary>
        [AudioEvent]
        [Header("Events - Music")]
        public string LoadingScreenMusicEvent;
        [AudioEvent] public string PreparationPhaseFallbackMusic;
        [AudioEvent] public string MainMenuFallbackMusic;
        [AudioEvent] public string InGameFallbackMusic;
        [AudioEvent] public string VictoryScreenMusic;
        [AudioEvent] public string EliminationMusic;
        [AudioEvent] public string QualificationMusic;

        [Header("Events - Gameplay")]
        [AudioEvent] public string SplashScreenEvent;
        [AudioEvent] public string AmbiencesLoopEvent;
        [AudioEvent] public string Checkpoint;
        [AudioEvent] public string GrabTail;
        [AudioEvent] public string InfectedRemote;
        [AudioEvent] public string InfectedLocal;
        [AudioEvent] public string CheckpointLap;
        [AudioEvent] public string InvisibeansCandyOnTarget;
        [AudioEvent] public string InvisibeansYourTeamPoint;
        [AudioEvent] public string InvisibeansEnemyTeamPoint;
        /// <summary>
        /// These gameplay events come as separate 2D and 3D string fields rather than as the pair
        /// assets below. Each variant is its own field and has to be set on its own.
        /// </summary>
        [AudioEvent] public string InvisibeansGotYou2D;
        [AudioEvent] public string InvisibeansGotYou3D;
        [AudioEvent] public string InvisibeansImFree2D;
        [AudioEvent] public string InvisibeansImFree3D;
        [AudioEvent] public string QualificationConfetti;
        [AudioEvent] public string VolleyFallStartFalling;
        [AudioEvent] public string VolleyFallTurnStart;
        [AudioEvent] public string VolleyFallExplosion;
        [AudioEvent] public string VolleyFallUIPointWon;
        [AudioEvent] public string VolleyFallUIPointLost;
        [AudioEvent] public string VolleyFallUIPointLostAnnounce;
        [AudioEvent] public string PixelPerfectPuzzleCompleted;
        [AudioEvent] public string PixelPerfectTileBlacked;
        [AudioEvent] public string PixelPerfectTileWhitened;
        [AudioEvent] public string TimeAttackBestTime;
        [AudioEvent] public string TimeAttackTimeStart;
        [AudioEvent] public string TimeAttackTimeStop;
        [AudioEvent] public string TimeAttackLastMinute;
        [AudioEvent] public string TimeAttackSnapshot;

        /// <summary>
        /// Unlike the string fields, these hold references to other assets of type
        /// AudioEvent2D3DPairSO. An unassigned slot is therefore null rather than an empty name,
        /// and the referenced asset has to exist for the reference to stay valid.
        /// </summary>
        [Header("2D:3D Pairs")]
        public AudioEvent2D3DPairSO Jump;
        public AudioEvent2D3DPairSO Land;
        public AudioEvent2D3DPairSO Run;
        public AudioEvent2D3DPairSO Walk;
        public AudioEvent2D3DPairSO Turn;
        public AudioEvent2D3DPairSO Grab;
        public AudioEvent2D3DPairSO GrabEnd;
        public AudioEvent2D3DPairSO Dive;
        public AudioEvent2D3DPairSO Impact;
        public AudioEvent2D3DPairSO Respawn;
        public AudioEvent2D3DPairSO Slide;
        public AudioEvent2D3DPairSO VO_Effort;
        public AudioEvent2D3DPairSO VO_Falling;
        public AudioEvent2D3DPairSO VO_Hit;
        public AudioEvent2D3DPairSO VO_Jump;

        [Header("Events - MatchState")]
        [AudioEvent] public string EliminationVO;
        [AudioEvent] public string AmbiencesElimination;
        [AudioEvent] public string OutForNowMusic;
        [AudioEvent] public string Searching;
        [AudioEvent] public string RoundReveal;
        [AudioEvent] public string StartPlay;
        [AudioEvent] public string VictoryMusic;
        [AudioEvent] public string VictoryVO;
        [AudioEvent] public string AmbiencesVictory;
        /// <summary>
        /// The last-seconds cues are six individual fields, not an array. Code that picks one from
        /// a remaining-seconds count has to map each count to its field, for example 3 to
        /// LastSecondsThree.
        /// </summary>
        [AudioEvent] public string LastSecondsSix;
        [AudioEvent] public string LastSecondsFive;
        [AudioEvent] public string LastSecondsFour;
        [AudioEvent] public string LastSecondsThree;
        [AudioEvent] public string LastSecondsTwo;
        [AudioEvent] public string LastSecondsOne;
        [AudioEvent] public string RoundOver;
        [AudioEvent] public string ScoreboardWarning;

        [Header("Events - Match Start Countdown")]
        [AudioEvent] public string MatchStartCountdownFive;
        [AudioEvent] public string MatchStartCountdownFour;
        [AudioEvent] public string MatchStartCountdownThree;
        [AudioEvent] public string MatchStartCountdownTwo;
        [AudioEvent] public string MatchStartCountdownOne;
        [AudioEvent] public string MatchStartCountdownGo;
        [AudioEvent] public string MatchStartCountdownStinger;

        [Header("Events - Qualification")]
        [AudioEvent] public string EliminatedCell;
        [AudioEvent] public string EliminatedHit;
        [AudioEvent] public string EliminatedVO;
        [AudioEvent] public string EliminatedCounterChanged;

        /// <summary>
        /// No Header comes before these three, so the inspector lists them under Events -
        /// Qualification despite the blank line above.
        /// </summary>
        [AudioEvent] public string EliminationScreenEnter;
        [AudioEvent] public string EliminationScreenDrumRollStart;
        [AudioEvent] public string EliminationScreenDrumRollEnd;

        [Header("Events - Reward Screen")]
        [AudioEvent] public string RewardScreenWhoosh;
        [AudioEvent] public string RewardScreenConfetti;
        [AudioEvent] public string RewardScreenMedal;
        [AudioEvent] public string RewardScreenMedalGold;
        [AudioEvent] public string RewardScreenMedalLost;

        /// <summary>
        /// These also fall under Events - Reward Screen in the inspector. The three crown-rank
        /// arrows are individual numbered fields rather than an array, so each one is set
        /// separately.
        /// </summary>
        [AudioEvent] public string GainingRewardsStart;
        [AudioEvent] public string GainingRewardsLoop;
        [AudioEvent] public string GainingExpLoop;
        [AudioEvent] public string LevelUp;
        [AudioEvent] public string LevelUpVO;
        [AudioEvent] public string GainingCrownRankLoop;
        [AudioEvent] public string CrownRankAchieved;
        [AudioEvent] public string CrownRankArrow1;
        [AudioEvent] public string CrownRankArrow2;
        [AudioEvent] public string CrownRankArrow3;
        [AudioEvent] public string CrownRankUnlock;
        [AudioEvent] public string RewardScreenVO;
        [AudioEvent] public string EarnedCurrency;
        [AudioEvent] public string EarnedHardCurrency;
        [AudioEvent] public string ChallengesProgressBar;
        [AudioEvent] public string SquadMemberVictoryAudio;

        [Header("Events - Crown Shards")]
        [AudioEvent] public string CrownShardAppear;
        [AudioEvent] public string CrownShardLoad;
        [AudioEvent] public string CrownShardWin;
        [AudioEvent] public string CrownShardIncomplete;
        [AudioEvent] public string CrownShardNumber;

        [Header("Events - SymphonyRewards")]
        [AudioEvent] public string SymphonyRewardsCollectButton;
        [AudioEvent] public string SymphonyRewardsConvertion;
        [AudioEvent] public string SymphonyRewardsCrowns;
        [AudioEvent] public string SymphonyRewardsKudos;

        [Header("Events - Challenges")]
        [AudioEvent] public string ChallengeAppear;
        [AudioEvent] public string ChallengeComplete;

        [Header("Events - Objects")]
        [AudioEvent] public string FakeDoorVanish;
        [AudioEvent] public string BallScore;
        [AudioEvent] public string BasketScore;
        [AudioEvent] public string CannonShootClose;
        [AudioEvent] public string CannonShootFar;
        [AudioEvent] public string FloorTileFake;
        [AudioEvent] public string FloorFall;
        [AudioEvent] public string HoopsAchieve;
        [AudioEvent] public string HoopsFly;
        [AudioEvent] public string MusicalSquareAppear;
        [AudioEvent] public string MusicalSquareDisappear;
        [AudioEvent] public string MusicalSquareLight;
        [AudioEvent] public string GungePool;
        [AudioEvent] public string MatchFallFruitAppear;
        [AudioEvent] public string MatchFallFruitDisappear;
        [AudioEvent] public string MatchFallFruitSelected;
        [AudioEvent] public string MatchFallFloorDisappear;
        [AudioEvent] public string MatchFallFirstCountdownEnds;
        [AudioEvent] public string MatchFallSecondCountdown;
        [AudioEvent] public string MatchFallSecondCountdownEnding;
        [AudioEvent] public string JumpShowdownPlatformRumble;
        [AudioEvent] public string JumpShowdownPlatformFall;
        [AudioEvent] public string FlipperActivated;
        [AudioEvent] public string PunchingGloveRelease;
        [AudioEvent] public string PunchingGloveBack;
        [AudioEvent] public string BreakableIceRumble;
        [AudioEvent] public string PenguinMoveLoop;
        [AudioEvent] public string SnowMoundVanish;
        [AudioEvent] public string PinballFlipperActivate;
        [AudioEvent] public string PinballFlipperBonus;
        [AudioEvent] public string PinballFlipperHit;
        [AudioEvent] public string PinballFlipperHitPlayer;
        [AudioEvent] public string ForcefieldActivate;
        [AudioEvent] public string ForcefieldDeactivate;
        [AudioEvent] public string TerritoryControlPaint;
        /// <summary>
        /// Drum bounces are four plain string fields covering small and big bounces in 2D and 3D,
        /// not pair assets.
        /// </summary>
        [AudioEvent] public string Drum2DSmallBounce;
        [AudioEvent] public string Drum3DSmallBounce;
        [AudioEvent] public string Drum2DBigBounce;
        [AudioEvent] public string Drum3DBigBounce;
        [AudioEvent] public string BullAttack;
        [AudioEvent] public string BullLoadAttack;
        [AudioEvent] public string BullAttackEnd;
        [AudioEvent] public string BullIdle;
        [AudioEvent] public string VacuumTubeSuction;
        [AudioEvent] public string BouncingFloorBounce2D;
        [AudioEvent] public string BouncingFloorBounce3D;
        [AudioEvent] public string SpeedArchesEnter3D;
        [AudioEvent] public string SpeedBoostSpeedLoop;
        [AudioEvent] public string BlueJayCollect;
        [AudioEvent] public string RespawnableHexDespawn;
        [AudioEvent] public string RespawnableHexSpawn;
        [AudioEvent] public string IonThrusterTell;
        [AudioEvent] public string IonThrusterExtend;
        [AudioEvent] public string VictoriaTeleport2D;
        [AudioEvent] public string VictoriaTeleport3D;
        [AudioEvent] public string VictoriaTeleportBlock3D;
        [AudioEvent] public string BoomBlasterCounter;
        [AudioEvent] public string BoomBlasterJump2D;
        [AudioEvent] public string BoomBlasterJump3D;
        [AudioEvent] public string BounceBoardMovement;
        [AudioEvent] public string BounceBoardBounce2D;
        [AudioEvent] public string BounceBoardBounce3D;
        [AudioEvent] public string PowerupRollingBallLoop2D;
        [AudioEvent] public string PowerupRollingBallLoop3D;
        [AudioEvent] public string PowerupRollingBallBounce2D;
        [AudioEvent] public string PowerupRollingBallBounce3D;
        [AudioEvent] public string PowerupRollingBallDeactivate;

        [Header("Events - UI")]
        [AudioEvent] public string SplashScreenAccept;
        [AudioEvent] public string GenericBack;
        [AudioEvent] public string TopBarMoveSubtab;
        [AudioEvent] public string TopBarMoveMain;
        [AudioEvent] public string GenericTabMove;
        [AudioEvent] public string MainMenuPlay;
        [AudioEvent] public string MainMenuMidBack;
        [AudioEvent] public string LobbyFall;
        [AudioEvent] public string CustomiserEnter;
        [AudioEvent] public string CustomiserNavigation;
        [AudioEvent] public string CustomiserGenericMove;
        [AudioEvent] public string CustomiserAccept;
        [AudioEvent] public string CustomiserEmoteWheel;
        [AudioEvent] public string CustomiserInterfaceOverlay;
        [AudioEvent] public string CustomiserMoveTab;
        [AudioEvent] public string CustomiserRandomise;
        [AudioEvent] public string CustomiserFavorite;
        [AudioEvent] public string CustomiserUnFavorite;
        [AudioEvent] public string StoreTab;
        [AudioEvent] public string StorePurchase;
        [AudioEvent] public string StorePurchaseHardCurrency;
        [AudioEvent] public string SeasonPassPurchaseButton;
        [AudioEvent] public string SeasonPassPurchaseCompleted;
        [AudioEvent] public string SeasonPassPurchaseRewardsLoop;
        [AudioEvent] public string SeasonPassPurchaseTabRewind;
        [AudioEvent] public string TierSkipsPurchaseCompleted;
        [AudioEvent] public string SettingsAccept;
        [AudioEvent] public string NameGeneratorButton;
        [AudioEvent] public string NameGeneratorLoading;
        [AudioEvent] public string NameGeneratorEnd;
        [AudioEvent] public string LiveEventsPopup;
        [AudioEvent] public string LiveEventsAccept;

        /// <summary>
        /// No Header separates these generic events from the entries above, so the inspector still
        /// shows them under Events - UI.
        /// </summary>
        [AudioEvent] public string GenericAccept;
        [AudioEvent] public string GenericAcceptMid;
        [AudioEvent] public string GenericAcceptBold;
        [AudioEvent] public string GenericCancel;
        [AudioEvent] public string GenericMove;
        [AudioEvent] public string GenericPopUpAppears;
        [AudioEvent] public string FallFeedFirst;
        [AudioEvent] public string FallFeedFriendQualified;
        [AudioEvent] public string FallFeedFriendEliminated;

        [Header("Events - Creative Mode")]
        [AudioEvent] public string CreativeModePauseOpen;
        [AudioEvent] public string CreativeModePublish;
        [AudioEvent] public string CreativeModeSave;
        [AudioEvent] public string CreativeModeToolsOpen;
        [AudioEvent] public string CreativeModeToolsClose;
        [AudioEvent] public string CreativeModeToolSnapOn;
        [AudioEvent] public string CreativeModeToolSnapOff;
        [AudioEvent] public string CreativeModeToolUndoRedoOpen;
        [AudioEvent] public string CreativeModeToolSmoothUndoOn;
        [AudioEvent] public string CreativeModeToolSmoothUndoOff;
        [AudioEvent] public string CreativeModeToolCenterOn;
        [AudioEvent] public string CreativeModeToolCenterOff;
        [AudioEvent] public string CreativeModeToolCamAccelOn;
        [AudioEvent] public string CreativeModeToolCamAccelOff;
        [AudioEvent] public string CreativeModeToolMultiselectOn;
        [AudioEvent] public string CreativeModeToolMultiselectOff;
        [AudioEvent] public string CreativeModeLibraryOpen;
        [AudioEvent] public string CreativeModeLibraryClose;
        [AudioEvent] public string CreativeModeLibraryTab;
        [AudioEvent] public string CreativeModeLibraryConfirm;
        [AudioEvent] public string CreativeModeItemDelete;
        [AudioEvent] public string CreativeModeItemDeletionProcess;
        [AudioEvent] public string CreativeModeItemPlace;
        [AudioEvent] public string CreativeModeItemDuplicate;
        [AudioEvent] public string CreativeModeItemSelect;
        [AudioEvent] public string CreativeModeItemMultiselect;
        [AudioEvent] public string CreativeModeItemDeselect;
        [AudioEvent] public string CreativeModeItemScaleCancel;
        [AudioEvent] public string CreativeModeItemSnapDetach;
        [AudioEvent] public string CreativeModeItemSnapAttach;
        [AudioEvent] public string CreativeModeItemResize;
        [AudioEvent] public string CreativeModeItemMoveUp;
        [AudioEvent] public string CreativeModeItemMoveDown;
        [AudioEvent] public string CreativeModePlayMode;
        [AudioEvent] public string CreativeModeBuildMode;
        [AudioEvent] public string CreativeModeItemParamsEnter;
        [AudioEvent] public string CreativeModeItemParamsExit;
        [AudioEvent] public string CreativeModeButtonStartConnection;
        [AudioEvent] public string CreativeModeButtonMoveConnection;
        [AudioEvent] public string CreativeModeButtonConfirmConnection;
        [AudioEvent] public string CreativeModeDynamicItemMove;
        [AudioEvent] public string CreativeModeVariationPanelShow;
        [AudioEvent] public string CreativeModeVariationPanelHide;
        [AudioEvent] public string CreativeModeRotation;
        [AudioEvent] public string CreativeModeRotationEnter;
        [AudioEvent] public string CreativeModeRotationConfirm;
        [AudioEvent] public string CreativeModeRotationCancel;
        [AudioEvent] public string CreativeModePopUpError;
        [AudioEvent] public string CreativeModePopUpInfo;
        [AudioEvent] public string CreativeModePauseSnapshot;
        [AudioEvent] public string CreativeModeLoadLevelChangePage;
        [AudioEvent] public string CreativeModeBuildModeSnapshot;
        [AudioEvent] public string CreativeModeToolGeometryClippingOn;
        [AudioEvent] public string CreativeModeToolGeometryClippingOff;
        /// <summary>
        /// The four Creative Mode defaults carry initial names and no event or bank attribute. They
        /// form one event and bank pair for ambience and one for the preparation phase. As with the
        /// prefixes above, values saved in an asset override these initializers.
        /// </summary>
        public string CreativeModeDefaultAmbienceEvent = "AMB_Season_01_BedAmbience";
        public string CreativeModeDefaultAmbienceBank = "BNK_Ambiences_Season_01";
        public string CreativeModeDefaultPreparationPhaseEvent = "MUS_InGame_PreparationPhase_Short_2s";
        public string CreativeModeDefaultPreparationPhaseBank = "BNK_Music_GP";

        [Header("Events - Misc")]
        [AudioEvent] public string MuteMusicAndAmbienceSnapshot;
    }
}
