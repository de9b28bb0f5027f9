/*
 * Button driven by Rewired actions for player 0 as well as by the pointer input inherited from
 * UIButtonBase. Each InFocusUpdate polls the actions through ActionPerformed, stores the result as
 * ButtonDown and calls InvokeComponent while it is true. A hold time therefore builds up across
 * the frames in which the action stays down. Input is ignored on the first update after enabling,
 * and ButtonDown is cleared on disable, on focus loss and when input is halted.
 */
using System;
using BrisaRa.Tweening;
using Rennelor.Tools.MVVM;
using Rewired;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa.UI
{
    public class UIButtonSolo : UIButtonBase
    {
        #region Serializable Variables
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredConsts.Action))]
        [SerializeField]
        protected int[] _rewiredActions = { 41 };
        #endregion

        #region Private variables
        /// <summary>
        /// Set in OnEnable and cleared by the next InFocusUpdate, so a press that enabled this
        /// button does not also trigger it.
        /// </summary>
        private bool _enabledThisFrame = false;

        protected bool _buttonDown;

        protected Rewired.Player _rewiredPlayer;
        #endregion

        #region Public Variables
        public bool ButtonDown
        {
            get { return _buttonDown; }
        }
        #endregion

        protected override void HaltInput()
        {
            base.HaltInput();
            _buttonDown = false;
        }
        
        //--------------------------------------------------------------------------
        public void SetData(int[] actions, Action callback)
        {
            SetData(callback);
            if (actions == null)
            {
                // A null array becomes empty, so the loops in ActionPerformed run zero times.
                actions = Array.Empty<int>();
            }

            _rewiredActions = actions;
        }
        #region UI States

        protected virtual void OnEnable()
        {
            _enabledThisFrame = true;

            // When Rewired is not enabled, _rewiredPlayer keeps its previous value, which is null
            // unless it was set before.
            if (Singleton<RewiredManager>.Instance.RewiredEnabled)
            {
                _rewiredPlayer = ReInput.players.GetPlayer(0);
            }
        }
        
        //--------------------------------------------------------------------------
        protected override void OnDisable()
        {
            base.OnDisable();
            _buttonDown = false;
        }
        #endregion

        #region Update Functions
        public override void InFocusUpdate()
        {
            if (!gameObject.activeSelf)
                return;

            //don't process input directly after we have been enabled
            if (_enabledThisFrame)
            {
                _enabledThisFrame = false;
                return;
            }

            // The base call clears the per-frame flag and advances any pointer hold before the
            // action polling below.
            base.InFocusUpdate();

            bool actionPerformed = ActionPerformed();

            _buttonDown = actionPerformed;

            if (actionPerformed)
            {
                InvokeComponent();
            }
        }

        //--------------------------------------------------------------------------
        public virtual bool ActionPerformed()
        {
            // RewiredEnabled is false when enabled from the editor
            if (_rewiredPlayer is null)
            {
                return false;
            }
            
            // Starting from the previous state keeps the button down between the press and the
            // release. Example: true on the press frame, still true on the frames after, false on
            // the release frame; if a release and a press arrive in the same frame, the press wins
            // because it is checked second.
            bool active = _buttonDown;
            
            //sometimes another button takes button down focus this make sure that we never get stuck in button down
            for ( int i = 0; i < _rewiredActions.Length; i++ )
            {
                if ( _rewiredPlayer.GetButtonUp( _rewiredActions[i] ) )
                    active = false;
            }
            for (int i = 0; i < _rewiredActions.Length; i++)
            {
                if ( _rewiredPlayer.GetButtonDown( _rewiredActions[i] ) )
                    active = true;
            }

            return active;
        }
        #endregion

        #region Focus Functions

        public override void OnLoseFocus()
        {
            base.OnLoseFocus();
            _buttonDown = false;
        }
        #endregion

        public override void Reset()
        {
            // Empties the actions as well as the runtime click listeners, so the button responds
            // to neither until SetData is called again.
            _rewiredActions = Array.Empty<int>();
            base.Reset();
        }
    }
}
