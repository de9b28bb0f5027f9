/*
 * Dynamic field that shows the matchmaking region. A debug auth-token event supplies the preferred
 * sub-region, which is looked up in the CMS region settings and shown by its localised name, and a
 * return to the main menu clears it. Start subscribes to the game state client and the
 * broadcaster, and OnDestroy removes both.
 */
using FG.Common.CMS;
using FGDebug;

namespace BrisaRa
{
    public class RegionWatermarkField : BaseBuildWatermarkField
    {
        private Events.EventSystem.Handle? _debugCommandEventHandle;

        public override BuildWatermarkText.ValueType ValueType => BuildWatermarkText.ValueType.Dynamic;

        protected override string GetInitialStringValue()
        {
            return null;
        }

        void Start()
        {
            GlobalGameStateClient.Instance.OnStateChanged += OnClientStateChanged;
            _debugCommandEventHandle = Events.Broadcaster.Instance.Register<DebugFNMMSAuthTokenReceived>(OnFNMMSAuthTokenReceived);
        }

        void OnFNMMSAuthTokenReceived(DebugFNMMSAuthTokenReceived tokenPayload)
        {
            // When no name resolves, because the ID is empty or no region matches, the text reads
            // "Region: " with nothing after it.
            string displayName = GetRegionDisplayName(tokenPayload.preferredSubRegion);
            StringValue.Value = $"Region: {displayName}";
        }

        void OnClientStateChanged(FG.Common.GameStateMachine.IGameState gameState)
        {
            if (gameState is StateMainMenu)
            {
                // A null value makes the watermark skip this field.
                StringValue.Value = null;
            }
        }

        /// <summary>
        /// Linear search in which the first region with a matching RegionId wins. It uses the
        /// localised text when DisplayNameId is found in LocalisedStrings and the raw DisplayNameId
        /// otherwise.
        /// </summary>
        private string GetRegionDisplayName(string regionId)
        {
            if (string.IsNullOrEmpty(regionId))
            {
                return null;
            }

            string displayName = null;

            foreach (SettingsMultiplayRegion region in CMSLoader.Instance.CMSData.SettingsMultiplayRegions.Values)
            {
                if (region.RegionId != regionId)
                {
                    continue;
                }

                string displayNameId = region.DisplayNameId;

                if (CMSLoader.Instance.CMSData.LocalisedStrings.TryGetValue(displayNameId, out LocalisedString localisedString))
                {
                    displayName = localisedString.Text;
                }
                else
                {
                    displayName = displayNameId;
                }

                break;
            }

            return displayName;
        }

        private void OnDestroy()
        {
            // HasInstance avoids unsubscribing when no state client exists.
            if (GlobalGameStateClient.HasInstance)
            {
                GlobalGameStateClient.Instance.OnStateChanged -= OnClientStateChanged;
            }

            Events.Broadcaster.Instance.Deregister(_debugCommandEventHandle);
        }
    }
}
