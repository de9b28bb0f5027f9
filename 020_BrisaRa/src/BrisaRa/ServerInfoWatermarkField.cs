/*
 * Dynamic field that shows the matchmaking environment from the player profile. The login,
 * environment-select and environment-choice-loaded events all compute the same text, so whichever
 * arrives last sets it, and the field is never cleared.
 */
using System;
using FG.Common;
using Rennelor.Tools;
using MIVAREX.Utility;
using SelvaLio;
using UnityEngine;

namespace BrisaRa
{
    public class ServerInfoWatermarkField : BaseBuildWatermarkField
    {
        [DefaultToFirstInstance(typeof(PlayerProfile))]
        [SerializeField] private PlayerProfile _playerProfile;
        private Events.EventSystem.Handle? _loginHandle;
        private Events.EventSystem.Handle? _onEnvSelect;
        private Events.EventSystem.Handle? _onEnvChoiceLoaded;

        public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Dynamic;

        protected override string GetInitialStringValue()
        {
            return null;
        }

        private void Start()
        {
            // The handles are kept for deregistration in OnDestroy.
            _loginHandle = Events.Broadcaster.Instance.Register<OnSuccessfulLogin>(OnLoginToServer);
            _onEnvSelect = Events.Broadcaster.Instance.Register<EnvironmentSelectEvent>(OnEnvSelected);
            _onEnvChoiceLoaded = Events.Broadcaster.Instance.Register<EnvironmentChoiceLoadedEvent>(OnEnvChoiceLoaded);
        }

        void OnDestroy()
        {
            Events.Broadcaster.Instance.Deregister(_loginHandle);
            Events.Broadcaster.Instance.Deregister(_onEnvSelect);
            Events.Broadcaster.Instance.Deregister(_onEnvChoiceLoaded);
        }

        private void OnEnvSelected(EnvironmentSelectEvent eventMessage)
        {
            // The event payload is not used; the value is read again from the profile each time.
            StringValue.Value = GetEnvDisplay();
        }

        private void OnEnvChoiceLoaded(EnvironmentChoiceLoadedEvent eventMessage)
        {
            StringValue.Value = GetEnvDisplay();
        }

        private void OnLoginToServer(OnSuccessfulLogin eventMessage)
        {
            StringValue.Value = GetEnvDisplay();
        }

        private string GetEnvDisplay()
        {
            // Enum.GetName returns null for a value with no named member, which leaves only the
            // "Environment: " prefix.
            return "Environment: " + Enum.GetName(typeof(MatchmakingEnvironment), _playerProfile.serverSettings.MatchmakingEnv);
        }
    }
}
