/*
 * Carries one JSON string as its whole payload, written straight after the base header and read
 * back from the same position. Refurbish clears it to null so the instance can be reused, and
 * CopyFrom takes the other message's string.
 */
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerAutomationLevelLoadingStats : GameMessageBase, ICopyable<GameMessageServerAutomationLevelLoadingStats> {
        public string JsonMessage;

        public GameMessageServerAutomationLevelLoadingStats() : base(EnumGameMessageType.GMT_SERVER_AUTOMATION_LEVEL_LOADING_STATS) { }
        
        public void CopyFrom(GameMessageServerAutomationLevelLoadingStats original) {
            // Strings are immutable, so sharing the reference leaves the two messages independent.
            JsonMessage = original.JsonMessage;
        }
        
        public override void Refurbish() {
            JsonMessage = null;
        }

        public override void Deserialize(NetworkReader reader) {
            base.Deserialize(reader);
            JsonMessage = reader.ReadString();
            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer) {
            base.Serialize(writer);
            writer.Write(JsonMessage);
            SanityCheckWriter(writer);
        }
    }
}
