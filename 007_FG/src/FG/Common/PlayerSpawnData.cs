/*
 * Holds a player's network id, numeric id, account and platform identities, names, squad, team,
 * party, versus group, accessory flag and customisation as extra spawn data for the network.
 * Serialize writes these in one fixed order that Deserialize reads back, so a field added to one
 * must be added to the other at the same place, and to CopyFrom, Equals and GetHashCode as well.
 * The parameterless constructor leaves an instance that CopyFrom or Deserialize can fill for
 * reuse.
 */
using System;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;

namespace FG.Common
{
    public class PlayerSpawnData : AdditionalSpawnData, IEquatable<PlayerSpawnData>
    {
        /// <summary>
        /// Equals 0, the default of _playerId, so an instance built with the parameterless
        /// constructor reports this id until Deserialize, CopyFrom or the full constructor sets
        /// one.
        /// </summary>
        public  const uint      INVALID_PLAYER_ID       = 0u;
        /// <summary>
        /// Created up front because Deserialize reads into this object in place rather than
        /// replacing it.
        /// </summary>
        private FG_NetworkID    _playerNetworkId        = new FG_NetworkID();
        private uint _playerId;
        private string _accountId;
        private string _platformId;
        private string _platformAccountName;
        private string _playerGeneratedName;
        private uint _squadId;
        private int _teamId;
        private string _partyId;
        private int _vsGroupId;
        private bool _accessoryEnabled;
        private CustomisationSelections _customisationSelections = new CustomisationSelections();
        public FG_NetworkID PlayerNetworkId { get { return _playerNetworkId; } }
        public uint PlayerId { get { return _playerId; } }
        public string AccountId { get { return _accountId; } }
        public string PlatformId { get { return _platformId; } }
        public string PlatformAccountName { get { return _platformAccountName; } }
        public string PlayerGeneratedName { get { return _playerGeneratedName; } }
        public uint SquadId { get { return _squadId; } }
        public int TeamId { get { return _teamId; } }
        public string PartyId { get { return _partyId; } }
        public int VsGroupId { get { return _vsGroupId; } }
        public bool AccessoryEnabled { get { return _accessoryEnabled; } }
        public CustomisationSelections CustomisationSelections { get { return _customisationSelections;} }
        

        // Constructor should ensure no state, so it can be re-used
        public PlayerSpawnData()
        {
        }

        public PlayerSpawnData(FG_NetworkID playerNetworkId, uint playerId, string accountId, string platformId,
            string platformAccountName, string playerGeneratedName, uint squadId, int teamId, string partyId, 
            int vsGroupId, bool accessoryEnabled, CustomisationSelections customisationSelections)
        {
            _playerNetworkId = playerNetworkId;
            _playerId = playerId;
            _accountId = accountId;
            _platformId = platformId;
            _platformAccountName = platformAccountName;
            _playerGeneratedName = playerGeneratedName;
            _squadId = squadId;
            _teamId = teamId;
            _partyId = partyId;
            _vsGroupId = vsGroupId;
            _accessoryEnabled = accessoryEnabled;
            _customisationSelections = customisationSelections;
        }

        public override bool Equals(object obj)
        {
            PlayerSpawnData data = obj as PlayerSpawnData;
            return data != null && Equals(data);
        }

        // IMPORTANT: Keep this updated
        public override void CopyFrom(AdditionalSpawnData other)
        {
            // Other must be a PlayerSpawnData, or source is null and the next line throws.
            PlayerSpawnData source = other as PlayerSpawnData;

            // The network id field is assigned from the source, while the customisation below is
            // filled through CopyTo into this object's own selections.
            _playerNetworkId = source._playerNetworkId;
            _playerId = source._playerId;
            _accountId = source._accountId;
            _platformId = source._platformId;
            _platformAccountName = source._platformAccountName;
            _playerGeneratedName = source._playerGeneratedName;
            _squadId = source._squadId;
            _teamId = source._teamId;
            _partyId = source._partyId;
            _vsGroupId = source._vsGroupId;
            _accessoryEnabled = source._accessoryEnabled;
            source._customisationSelections.CopyTo(_customisationSelections);
        }

        public override int GetHashCode()
        {
            // Folds each field in by multiplying the running hash by 397 and XORing; all five
            // string fields, _partyId included, must be non-null or this throws. The accessory
            // flag is left out of the hash, which still keeps equal objects hashing the same.
            int hashCode = _playerNetworkId.GetHashCode();
            hashCode = (hashCode * 397) ^ (int)_playerId;
            hashCode = (hashCode * 397) ^ _accountId.GetHashCode();
            hashCode = (hashCode * 397) ^ _platformId.GetHashCode();
            hashCode = (hashCode * 397) ^ _platformAccountName.GetHashCode();
            hashCode = (hashCode * 397) ^ _playerGeneratedName.GetHashCode();
            hashCode = (hashCode * 397) ^ (int)_squadId;
            hashCode = (hashCode * 397) ^ _teamId;
            hashCode = (hashCode * 397) ^ _partyId.GetHashCode();
            hashCode = (hashCode * 397) ^ _vsGroupId;
            hashCode = (hashCode * 397) ^ (_customisationSelections != null ? _customisationSelections.GetHashCode() : 0);
            return hashCode;
        }

        public override void Deserialize(NetworkReader reader)
        {
            GDbg.assert(reader != null);
            // The network id comes first and is read into the existing object, so it must match
            // the first Serialise call in Serialize.
            _playerNetworkId.Deserialise(reader);
            _playerId = reader.ReadPackedUInt32();
            _accountId = reader.ReadString();
            _platformId = reader.ReadString();
            _platformAccountName = reader.ReadString();
            _playerGeneratedName = reader.ReadString();
            // Squad id is packed here, unlike the fixed-width team and versus group ints below;
            // Serialize must use the same widths.
            _squadId = reader.ReadPackedUInt32();
            _teamId = reader.ReadInt32();
            _partyId = reader.ReadString();
            _vsGroupId = reader.ReadInt32();
            _accessoryEnabled = reader.ReadBoolean();
            // Selections are replaced with a new object on every read and take the team id read
            // above, so _teamId must precede them in the stream.
            _customisationSelections = new CustomisationSelections();
            _customisationSelections.Deserialise(reader, _teamId);
        }

        public override void Serialize(NetworkWriter writer)
        {
            // The asserts cover every string field except _partyId.
            GDbg.assert(_playerNetworkId != null);
            GDbg.assert(!string.IsNullOrEmpty(_accountId));
            GDbg.assert(!string.IsNullOrEmpty(_platformId));
            GDbg.assert(!string.IsNullOrEmpty(_platformAccountName));
            GDbg.assert(!string.IsNullOrEmpty(_playerGeneratedName));
            GDbg.assert(writer != null);

            // Order and packing here must mirror Deserialize field for field; the player id and
            // squad id use the packed form, which takes fewer bytes for small values, and reading
            // them any other way would shift every later field.
            _playerNetworkId.Serialise(writer);
            writer.WritePackedUInt32(_playerId);
            writer.Write(_accountId);
            writer.Write(_platformId);
            writer.Write(_platformAccountName);
            writer.Write(_playerGeneratedName);
            writer.WritePackedUInt32(_squadId);
            writer.Write(_teamId);
            writer.Write(_partyId);
            writer.Write(_vsGroupId);
            writer.Write(_accessoryEnabled);
            _customisationSelections.Serialise(writer);
        }

        /// <summary>
        /// Compares every field, including the accessory flag; strings compare by value with !=,
        /// and both other and _customisationSelections must be non-null.
        /// </summary>
        public bool Equals(PlayerSpawnData other)
        {
            if (_playerNetworkId != other._playerNetworkId) return false;
            if (_playerId != other._playerId) return false;
            if (_accountId != other._accountId) return false;
            if (_platformId != other._platformId) return false;
            if (_platformAccountName != other._platformAccountName) return false;
            if (_playerGeneratedName != other._playerGeneratedName) return false;
            if (_squadId != other._squadId) return false;
            if (_teamId != other._teamId) return false;
            if (_partyId != other._partyId) return false;
            if (_vsGroupId != other._vsGroupId) return false;
            if (_accessoryEnabled != other._accessoryEnabled) return false;
            if (!_customisationSelections.Equals(other._customisationSelections)) return false;
            return true;
        }
    }
}
