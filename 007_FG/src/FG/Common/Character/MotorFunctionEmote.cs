/*
 * Runs the emote motor function, which has two states, inactive and emote, and holds the chosen
 * emote slot along with the per-slot emote options. The emote state writes emoteVariation and
 * reads the matching option through GetEmoteOption. When a networked state change is applied, the
 * slot is taken from the snapshot.
 */
using FG.Common.Character.MotorSystem;

namespace FG.Common.Character
{
    public sealed class MotorFunctionEmote : MotorFunction
    {
        protected override MotorFunctionState[] OriginalStates { get { return _originalStates; } }

        private readonly MotorFunctionState[] _originalStates = 
        {
            new MotorFunctionEmoteStateInactive(),
            new MotorFunctionEmoteStateEmote()
        };

        internal int emoteVariation = -1;
        private EmotesOption[] _emoteOptions = new EmotesOption[4];

        public void UpdateEmoteOption(EmotesOption[] selectedEmoteOption)
        {
            _emoteOptions = selectedEmoteOption;
        }

        internal EmotesOption GetEmoteOption()
        {
	        // Returns null for -1, which means no emote, and for any index past the array. For
	        // example, index 4 with the default four-slot array returns null.
	        if (emoteVariation < 0 || _emoteOptions.Length <= emoteVariation)
	        {
		        return null;
	        }
	        
	        return _emoteOptions[emoteVariation];
        }

        protected override void ApplyStateChangeSnapshot(NetMotorAgentStateSnapshot stateSnapshot, int newStateID)
        {
            emoteVariation = stateSnapshot.EmoteVariation;
        }
    }
}
