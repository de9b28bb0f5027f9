/*
 * Holds the level editor's audio identifiers: fixed sound bank names, music event names and
 * aliases for UI sounds. Two helpers derive a bank name or a preview event from a gameplay music
 * event by swapping its "MUS_InGame" prefix.
 */
namespace AudioConsts
{
    public static class MusicSoundBanks
    {
        public const string MusicRoundRevealSoundBank = "BNK_Music_RoundReveal";
        public const string MusicRaceVanillaSoundBank = "BNK_Music_GP_Race";
        public const string MusicRaceMedievalSoundBank = "BNK_Music_GP_Race_Season_02";
        public const string MusicRaceWinterSoundBank = "BNK_Music_GP_Race_Season_03";
        public const string MusicRaceFutureSoundBank = "BNK_Music_GP_Race_Season_04";

        /// <summary>
        /// string.Replace swaps every occurrence of the prefix. For example, DefaultGameMusic
        /// "MUS_InGame_Fall_N_Roll" becomes "BNK_Music_Fall_N_Roll". A track without the prefix
        /// comes back unchanged, and a null track throws before Replace runs.
        /// </summary>
        public static string GameplayMusicToBankString(string musicTrack)
        {
            return musicTrack.Replace("MUS_InGame", "BNK_Music");
        }
    }
    
    public static class MusicEvents
    {
        public const string MusicMainMenuEvent = "MUS_MainMenu_Season_09_LP";
        public const string DefaultGameMusic = "MUS_InGame_Fall_N_Roll";

        /// <summary>
        /// This uses the same prefix swap as GameplayMusicToBankString but with a different target,
        /// so "MUS_InGame_Fall_N_Roll" becomes "MUS_Fraggle_Preview_Fall_N_Roll".
        /// </summary>
        public static string MusicToPreviewString(string musicTrack)
        {
            return musicTrack.Replace("MUS_InGame", "MUS_Fraggle_Preview");
        }
    }

    /// <summary>
    /// The values are copied from AudioManager.EventMasterData when this class is first
    /// initialized. Several actions share one sound: Cancel and Delete use GenericCancel, Undo and
    /// Redo use GenericTabMove, and Back and ExitUndoRedo use GenericBack.
    /// </summary>
    public static class LevelEditorEvents
    {
        public static readonly string LevelEditorCancel = AudioManager.EventMasterData.GenericCancel;
        public static readonly string LevelEditorBack = AudioManager.EventMasterData.GenericBack;
        public static readonly string LevelEditorAccept = AudioManager.EventMasterData.GenericAccept;
        public static readonly string LevelEditorPopUp = AudioManager.EventMasterData.GenericPopUpAppears;
        public static readonly string LevelEditorDelete = AudioManager.EventMasterData.GenericCancel;
        public static readonly string LevelEditorUndo = AudioManager.EventMasterData.GenericTabMove;
        public static readonly string LevelEditorRedo = AudioManager.EventMasterData.GenericTabMove;
        public static readonly string LevelEditorExitUndoRedo = AudioManager.EventMasterData.GenericBack;
    }
}
