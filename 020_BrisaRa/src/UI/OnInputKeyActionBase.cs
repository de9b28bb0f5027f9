/*
 * Base for components that react to Rewired actions: one primary action, an optional array of
 * extra ones, and Rewired player 0. Subclasses implement InFocusUpdate to poll the player and call
 * InvokeComponent. Awake takes the player if ReInput is ready, and OnEnable tries again if it
 * wasn't. _enabledThisFrame lets subclasses skip their first poll after enabling.
 */
using MIVAREX.Utility;
using Rewired;
using System;
using UnityEngine;
#pragma warning disable

namespace UI
{
    public abstract class OnInputKeyActionBase : MonoBehaviour
    {
        [ActionIdProperty(typeof(RewiredConsts.Action))]
        public int _rewiredAction = 11;
        public int[] _rewiredActions;

        protected Player _menuPlayer = null;
        protected bool _enabledThisFrame;

        public abstract void InFocusUpdate();

        protected virtual void Awake()
        {
            if (!ReInput.isReady)
            {
                return;
            }

            _menuPlayer = ReInput.players.GetPlayer(0);
        }

        public void SetRewiredAction(int action)
        {
            _rewiredAction = action;
        }

        public void SetRewiredActions(int[] actions)
        {
            if (actions == null)
            {
                // A null array becomes an empty one, so loops over _rewiredActions never see null.
                actions = Array.Empty<int>();
            }

            _rewiredActions = actions;
        }
        protected virtual void OnEnable()
        {
            _enabledThisFrame = true;

            if (ReInput.isReady && _menuPlayer == null)
            {
                _menuPlayer = ReInput.players.GetPlayer(0);
            }
        }

        protected virtual void InvokeComponent()
        {

        }

    }
}
