/*
 * Carries one modifier's ID and start time between CharacterModifierInstance.CopyTo and SetFrom,
 * and writes them to the network as a uint followed by a float.
 */
using UnityEngine.Networking;

namespace FG.Common.Character
{
    public sealed class CharacterModifierState
    {
        public const uint None = 0;
        
        public uint  modifierID = 0;
        public float startTime = float.MaxValue;

        /// <summary>
        /// A cleared state has modifierID None and a start time of float.MaxValue, so it reports
        /// invalid.
        /// </summary>
        public bool IsValid{ get => modifierID != None; }

        public void Serialise(NetworkWriter writer)
        {
            writer.Write(modifierID);
            writer.Write(startTime);
        }

        /// <summary>
        /// Fields must be read in the same order Serialise writes them.
        /// </summary>
        public void Deserialize(NetworkReader reader)
        {
            modifierID = reader.ReadUInt32();
            startTime  = reader.ReadSingle();
        }

        public void CopyTo(CharacterModifierState state)
        {
            state.modifierID = this.modifierID;
            state.startTime  = this.startTime;
        }

        public void Clear()
        {
            modifierID = None;
            startTime  = float.MaxValue;
        }
    }
}
