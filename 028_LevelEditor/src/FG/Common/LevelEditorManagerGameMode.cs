/*
 * Manages the editor state that depends on the current game mode. `InitialiseGameModeElements`
 * collects the objects created by the game mode's `Configure` call and refreshes the checklist,
 * reticle position and map bounds. `TearDownGameModeElements` destroys those collected objects.
 * `EnableGameCameras` hides and restores the game mode camera by saving and zeroing its culling
 * mask. A slime movement flag can only be switched on during play when no countdown is running.
 * The file also declares two event types raised through the broadcaster.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Albenia.Framework;
using LevelOptionsDataParsers;

namespace FG.Common
{
    public class LevelEditorManagerGameMode : MonoBehaviour
    {
        [Header("Game Mode Camera Settings")]
        public Camera GameModeCamera;
        public PostProcessVolume GameModePostProcessVolume;
        public PostProcessLayer GameModePostProcessLayer;

        /// <summary>
        /// Stays null until the first `InitialiseGameModeElements` call, which is why
        /// `TearDownGameModeElements` checks for null.
        /// </summary>
        private List<GameObject> _gameModeSpecificObjects = null;

        /// <summary>
        /// `SlimeReset` is a plain flag that any caller can set, while `_slimeMoving` changes only
        /// through `PauseSlimeMovement`.
        /// </summary>
        private bool _slimeReset = false;
        private bool _slimeMoving = false;

        public bool SlimeReset
        {
            get
            {
                return _slimeReset;
            }
            set
            {
                _slimeReset = value;
            }
        }
        public bool SlimeMovement
        {
            get
            {
                return _slimeMoving;
            }
        }

        /// <summary>
        /// Holds the mask saved by the last disable. It starts at 0, so enabling before any disable
        /// writes 0.
        /// </summary>
        private int _gameModeCameraCullMask = 0;

        public LevelEditorGameModeOptionsMenuTags GameModeOptionTags;

        public void InitialiseGameModeElements()
        {
            // The list is created before the game mode check, so it exists even when
            // initialisation returns early.
            if (_gameModeSpecificObjects == null)
                _gameModeSpecificObjects = new List<GameObject>();

            if (LevelEditorOptionsSingleton.Instance.GameModeID == null)
                return;
            
            // Objects are appended, not replaced, so calling initialise twice without a teardown
            // in between keeps both sets for the next teardown.
            _gameModeSpecificObjects.AddRange(GameModeManager.CurrentGameModeData.Configure());
            GameModeManager.CurrentGameModeData.SetGameModeRulebookValues();

            LevelEditorManager levelEditorManager = LevelEditorManager.Instance;
            levelEditorManager.UI.UpdateCheckListData();

            // Resets the reticle to the start position before the map bounds are rebuilt for the
            // mode's map size.
            levelEditorManager.Camera.SetLastReticlePosition(levelEditorManager.Camera.StartPosition);
            levelEditorManager.SetupMapBoundsAndVisuals(GameModeManager.CurrentGameModeData.MapSize);
        }

        public void EnableGameCameras(bool enable)
        {
            if (enable)
            {
                if (GameModeCamera.IsNotNull())
                {
                    GameModeCamera.cullingMask = _gameModeCameraCullMask;
                }
                if (GameModePostProcessLayer != null)
                {
                    GameModePostProcessLayer.enabled = true;
                }
                if (GameModePostProcessVolume != null)
                {
                    GameModePostProcessVolume.enabled = true;
                }
            }
            else
            {
                // Disabling saves the current mask and sets it to 0, so the camera renders no
                // layers while staying enabled. If disable runs twice in a row, the second call
                // saves 0, and the next enable then restores 0.
                if (GameModeCamera.IsNotNull())
                {
                    _gameModeCameraCullMask = GameModeCamera.cullingMask;
                    GameModeCamera.cullingMask = 0;
                }
                if (GameModePostProcessLayer != null)
                {
                    GameModePostProcessLayer.enabled = false;
                }
                if (GameModePostProcessVolume != null)
                {
                    GameModePostProcessVolume.enabled = false;
                }
            }
        }

        public void TearDownGameModeElements()
        {
            if (_gameModeSpecificObjects == null)
                return;

            // Each `Destroy` is deferred to the end of the frame, and the list is cleared so a
            // later teardown does not destroy them again.
            foreach (GameObject f in _gameModeSpecificObjects)
            {
                Destroy(f);
            }

            _gameModeSpecificObjects.Clear();
        }

        public void PauseSlimeMovement(bool pause)
        {
            // Don't allow slime to play until we have broadcast play start
            if (pause == false)
            {
                if (LevelEditorManager.Instance.IsInPlayState() && !LevelEditorManager.Instance.CountdownTimerActive)
                {
                    _slimeMoving = true;
                }
            }
            else
            {
                _slimeMoving = false;
            }
        }

        /// <summary>
        /// Both tag getters read the current game mode data at call time, so their results follow
        /// whatever mode `GameModeManager` holds then.
        /// </summary>
        public LevelEditor_LevelBrowserTileTagViewModel.TileTagData[] GetGameModeOptionTags()
        {
            return GameModeOptionTags.GetTileTagsData(GameModeManager.CurrentGameModeData);
        }

        public LevelEditorOptionsDataParserGatherer.OptionSetParserType[] GetGameModeOptionTagTypes()
        {
            return GameModeOptionTags.GetTileTagTypes(GameModeManager.CurrentGameModeData);
        }
    }

    /// <summary>
    /// Carries the name of the new music event as a string.
    /// </summary>
    public class LevelEditorMusicChangedEvent : Events.IEvent
    {
        public readonly string MusicEvent;

        public LevelEditorMusicChangedEvent(string musicEvent)
        {
            MusicEvent = musicEvent;
        }
    }

    /// <summary>
    /// Event emitted when data about the current level has changed.
    /// </summary>
    public class LevelEditorLevelDataChanged : Events.IEvent
    {
    }
}
