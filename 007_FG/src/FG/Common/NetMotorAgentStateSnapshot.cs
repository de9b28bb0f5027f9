/*
 * Holds one tick of a motor agent's state: a state index per motor function, the transform,
 * animation scalars and optional grab, carry, portal, powerup, emote, get-up, pin-strength,
 * modifier and speed-boost data. On the sending side the constructor or Update scrapes a
 * MotorAgent through FromMotorAgent, which also rates how important the changes are. Serialize
 * then writes a compact form guarded by a 16-bit flag word. Deserialize must read fields in
 * exactly the order Serialize wrote them, after which ToMotorAgent, ToMotorAgentLocal and
 * ToTransform push the data back into an agent and its net object. Instances are reused through
 * Refurbish and CopyFrom, and static counters add up serialized sizes across every instance.
 */
using System;
using System.Text;
using FG.Common.Character;
using FG.Common.Character.MotorSystem;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;
using FG.Common.ExtensionMethods;

namespace FG.Common
{
    /// <summary>
    /// This is the per-tick "state" snapshot representing an MIVAREXAgent in one network update.
    /// This is sent from the server to all clients, and is used to replay the state of an MIVAREXAgent over the network.
    /// </summary>
    public sealed class NetMotorAgentStateSnapshot : NetMotorAgentSnapshot, IComparable<NetMotorAgentStateSnapshot>
    {
        /// <summary>
        /// Totals shared by all instances and bumped at the end of every Serialize call. AvgSize
        /// divides them, so it gives NaN before the first send, because 0f/0f is NaN.
        /// </summary>
        static long totalBytes = 0;
        static int numSent = 0;
        private static float AvgSize => (float) totalBytes / (float)numSent;
        
        //Members
        private uint _clientFrameNumber = 0;
        private uint _serverTickCount = 0;
        /// <summary>
        /// NaN marks a snapshot with no timestamp yet. The float constructor asserts a finite value
        /// before replacing it, and Update sets it from the caller.
        /// </summary>
        private Timestamp _timestamp = float.NaN;
        
        public override Timestamp Timestamp => _timestamp;
        /// <summary>
        /// Returns _clientFrameNumber, which Update fills from the agent's
        /// LastProcessedRemoteTaskFrameNumber rather than from the server tick.
        /// </summary>
        public uint FrameNumber => _clientFrameNumber;
        //this is the frame when the snapshot was created... this will be transmitted to the client
        public uint ServerTickCount => _serverTickCount;

        public TransformData TransformData = new TransformData();
        private TransformFlags _transformFlags = TransformFlags.None;

        //Props:
        public int EmoteVariation => _emoteVariation != byte.MaxValue ? _emoteVariation : -1;
        /// <summary>
        /// byte.MaxValue is the "none" marker, reported as -1. FromMotorAgent stores negative
        /// values as that marker, and Deserialize sets it when no byte was sent for that field.
        /// </summary>
        public int IdleAnimation => _idleAnimation != byte.MaxValue ? _idleAnimation : -1;
        public Vector3 GetUpFacingDirection => _getUpFacingDirection;
        
        /// <summary>
        /// These flags travel as one byte ahead of the transform and tell TransformData.Serialize
        /// and Deserialize which parts to handle. UpdateFromTransform resets them to None.
        /// </summary>
        public TransformFlags TransformFlags
        {
            get => _transformFlags;
            set => _transformFlags = value;
        }

        //Scalars:
        //They are copied from the MotorAgent each snapshot
        private float _animationVelocityForward = 0f;
        /// <summary>
        /// Both velocities are sent as one byte each, mapped over the range -1 to 1, so the
        /// receiver gets a quantized value.
        /// </summary>
        private float _animationVelocitySideways = 0f;

        //It is possible to have up to 32 functions with up to 8 states each
        //These are copied from the MotorFunctions in the MotorAgent
        private byte[] _stateIndices = new byte[21]; //Current States Per Function
        /// <summary>
        /// The array holds one entry per motor function, containing the current state's
        /// OrderedIndex, where 0 means no state is sent. Its length must equal
        /// MotorAgent.MotorFunctions.Length, as the asserts in FromMotorAgent and both ToMotorAgent
        /// methods require. Deserialize rebuilds the signature so ToMotorAgent can compare every
        /// function in one step.
        /// </summary>
        private ulong _motorFunctionStatesSignature = 0; //Summary of _stateIndices for faster comparisons

        //these are always read... there is a flag in the state indices that indicates when the state of the grab has ended...
        // ie, on EnterPortal, this is indicated on the snapshot that confirms the EnterPortal event
        // ReSharper disable once ConvertToAutoProperty
        public readonly Character.GrabTarget GrabTarget = new Character.GrabTarget();
        // ReSharper disable once ConvertToAutoProperty
        public readonly CarryTarget CarryTarget = new CarryTarget();
        // ReSharper disable once ConvertToAutoProperty
        public readonly PortalData PortalData = new PortalData();
        // ReSharper disable once ConvertToAutoProperty
        public readonly Character.PowerupState PowerupData = new Character.PowerupState();

        //Functions that require special attention in the snapshot based on presence of the flag and often the value of their states
        [Flags]
        private enum MotorAgentStateFlags
        {
            /// <summary>
            /// The word is written as a ushort, so every bit must stay below 0x10000. A set bit
            /// tells Deserialize that an optional value or block follows. IsTouchingGround is the
            /// exception: it carries its value in the bit itself.
            /// </summary>
            None              = 0x00000000,
            IsEmoting         = 0x00000001,
            HasGrabTarget     = 0x00000002,
            IsGettingUp       = 0x00000004,
            IsCarrying        = 0x00000008,
            OverallPinStrength= 0x00000010,
            IsTouchingGround  = 0x00000020,
            IsIdleAnimating   = 0x00000040,
            HasModifierState  = 0x00000080,
            HasSpeedBoost     = 0x00000100,
            IsInPortal        = 0x00000200,
            IsPowerupEquipped = 0x00000400
        }

        private bool _isEmoting = false;
        private bool _isIdleAnimating = false;
        private byte _emoteVariation = byte.MaxValue;
        private byte _idleAnimation = byte.MaxValue;
        private bool _isGettingUp = false;
        private Vector3 _getUpFacingDirection = Vector3.zero;
        /// <summary>
        /// Defaults to full strength 1. The value is only sent when below 1, so a receiver that
        /// finds no OverallPinStrength flag restores 1.
        /// </summary>
        private float _overallPinStrength = 1.0f;
        private bool _isTouchingGround = true;
        private readonly Character.CharacterModifiersSnapshot _activeModifiers = new Character.CharacterModifiersSnapshot();
        private readonly Character.SpeedBoostSnapshot _activeSpeedBoost = new Character.SpeedBoostSnapshot();

        //State IDs cached...
        //They never change at runtime so they are cached on the first access
        private static int _ragdollGetUpActiveStateId = MotorFunctionState.GetID<MotorFunctionRagdollStateGetUp>();
        /// <summary>
        /// Static initializers run once when the type is first used, so both state IDs are looked
        /// up a single time and shared by every snapshot.
        /// </summary>
        private static int _extendedIdleStateID = MotorFunctionState.GetID<MotorFunctionIdleStateExtendedIdle>();

        //Methods
        /// <inheritdoc cref="NetMotorAgentSnapshot.NetMotorAgentSnapshot"/>
        public NetMotorAgentStateSnapshot()
        {
            _clientFrameNumber = 0;
            _serverTickCount = 0;
            _timestamp = float.NaN;
            TransformData.Clear();
        }

        /// <inheritdoc cref="NetMotorAgentSnapshot.NetMotorAgentSnapshot(float)"/>
        public NetMotorAgentStateSnapshot(float timestamp)
            : this()
        {
            GDbg.assert(!float.IsInfinity(timestamp) && !float.IsNaN(timestamp));
            _timestamp = timestamp;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        public NetMotorAgentStateSnapshot(float timestamp, MotorAgent motorAgent)
            : this(timestamp)
        {
            // The SnapshotChange returned by FromMotorAgent is not used here; only the copied data
            // is kept.
            this.FromMotorAgent(motorAgent);
        }

        /// <summary>
        /// whether or not this is a fake snapshot generated to blend the network without enough network messages
        /// </summary>
        public bool IsFake => (TransformFlags & TransformFlags.Fake) != 0;
        
        /// <summary>
        /// Resets the snapshot for reuse by clearing grab, carry, portal and powerup data, the
        /// counters, the timestamp, the transform and every state index. Flags, signature, emote,
        /// pin strength and modifier data are not touched here.
        /// </summary>
        public void Refurbish()
        {
            ClearGrabAndCarryTargetData();
            ClearPortalData();
            PowerupData.Reset();
            _clientFrameNumber = 0;
            _serverTickCount = 0;
            _timestamp = float.NaN;
            TransformData.Clear();
            for (int i = 0; i < _stateIndices.Length; ++i)
                _stateIndices[i] = 0;
        }

        /// <inheritdoc cref="IComparable.CompareTo" />
        public int CompareTo(NetMotorAgentStateSnapshot other)
        {
            // Orders snapshots only by timestamp through Timestamp.CompareTo; the rest of the
            // contents play no part.
            return _timestamp.CompareTo(other._timestamp);
        }
        
        /// <inheritdoc cref="ToString"/>
        public override string ToString()
        {
            //Used for debug logging, putting them all together into one line
            string stringRepresentation = ToStringTransformOnly();
            // Indices are appended with no separator, so entries 0, 3, 0, 1 read as "0301".
            stringRepresentation += " StateIndices: ";
            for (int i = 0; i < _stateIndices.Length; ++i)
                stringRepresentation += _stateIndices[i].ToString();
            
            //Note: it's not in the StateIndices so contribute it here manually
            stringRepresentation += $" {GrabTarget}";
            
            return stringRepresentation;
        }
        
        /// <summary>
        /// Describes the snapshot including the names of the active motor function states of the given agent
        /// </summary>
        public string ToFullString(MotorAgent agent)
        {
            StringBuilder sb = new StringBuilder(200);
            sb.AppendFormat("frame: {0} ", FrameNumber);
            sb.Append(ToStringTransformOnly());
            sb.Append(" AS: ");
            var fn = agent.MotorFunctions;
            
            for (int i = 0; i < _stateIndices.Length; ++i)
            {
                byte stateIndex = _stateIndices[i];
                // Index 0 is skipped because it marks a function with no state. Other indices are
                // resolved to the state's type name on the given agent, falling back to the raw
                // number when GetStateByIndex returns null.
                if (stateIndex > 0)
                {
                    var state = fn[i].GetStateByIndex(stateIndex);
                    sb.AppendFormat("{0} | ", state != null ? state.GetType().Name : stateIndex.ToString());
                }
            }

            sb.Append($"   {GrabTarget}");
            return sb.ToString();
        }
        
        /// <inheritdoc cref="ToStringTransformOnly"/>
        public string ToStringTransformOnly()
        {
            // The invariant culture keeps the timestamp's decimal separator independent of the
            // machine locale. Position and rotation are printed with two decimals.
            string baseString = "Snapshot " +
                                $"t={_timestamp._timestamp.ToString(System.Globalization.CultureInfo.InvariantCulture)}" +
                                $" pos={TransformData.position:F2}" +
                                $" rot={TransformData.rotation:F2}";

            return baseString;
        }
        
        #region Comparing & Updating Snapshot

        /// <inheritdoc cref="NetMotorAgentSnapshot.Update"/>
        public override SnapshotChange Update(float timestamp, uint frameNumber, MotorAgent motorAgent)
        {
            //Update the snapshot with the latest data and process the comparison with the existing snapshot
            _clientFrameNumber = motorAgent.LastProcessedRemoteTaskFrameNumber;
            // The timestamp and server tick come from the caller. The return value is
            // FromMotorAgent's change rating, which tells the caller how important this tick's
            // differences are.
            _timestamp = timestamp;
            _serverTickCount = frameNumber;
            return FromMotorAgent(motorAgent); //Copy in values from the motor agent 
        }

        /// <inheritdoc cref="NetMotorAgentSnapshot.CopyFrom"/>
        public override void CopyFrom(NetMotorAgentSnapshot originalGeneric)
        {
            // A snapshot of another type fails the assert, logs an error and leaves this snapshot
            // unchanged.
            NetMotorAgentStateSnapshot original = originalGeneric as NetMotorAgentStateSnapshot;
            GDbg.assert(original != null);
            
            if (original == null)
            {
                Debug.LogError("[NetMotorAgentStateSnapshot] Wrong snapshot type, aborting");
                return;
            }
            
            _clientFrameNumber = original._clientFrameNumber;
            _serverTickCount = original._serverTickCount;
            _timestamp = original._timestamp;

            // The elements are copied into this instance's existing array, so both lengths must
            // match. The loop runs over the original's length and would throw if this array were
            // shorter. The signature is copied as is rather than recomputed.
            GDbg.assert(_stateIndices.Length == original._stateIndices.Length,
                "All snapshots should have same number of motor functions");
            for (int i = 0; i < original._stateIndices.Length; ++i)
                _stateIndices[i] = original._stateIndices[i]; //Direct copy, no need to manage more complicated signature
            _motorFunctionStatesSignature = original._motorFunctionStatesSignature;
            TransformData = original.TransformData;
            _transformFlags = original._transformFlags;
            _animationVelocityForward = original._animationVelocityForward;
            _animationVelocitySideways = original._animationVelocitySideways;
            _isTouchingGround = original._isTouchingGround;
            
            // Sub-objects are copied into this snapshot's own readonly instances through
            // NetworkSnapshotCopyTo, since the fields cannot be reassigned.
            original.GrabTarget.NetworkSnapshotCopyTo(GrabTarget);
            original.CarryTarget.NetworkSnapshotCopyTo(CarryTarget);
            original.PortalData.NetworkSnapshotCopyTo(PortalData);
            original.PowerupData.NetworkSnapshotCopyTo(PowerupData);

            _isEmoting = original._isEmoting;
            _isIdleAnimating = original._isIdleAnimating;
            _emoteVariation = original._emoteVariation;
            _idleAnimation = original._idleAnimation;
            _isGettingUp = original._isGettingUp;
            _getUpFacingDirection = original._getUpFacingDirection;
            _overallPinStrength = original._overallPinStrength;
            original._activeModifiers.NetworkSnapshotCopyTo(_activeModifiers);
            original._activeSpeedBoost.NetworkSnapshotCopyTo(_activeSpeedBoost);
        }

        private void ClearGrabAndCarryTargetData()
        {
            GrabTarget.Clear();
            CarryTarget.Clear();
        }

        private void ClearPortalData() => PortalData.Clear();

        #endregion

        #region Serialization

        /// <inheritdoc cref="NetMotorAgentSnapshot.Deserialize"/>
        public override void Deserialize(NetworkReader reader)
        {
            // The field order must match Serialize exactly: packed frame and tick numbers,
            // timestamp, function entries, flag word, transform flags and data, two velocity
            // bytes, then the optional blocks.
            _clientFrameNumber = reader.ReadPackedUInt32();
            _serverTickCount = reader.ReadPackedUInt32();
            _timestamp.Deserialize(reader);
            
            //Read the function indices
            for (int i = 0; i < _stateIndices.Length; ++i)
                _stateIndices[i] = 0;
            // The entries are cleared just above because only functions with a nonzero state are
            // sent. numFunctions gives how many one-byte entries follow.
            byte numFunctions = reader.ReadByte();
            for (int i = 0; i < numFunctions; ++i)
            {
                ReadFunctionIndex(reader, out int functionIndex, out byte stateIndex);
                // An out-of-range function index still consumes its byte but is dropped, which
                // keeps the reader in step with the rest of the message.
                if (functionIndex >= 0 && functionIndex < _stateIndices.Length)
                    _stateIndices[functionIndex] = stateIndex;
            }

            // The signature is rebuilt by OR-ing MotorAgent's per-function signature part for
            // every entry, zeros included. This lets ToMotorAgent compare it directly with the
            // agent's MotorFunctionStatesSignature.
            _motorFunctionStatesSignature = 0;
            for (int i = 0; i < _stateIndices.Length; ++i)
            {
                ulong signaturePart = MotorAgent.PackMotorFunctionStateIndexForSignature(i, _stateIndices[i]);
                _motorFunctionStatesSignature |= signaturePart;
            }
            
            //Read the flags
            ushort rawFlags = reader.ReadUInt16();
            MotorAgentStateFlags flags = (MotorAgentStateFlags) rawFlags;
            _isEmoting = (flags & MotorAgentStateFlags.IsEmoting) != 0;
            _isIdleAnimating = (flags & MotorAgentStateFlags.IsIdleAnimating) != 0;
            _isGettingUp = (flags & MotorAgentStateFlags.IsGettingUp) != 0;
            _isTouchingGround = (flags & MotorAgentStateFlags.IsTouchingGround) != 0;
            _transformFlags = (TransformFlags) reader.ReadByte();
            TransformData.Deserialize(reader, _transformFlags);
            // Each velocity byte is decoded back to the -1 to 1 range used when writing.
            _animationVelocityForward = reader.ReadByte().ByteToFloat(-1f, 1f);
            _animationVelocitySideways = reader.ReadByte().ByteToFloat(-1f, 1f);
            _isTouchingGround = (flags & MotorAgentStateFlags.IsTouchingGround) != 0;
            
            // Optional sub-data is cleared first, so a block missing from this message leaves
            // defaults rather than values from this instance's previous use.
            ClearGrabAndCarryTargetData();
            ClearPortalData();
            PowerupData.Reset();

            // These four blocks are read in the order Serialize writes them: grab, carry, portal,
            // then powerup.
            if ((flags & MotorAgentStateFlags.HasGrabTarget) != 0)
                GrabTarget.Deserialize(reader);
            if ((flags & MotorAgentStateFlags.IsCarrying) != 0)
                CarryTarget.Deserialize(reader);
            if ((flags & MotorAgentStateFlags.IsInPortal) != 0)
                PortalData.Deserialize(reader);
            if ((flags & MotorAgentStateFlags.IsPowerupEquipped) != 0)
                PowerupData.Deserialize(reader);
            
            // When the matching flag is absent, the defaults are restored: no emote or idle
            // variation (byte.MaxValue), a zero get-up direction and a pin strength of 1.
            _emoteVariation = _isEmoting ? reader.ReadByte() : byte.MaxValue;
            _idleAnimation = _isIdleAnimating ? reader.ReadByte() : byte.MaxValue;
            
            _getUpFacingDirection = _isGettingUp ? reader.ReadVector3Compact() : Vector3.zero;

            _overallPinStrength = (flags & MotorAgentStateFlags.OverallPinStrength) != 0 ? reader.ReadByte().ByteToFloat(0f, 1f) : 1f;
            
            // When a flag is absent, the snapshot's copy of that state is reset through Refurbish
            // instead of keeping old contents.
            if ((flags & MotorAgentStateFlags.HasModifierState) != 0)
                _activeModifiers.Deserialize(reader);
            else
                _activeModifiers.Refurbish();

            if ((flags & MotorAgentStateFlags.HasSpeedBoost) != 0)
                _activeSpeedBoost.Deserialize(reader);
            else
                _activeSpeedBoost.Refurbish();
        } //~Deserialize

        /// <inheritdoc cref="NetMotorAgentSnapshot.Serialize"/>
        public override void Serialize(NetworkWriter writer)
        {
            // The frame and tick numbers are written packed, so small values take fewer bytes.
            writer.WritePackedUInt32(_clientFrameNumber);
            writer.WritePackedUInt32(_serverTickCount);

            _timestamp.Serialize(writer);
            
            //Write the function indices
            int numFunctions = 0;
            // Nonzero entries are counted first because the reader needs the count before the
            // entries. With 21 functions the count always fits in one byte.
            for (int i = 0; i < _stateIndices.Length; ++i)
                if (_stateIndices[i] != 0)
                    ++numFunctions;
            writer.Write((byte)numFunctions);
            for (int i = 0; i < _stateIndices.Length; ++i)
                if (_stateIndices[i] != 0)
                    WriteFunctionIndex(writer, i, _stateIndices[i]);
            
            //Write the bit flags
            MotorAgentStateFlags flags = PackMotorAgentStateFlags();
            // The flag word is built from the same conditions that guard the optional writes
            // below, which is how Deserialize knows which blocks follow.
            writer.Write((ushort)flags);
            
            writer.Write((byte)_transformFlags);
            TransformData.Serialize(writer, _transformFlags);
            
            // animation velocity... use range of -1 to 1
            writer.Write(_animationVelocityForward.FloatToByte(-1f, 1f));
            writer.Write(_animationVelocitySideways.FloatToByte(-1f, 1f));
            
            // The optional blocks are written in the order Deserialize reads them. Each one is
            // guarded by a check that pairs with a bit set in PackMotorAgentStateFlags.
            if (GrabTarget.IsValid)
                GrabTarget.Serialize(writer);
            if (CarryTarget.IsValid())
                CarryTarget.Serialize(writer);
            if (PortalData.IsValid())
                PortalData.Serialize(writer);
            if (PowerupData.IsValid())
                PowerupData.Serialize(writer);

            if (_isEmoting)
                writer.Write(_emoteVariation);

            if (_isIdleAnimating)
                writer.Write(_idleAnimation);
            
            if (_isGettingUp)
                writer.WriteCompact(_getUpFacingDirection);
            
            // This reuses the computed flag, so pin strength is sent only when below 1, as one
            // byte over the range 0 to 1.
            if ((flags & MotorAgentStateFlags.OverallPinStrength) != 0)
                writer.Write(_overallPinStrength.FloatToByte(0f, 1f));

            if (_activeModifiers.IsValid)
                _activeModifiers.Serialize(writer);

            if (_activeSpeedBoost.IsValid)
                _activeSpeedBoost.Serialize(writer);
            
            // Adds the writer's Position after this write, which also counts anything already in
            // the writer before this snapshot. numSent counts Serialize calls.
            totalBytes += writer.Position;
            ++numSent;
        }

        /// <summary>
        /// Builds the 16-bit flag word from the current fields. Each bit here must line up with a
        /// conditional write in Serialize and a conditional read in Deserialize, or the reader
        /// falls out of step.
        /// </summary>
        private MotorAgentStateFlags PackMotorAgentStateFlags()
        {
            MotorAgentStateFlags flags = MotorAgentStateFlags.None;
            if (_isEmoting)
                flags |= MotorAgentStateFlags.IsEmoting;
            if (_isIdleAnimating)
                flags |= MotorAgentStateFlags.IsIdleAnimating;
            if (GrabTarget.TargetType != Character.GrabTarget.Type.None)
                flags |= MotorAgentStateFlags.HasGrabTarget;
            if (_isGettingUp)
                flags |= MotorAgentStateFlags.IsGettingUp;
            if (CarryTarget.IsValid())
                flags |= MotorAgentStateFlags.IsCarrying;
            // Full strength 1 is what the receiver assumes when the value is absent, so only
            // weaker pins set the flag.
            if (_overallPinStrength < 1f)
                flags |= MotorAgentStateFlags.OverallPinStrength;
            if (_isTouchingGround)
                flags |= MotorAgentStateFlags.IsTouchingGround;
            if (_activeModifiers.IsValid)
                flags |= MotorAgentStateFlags.HasModifierState;
            if (_activeSpeedBoost.IsValid)
                flags |= MotorAgentStateFlags.HasSpeedBoost;
            if (PortalData.IsValid())
                flags |= MotorAgentStateFlags.IsInPortal;
            if (PowerupData.IsValid())
                flags |= MotorAgentStateFlags.IsPowerupEquipped;
            return flags;
        }

        /// <summary>
        /// 1 &lt;&lt; 5 gives 32 function slots and 1 &lt;&lt; 3 gives 8 states, which together
        /// fill one byte.
        /// </summary>
        private const int NumFunctionsIn5Bits = 1 << 5;
        private const int MaxFunctionStatesIn3Bits = 1 << 3;
        private const int FunctionIndexBitShift = 3; //The functionIndex is compacted into the 5 MSbits of the byte
        private const int StateIndexBitMask = 0b111; //And the 3 LSbits of the byte are used for the stateIndex
        
        /// <summary>
        /// Compacts a function and state index into a single byte
        /// </summary>
        /// <param name="functionIndex">Should be 31 or less</param>
        /// <param name="stateIndex">Should be 8 or less</param>
        public static byte FunctionAndStateToByte(int functionIndex, byte stateIndex)
        {
            GDbg.assert(functionIndex < NumFunctionsIn5Bits, "Too many functions to fit in 5 bits");
            GDbg.assert(stateIndex <= MaxFunctionStatesIn3Bits, "Too many function states to fit in 3 bits");
            // State indices 1 to 8 are stored as 0 to 7 in the low three bits, with the function
            // index above them. For example, function 5 with state 3 gives (5 << 3) | 2 = 42.
            return (byte)((functionIndex << FunctionIndexBitShift) | (stateIndex - 1));
        }
        
        public static void ByteToFunctionAndState(byte b, out int functionIndex, out byte stateIndex)
        {
            // Reverses FunctionAndStateToByte: 42 >> 3 gives function 5, 42 & 0b111 gives 2, and
            // adding 1 restores state 3. Decoded states therefore always fall in 1 to 8.
            functionIndex = b >> FunctionIndexBitShift;
            stateIndex = (byte)((b & StateIndexBitMask)); //Note: No need to mask functionIndex since we shifted out the entire byte for these bits already :)
            ++stateIndex;
            GDbg.assert(functionIndex < NumFunctionsIn5Bits, "Function index was too large");
            GDbg.assert(stateIndex <= MaxFunctionStatesIn3Bits, "State index was too large");
        }

        //Helper methods
        private void WriteFunctionIndex(NetworkWriter writer, int functionIndex, byte stateIndex)
        {
            // Serialize calls this only for nonzero indices, so the stateIndex - 1 step in
            // FunctionAndStateToByte starts from at least 1.
            GDbg.assert(functionIndex < NumFunctionsIn5Bits, "Too many functions to fit in 5 bits");
            GDbg.assert(stateIndex <= MaxFunctionStatesIn3Bits, "Too many function states to fit in 3 bits");
            byte b = FunctionAndStateToByte(functionIndex, stateIndex);
            writer.Write(b);
        }

        private void ReadFunctionIndex(NetworkReader reader, out int functionIndex, out byte stateIndex)
        {
            byte b = reader.ReadByte();
            ByteToFunctionAndState(b, out functionIndex, out stateIndex);
            GDbg.assert(functionIndex < NumFunctionsIn5Bits, "Function index was too large");
            GDbg.assert(stateIndex <= MaxFunctionStatesIn3Bits, "Function state index was too large");
        }
        #endregion

        //Copies full comprehensive motor agent to snapshot format
        private SnapshotChange FromMotorAgent(MotorAgent motorAgent)
        {
            // Walks every motor function, copying its state index and any extra data into the
            // snapshot. It returns the highest SnapshotChange seen, which Update passes back to
            // its caller.
            MotorFunction[] motorFunctions = motorAgent.MotorFunctions;
            GDbg.assert(_stateIndices.Length == motorFunctions.Length);
            
            //Check for any changes in our state information
            SnapshotChange highestStateChangeImportance = SnapshotChange.None;
            for (int i = 0; i < _stateIndices.Length; ++i)
            {
                MotorFunction motorFunction = motorFunctions[i];
                // Records whether any extra-data copy for this function returned true. If so, the
                // function's importance counts even when its state index did not change.
                bool hasSubState = false;

                //Scrape all extra data before updating the state
                if (motorFunction is MotorFunctionWithGrabTarget motorFunctionWithGrabTarget)
                {
                    // Grab data is copied while the function is active with its default grab type.
                    // It is also copied when the snapshot still holds that type but the function's
                    // target has become None, which carries the clear into the snapshot.
                    if (motorFunctionWithGrabTarget.IsActive && motorFunctionWithGrabTarget.grabTarget.TargetType == motorFunctionWithGrabTarget.DefaultGrabType)
                        hasSubState |= motorFunctionWithGrabTarget.grabTarget.CopyChangesTo(GrabTarget);
                    else if (GrabTarget.TargetType == motorFunctionWithGrabTarget.DefaultGrabType && motorFunctionWithGrabTarget.grabTarget.TargetType == Character.GrabTarget.Type.None)
                        hasSubState |= motorFunctionWithGrabTarget.grabTarget.CopyChangesTo(GrabTarget);
                }

                if (motorFunction is MotorFunctionEmote motorFunctionEmote)
                {
                    _isEmoting = motorFunctionEmote.IsActive;
                    // Negative variations are stored as byte.MaxValue, which EmoteVariation
                    // reports as -1.
                    _emoteVariation = (byte)(motorFunctionEmote.emoteVariation < 0 ? byte.MaxValue : motorFunctionEmote.emoteVariation);
                }

                if(motorFunction is MotorFunctionIdle motorFunctionIdle)
                {
                    // The agent counts as idle animating only while the idle function is in its
                    // extended-idle state.
                    _isIdleAnimating = motorFunctionIdle.IsCurrentState(_extendedIdleStateID);
                    _idleAnimation = (byte)(motorFunctionIdle.idleAnimationValue < 0 ? byte.MaxValue : motorFunctionIdle.idleAnimationValue);
                }
                
                if (motorFunction is MotorFunctionCarry motorFunctionCarry)
                    hasSubState |= motorFunctionCarry.carryTarget.CopyChangesTo(CarryTarget);

                if (motorFunction is MotorFunctionPortal motorFunctionPortal)
                    hasSubState |= motorFunctionPortal.PortalData.CopyChangesTo(PortalData);
                
                if (motorFunction is MotorFunctionPowerup motorFunctionPowerup)
                    hasSubState |= motorFunctionPowerup.EquippedPowerupData.CopyToPowerupData(PowerupData);

                if (motorFunction is MotorFunctionRagdoll motorFunctionRagdoll)
                {
                    // The get-up direction is kept only while the ragdoll function is in its
                    // get-up state; otherwise it is reset to zero.
                    _isGettingUp = motorFunction.IsCurrentState(_ragdollGetUpActiveStateId); 
                    _getUpFacingDirection = _isGettingUp ? motorFunctionRagdoll.GetUpFacingDirection : Vector3.zero;
                }
                
                //set this early... if there is a change during this scrape.
                SnapshotChange highestMotorFunctionChangeImportance = hasSubState ? motorFunction.StateChangeImportance : SnapshotChange.None;
                
                // A function with no current state keeps its previous index in the array.
                MotorFunctionState motorFunctionState = motorFunction.CurrentState();
                if (motorFunctionState != null)
                {
                    byte nextStateIndex = (byte)motorFunctionState.OrderedIndex;
                    // Either a sub-data change or a new state index rates this function at its
                    // StateChangeImportance; without either, it contributes None.
                    if (nextStateIndex != _stateIndices[i])
                    {
                        _stateIndices[i] = nextStateIndex;
                        
                        if (!hasSubState)
                            highestMotorFunctionChangeImportance = motorFunction.StateChangeImportance;
                    }
                }

                // Keeps the highest rating across all functions, relying on SnapshotChange values
                // being ordered by importance.
                if (highestStateChangeImportance < highestMotorFunctionChangeImportance)
                    highestStateChangeImportance = highestMotorFunctionChangeImportance;
            } //~for all function state indices

            //Check for changes in the transform and scrape that data if there are some changes from last time
            MIVAREXNetObject networkObject = motorAgent.Character.NetObject;
            TransformData nextTransformData = networkObject.GetNetTransform().CurrentTransformData;
            // Transform thresholds are checked only when no function changed, and a transform-only
            // move rates Unimportant. Once anything has changed, the transform is copied however
            // little it moved.
            if (highestStateChangeImportance == SnapshotChange.None && HasTransformChangedSufficiently(ref nextTransformData))
                highestStateChangeImportance = SnapshotChange.Unimportant;
            
            if (highestStateChangeImportance != SnapshotChange.None)
                UpdateFromTransform(ref nextTransformData);

            //less important data... a motorFunction doesn't really need to know about these items
            _animationVelocityForward = motorAgent.Character.AnimationVelocityForward;
            _animationVelocitySideways = motorAgent.Character.AnimationVelocitySideways;
            _isTouchingGround = motorAgent.Character.IsTouchingGround;
            
            // ReSharper disable once InvertIf
            RagdollController ragdollController = motorAgent.RagdollController;
            // With no ragdoll controller, the pin strength keeps its last value.
            if (ragdollController != null)
            {
                _overallPinStrength = ragdollController.OverallPinStrength;
            }
            
            //Read modifiers and speedboosts from modifier manager manually
            motorAgent.ModifierManager.CopyChangesToModifiersSnapshot(_activeModifiers, false);
            motorAgent.SpeedBoostManager.CopyChangesToSpeedBoostSnapshot(_activeSpeedBoost, false);

            //Check for any changes in these
            if (_activeModifiers.IsValid)
                highestStateChangeImportance = SnapshotChange.Important;
            // An active modifier, powerup or speed boost raises the rating to Important on every
            // scrape while it stays valid, not only on the tick it changes.
            if (PowerupData.IsValid())
                highestStateChangeImportance = SnapshotChange.Important;
            if (_activeSpeedBoost.IsValid)
                highestStateChangeImportance = SnapshotChange.Important;

            return highestStateChangeImportance;
        } //~FromMotorAgent

        //Copies snapshot to the motor agent... applies the snapshot changes to the existing motor agent
        public void ToMotorAgent(MotorAgent motorAgent)
        {
            MotorFunction[] motorFunctions = motorAgent.MotorFunctions;
            GDbg.assert(_stateIndices.Length == motorFunctions.Length);
            FallGuysCharacterController motorAgentCharacter = motorAgent.Character;
            
            //Iterate over snapshot's function states and attempt to apply them all
            if (motorAgent.IsControlledLocally)
            {
                // For a locally controlled agent, each function decides through
                // ShouldApplyStateSnapshot whether to take the snapshot's state, and no change is
                // forced.
                for (int i = 0; i < _stateIndices.Length; ++i)
                {
                    MotorFunction motorFunction = motorFunctions[i];
                    int stateIndex = _stateIndices[i];
                    if (motorFunction.ShouldApplyStateSnapshot(this, stateIndex))
                        motorFunction.ApplyStateSnapshot(this, stateIndex, false);
                }
            }
            else
            {
                // For remote agents, matching signatures mean every function already sits in the
                // snapshot's state, so the loop is skipped. Otherwise only functions whose index
                // differs are forced into the new state.
                bool allMotorFunctionStateIndicesAlreadyMatch = _motorFunctionStatesSignature == motorAgent.MotorFunctionStatesSignature;
                
                if (!allMotorFunctionStateIndicesAlreadyMatch)
                {
                    for (int i = 0; i < _stateIndices.Length; ++i)
                    {
                        MotorFunction motorFunction = motorFunctions[i];
                        int stateIndex = _stateIndices[i];
                        if (stateIndex != motorFunction.CurrentStateIndex)
                            motorFunction.ApplyStateSnapshot(this, stateIndex, shouldForceStateChange: true);
                    }
                }
                
                //OverallPinStrength
                RagdollController ragdollController = motorAgent.RagdollController;
                GDbg.assert(ragdollController != null);
                // The remote agent's ragdoll controller is asserted to exist, and the snapshot's
                // value is set as ServerOverallPinStrength.
                ragdollController.ServerOverallPinStrength = _overallPinStrength;
                
                //PlayerGrab
                var playerGrabFunction = motorAgentCharacter.PlayerGrabMotorFunction;
                // The grab drag direction and get-up direction are pushed only while those
                // functions are active.
                if (playerGrabFunction.IsActive)
                    playerGrabFunction.PlayerGrabDragDirection = GrabTarget.CachedLocalDirection;
                
                //Ragdoll
                var ragdollFunction = motorAgentCharacter.RagdollMotorFunction;
                if (ragdollFunction.IsActive)
                    ragdollFunction.GetUpFacingDirection = _getUpFacingDirection;
            }
            
            //Apply active speedboosts and modifier sets to the motor agent
            motorAgent.ModifierManager.ApplyModifiersSnapshot(_activeModifiers);
            // Modifiers, speed boosts, animation velocities and the grounded state are applied on
            // both the local and the remote path.
            motorAgent.SpeedBoostManager.CopyChangesFromSpeedBoostSnapshot(_activeSpeedBoost);

            //Apply additional data to motor agent outside of its motor function system
            motorAgentCharacter.AnimationVelocityForward = _animationVelocityForward;
            motorAgentCharacter.AnimationVelocitySideways = _animationVelocitySideways;
            motorAgentCharacter.SetSyncedIsTouchingGround(_isTouchingGround);
        }

        //Copies snapshot to the motor agent, but just phase agnostic state (aka state indices and modifiers)
        public void ToMotorAgentLocal(MotorAgent motorAgent)
        {
            // A lighter path for the locally controlled agent, asserted above. It applies no
            // transform, pin strength, animation or grounded data.
            MotorFunction[] motorFunctions = motorAgent.MotorFunctions;
            GDbg.assert(_stateIndices.Length == motorFunctions.Length);
            GDbg.assert(motorAgent.IsControlledLocally);
            
            //Iterate over snapshot's function states and attempt to apply them all
            for (int i = 0; i < _stateIndices.Length; ++i)
            {
                MotorFunction motorFunction = motorFunctions[i];
                int stateIndex = _stateIndices[i];
                // Each function first gets a chance to take the state at once through
                // ApplyUrgentUnbufferedStateSnapshot. Only when that returns false does the usual
                // ShouldApply and Apply pair run.
                bool applied = motorFunction.ApplyUrgentUnbufferedStateSnapshot(this, stateIndex);
                if (!applied && motorFunction.ShouldApplyStateSnapshot(this, stateIndex))
                    motorFunction.ApplyStateSnapshot(this, stateIndex, false);
            }
            
            //Apply active speedboosts and modifier sets to the motor agent
            motorAgent.ModifierManager.ApplyModifiersSnapshot(_activeModifiers);
            motorAgent.SpeedBoostManager.CopyChangesFromSpeedBoostSnapshot(_activeSpeedBoost);
        }

        public void ToTransform(MIVAREXNetObject networkObject, float blendDuration = -1f, float blendDeltaTime = -1f)
        { 
            // The -1 blend defaults are forwarded unchanged, so ReceiveTransformData decides how
            // to treat an unspecified blend.
            networkObject.ReceiveTransformData(TransformData, TransformFlags, blendDuration, blendDeltaTime, true);
        }
        
        //Helpers
        private bool HasTransformChangedSufficiently(ref TransformData currentTransform)
        {
            //position
            // ReSharper disable CompareOfFloatsByEqualityOperator
            if ((TransformData.position - currentTransform.position).sqrMagnitude > (0.025f * 0.025f))
                return true;
            //rotation
            if (Quaternion.Angle(TransformData.rotation, currentTransform.rotation) > 0.089f)
                return true;
            //velocity
            if ((TransformData.velocity - currentTransform.velocity).sqrMagnitude > (0.04f * 0.04f))
                return true;
            //angularVelocity
            if ((TransformData.angularVelocity - currentTransform.angularVelocity).sqrMagnitude > (0.0075f * 0.0075f))
                return true;
            
            // This line is reached only when position moved at most 0.025 units, rotation at most
            // 0.089 degrees, velocity at most 0.04 and angular velocity at most 0.0075. Squared
            // lengths avoid square roots: a 0.03 position shift gives 0.0009, which exceeds
            // 0.000625 and returns true earlier.
            return false;
        }

        /// <summary>
        /// Replaces the transform and clears every transform flag, Fake included, so IsFake becomes
        /// false. The new rotation is then passed to GDbg.CheckIntegrity.
        /// </summary>
        public void UpdateFromTransform(ref TransformData currentTransform)
        {
            TransformData = currentTransform;
            _transformFlags = TransformFlags.None;
            GDbg.CheckIntegrity(TransformData.rotation, "_transformData.rotation");
        }
    } //~NetMotorAgentStateSnapshot
} //~namespace FG.Common
