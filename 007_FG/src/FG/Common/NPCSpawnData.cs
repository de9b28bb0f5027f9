/*
 * Carries an NPC's player id, name, team, squad, accessory flag and customisation as extra spawn
 * data sent over the network. Serialize and Deserialize write and read these fields in one fixed
 * order, so both must change together. CopyFrom lets a reused instance take another's values, and
 * Equals and GetHashCode compare them.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public class NPCSpawnData : AdditionalSpawnData, IEquatable<NPCSpawnData>
    {
        private uint _playerId;
        private string _npcName;
        private int _teamId;
        private uint _squadId;
        private bool _accessoryEnabled;
        /// <summary>
        /// Starts non-null so that CopyFrom, which fills this object through CopyTo, works on an
        /// instance made with the parameterless constructor.
        /// </summary>
        private CustomisationSelections _customisationSelections = new CustomisationSelections();
        public uint PlayerId { get { return _playerId; } }
        public string NpcName { get { return _npcName; } }
        public int TeamId { get { return _teamId; } }
        public uint SquadId { get { return _squadId; } }
        public bool AccessoryEnabled { get { return _accessoryEnabled; } }
        public CustomisationSelections CustomisationSelections { get { return _customisationSelections;} }
        

        // Constructor should ensure no state, so it can be re-used
        public NPCSpawnData()
        {
        }

        public NPCSpawnData(uint playerId, string npcName, int teamId, uint squadId, bool accessoryEnabled,
            CustomisationSelections customisationSelection)
        {
            _playerId = playerId;
            _npcName = npcName;
            _teamId = teamId;
            _squadId = squadId;
            _accessoryEnabled = accessoryEnabled;
            _customisationSelections = customisationSelection;
        }

        public override bool Equals(object obj)
        {
            NPCSpawnData data = obj as NPCSpawnData;
            return data != null && Equals(data);
        }

        // IMPORTANT: Keep this updated
        public override void CopyFrom(AdditionalSpawnData other)
        {
            // Other must be an NPCSpawnData, or source is null and the next line throws.
            NPCSpawnData source = other as NPCSpawnData;

            _playerId = source._playerId;
            _npcName = source._npcName;
            _teamId = source._teamId;
            _squadId = source._squadId;
            _accessoryEnabled = source._accessoryEnabled;
            // Customisation goes through CopyTo into this object's own selections, so
            // _customisationSelections is not reassigned here as the other fields are.
            source._customisationSelections.CopyTo(_customisationSelections);
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running hash by 397 and XORs in the next field; for example
            // PlayerId 3 gives 3, then 3 * 397 = 1191 is XORed with the name's hash. NpcName must
            // be non-null here or this throws.
            int hashCode = PlayerId.GetHashCode();
            hashCode = (hashCode * 397) ^ NpcName.GetHashCode();
            hashCode = (hashCode * 397) ^ TeamId;
            hashCode = (hashCode * 397) ^ (int)SquadId;
            hashCode = (hashCode * 397) ^ (CustomisationSelections != null ? CustomisationSelections.GetHashCode() : 0);
            return hashCode;
        }

        public override void Deserialize(NetworkReader reader)
        {
            GDbg.assert(reader != null);

            _playerId = reader.ReadPackedUInt32();
            _npcName = reader.ReadString();
            _teamId = reader.ReadInt32();
            // Squad id travels as a fixed four-byte value here, matching the plain Write in
            // Serialize.
            _squadId = reader.ReadUInt32();
            _accessoryEnabled = reader.ReadBoolean();
            // A fresh selections object is made on every read, and the team id read above is
            // handed to its Deserialise, so _teamId must stay ahead of it in the stream.
            _customisationSelections = new CustomisationSelections();
            _customisationSelections.Deserialise(reader, TeamId);
        }

        public override void Serialize(NetworkWriter writer)
        {
            // Only the name is asserted; the other fields are written as they stand.
            GDbg.assert(!string.IsNullOrEmpty(NpcName));
            GDbg.assert(writer != null);

            // Field order and widths here must match what Deserialize reads.
            writer.WritePackedUInt32(_playerId);
            writer.Write(_npcName);
            writer.Write(_teamId);
            writer.Write(_squadId);
            writer.Write(_accessoryEnabled);
            _customisationSelections.Serialise(writer);
        }

        /// <summary>
        /// Compares every field, including the accessory flag and customisation; other must be
        /// non-null.
        /// </summary>
        public bool Equals(NPCSpawnData other)
        {
            if (_playerId != other.PlayerId) return false;
            if (_npcName != other.NpcName) return false;
            if (_teamId != other.TeamId) return false;
            if (_squadId != other.SquadId) return false;
            if (_accessoryEnabled != other.AccessoryEnabled) return false;
            if (!_customisationSelections.Equals(other.CustomisationSelections)) return false;
            return true;
        }
    }
}
