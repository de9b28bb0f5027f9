/*
 * Drives the main menu cameras and plinths when the switchable view changes. Each entry in _states
 * pairs a MainMenuViews value with a virtual camera, plinth visibility flags, an optional plinth
 * rotation and a background origin. On Awake the cameras are filled in from the MainMenuManager
 * found through the ServiceLocator, and the background circles image gets its own material copy,
 * which OnDestroy destroys again. OnSetView maps the incoming index to a state through the
 * manager's view type, deactivates every other state's camera, activates the chosen one and
 * broadcasts plinth and rotation events. When SymStoreEnabled is set, the Shop view is redirected
 * to the state cached for SymphonyShop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FG.Common;
using DG.Tweening;
using Cinemachine;
using Events;

namespace BrisaRa.UI
{
    public class SwitchableViewExtension_MainMenuVCam : SwitchableViewBaseExtension
    {
        #region Public Classes
        /// <summary>
        /// A class, not a struct, so SetVirtualCameras can write vcam straight into the list
        /// entries through the foreach variable, and the cached SymphonyShop state is the same
        /// object as its list entry.
        /// </summary>
        [Serializable]
        public class States
        {
            public MainMenuViews        view;
            public CinemachineVirtualCamera   vcam;

            /// <summary>
            /// When true, OnSetView broadcasts a rotate-to event carrying
            /// plinthTargetEulerRotation.
            /// </summary>
            [Space]
            public bool         forceRotatePlinth; 
            public Vector3      plinthTargetEulerRotation;

            [Space]
            public bool         mainPlinthIsVisible;
            public bool         partyPlinthIsVisible;

            /// <summary>
            /// Tweened into the background material's _OriginOffset only for states where
            /// mainPlinthIsVisible is false.
            /// </summary>
            [Space]
            public Vector2      newBackgroundCenterPosition;
        }
        #endregion


        #region Header Variables
        [Header("Background")]
        #endregion

        #region Public Variables
        #endregion


        #region Serializable Variables
        [SerializeField]
        private float   _backgroundAnimDuration = 0.25f;


        /// <summary>
        /// Order matters: ConvertIndex picks the first entry whose view matches, and it falls back
        /// to entry 0 when none does.
        /// </summary>
        [SerializeField]
        private List<States> _states = new List<States>();
        #endregion


        #region Properties
        #endregion


        #region Private Variables

        private MainMenuManager _mainMenuManager;

        [SerializeField]
        private Image _backgroundCirclesImage;


        /// <summary>
        /// Set to the SymphonyShop entry by SetVirtualCameras; it stays null if no entry has that
        /// view.
        /// </summary>
        private States _cachedOverrideSymphonyState;
        #endregion

        #region Unity Functions

        protected override void Awake()
        {
            base.Awake();

            // The vcams and the material copy are only set up when a MainMenuManager is
            // registered.
            if (ServiceLocator.Service<MainMenuManager>.Exists)
            {
                _mainMenuManager        = ServiceLocator.Service<MainMenuManager>.Get();
                _backgroundCirclesImage = _mainMenuManager.BackgroundCirclesImage;
                SetVirtualCameras();

                // Copying before assigning means the DOVector tween in OnSetView edits only this
                // copy, not the material the image started with.
                _mainMenuManager.BackgeoundCirclesMaterial            = new Material( _backgroundCirclesImage.material );
                _backgroundCirclesImage.material                      = _mainMenuManager.BackgeoundCirclesMaterial;
            }
        }

        //--------------------------------------------------------------------------
        private void OnDestroy() 
        {
            //the background material has been assigned a material from the mainmenu mananger we need to copy before editing it
            //because we're destroying it here, we need to destroy the copy that we've assigned on awake
            if( _mainMenuManager != null )
                Destroy( _mainMenuManager.BackgeoundCirclesMaterial );         
        }
        #endregion


        #region Event Handling
        #endregion


        #region UI States
        //--------------------------------------------------------------------------
        protected override void OnSetView(int viewIndex)
        {
            // Maps from the caller's index to a position in _states. For example, if the manager
            // reports Shop for index 2 and Shop is the fourth entry, viewIndex becomes 3.
            viewIndex = ConvertIndex(viewIndex);

            //deactivate any vcams, we never want more than 1 active
            for (int i = 0; i < _states.Count; i++)
            {
                if( i == viewIndex )
                    continue;

                if( _states[i].vcam != null )
                    _states[i].vcam.gameObject.SetActive( false );
            }

            // ConvertIndex returns 0 when nothing matches, so this fails only when _states is
            // empty.
            if( viewIndex >= 0 && viewIndex < _states.Count )
            {
                States state = _states[viewIndex];

                // Passed by ref so the override replaces only this local variable; the entry in
                // _states stays as it is.
                CheckForStateOverrideCondition(ref state);

                //activate the new state vcam
                if ( state.vcam != null )
                {
                    state.vcam.gameObject.SetActive( true );
                }
                
                //notify the plinth rig about the state of the plinths
                MainMenuPlinthRigSetStateEvent plinthState = new MainMenuPlinthRigSetStateEvent(state.mainPlinthIsVisible, state.partyPlinthIsVisible, true);
                Broadcaster.Instance.Broadcast(plinthState);
                
                if (state.forceRotatePlinth)
                {
                    Broadcaster.Instance.Broadcast(new MainMenuCharacterRotateToEvent(state.plinthTargetEulerRotation, 0.1f));
                }

                if( !state.mainPlinthIsVisible )
                {
                    // DOTween animates the material's _OriginOffset vector to the new centre over
                    // _backgroundAnimDuration seconds. The Vector2 widens to a Vector4 with zero z
                    // and w. While the main plinth is visible, the offset is left where the last
                    // tween put it.
                    _mainMenuManager.BackgeoundCirclesMaterial.DOVector(state.newBackgroundCenterPosition, "_OriginOffset", _backgroundAnimDuration);
                }
            }
        }
        
        //--------------------------------------------------------------------------
        private void CheckForStateOverrideCondition(ref States targetState)
        {
            //for symphony ensure we state the shop state
            if (PlayerTargetSettings.SymStoreEnabled && targetState.view == MainMenuViews.Shop)
            {
                // Turns the Shop state into the SymphonyShop state, including its camera, plinth
                // flags and background position.
                targetState = _cachedOverrideSymphonyState;
            }
        }

        //--------------------------------------------------------------------------
        private void SetVirtualCameras()
        {
            // A Settings entry, or any unlisted view, gets no camera, so switching to it leaves
            // every camera inactive.
            foreach (var state in _states)
            {
                switch (state.view)
                {
                    case MainMenuViews.Lobby:
                        state.vcam = _mainMenuManager.LobbyVirtualCamera;
                        break;
                    case MainMenuViews.LiveEvent:
                        state.vcam = _mainMenuManager.LiveEventsVirtualCamera;
                        break;
                    case MainMenuViews.Customiser:
                        state.vcam = _mainMenuManager.CustomiserVirtualCamera;
                        break;
                    case MainMenuViews.Seasons:
                        state.vcam = _mainMenuManager.SeasonsVirtualCam;
                        break;
                    case MainMenuViews.Shop:
                        state.vcam = _mainMenuManager.ShopVirtualCam;
                        break;
                    case MainMenuViews.Settings:
                        state.vcam = null;
                        break;
                    case MainMenuViews.SymphonyShop:
                        state.vcam = _mainMenuManager.SymphonyShopVirtualCam;
                        // Keeps a reference to this entry for CheckForStateOverrideCondition to
                        // use.
                        _cachedOverrideSymphonyState = state;
                        break;
                    case MainMenuViews.LevelEditor:
                        state.vcam = _mainMenuManager.LevelEditorVirtualCam;
                        break;
                    default:
                        state.vcam = null;
                        break;
                }
            }
        }
        
        //--------------------------------------------------------------------------
        private int ConvertIndex(int index)
        {
            // The manager decides which view an index means; this method only finds that view in
            // _states.
            MainMenuViews viewType = _mainMenuManager.GetViewType(index);
            for (int i = 0; i < _states.Count; i++)
            {
                if (_states[i].view == viewType)
                    return i;
            }

            //default to lobby
            return 0;
        }
        #endregion
        
    }
}
