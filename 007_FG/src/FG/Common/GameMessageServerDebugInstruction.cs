/*
 * Packs one debug command and its generic parameters into a fixed-size payload: a byte for the
 * instruction, then an int, two floats and a bool, read back in the same order. Which parameters a
 * given instruction uses is not decided here.
 */
using System;
using UnityEngine.Networking;

namespace FG.Common
{
    /// <summary> Used for sending debug level instructions from a client to the server. </summary>
    public class GameMessageServerDebugInstruction : GameMessageBase, ICopyable<GameMessageServerDebugInstruction>
    {
        /// <summary>
        /// Byte-backed and sent as one byte, so new members must be appended to keep the existing
        /// values stable.
        /// </summary>
        public enum Instruction : byte
        {
            SET_TIMESCALE,
			PAUSE_PHYSICS,
			STEP_PHYSICS,
			PAUSE_GAME_TIMER,
		};

        public Instruction _instruction;
        public Int32 _iParam1 = 0;
        public float _fParam1 = 0.0f;
        public float _fParam2 = 0.0f;
        public bool _bParam1 = false;

        public GameMessageServerDebugInstruction() : base(EnumGameMessageType.GMT_SERVER_DEBUG_INSTRUCTION) { }

        public void CopyFrom(GameMessageServerDebugInstruction original)
        {
            _instruction = original._instruction;
            _iParam1 = original._iParam1;
            _fParam1 = original._fParam1;
            _fParam2 = original._fParam2;
            _bParam1 = original._bParam1;
        }
        // Only used for debugging 
        public override void Refurbish()
        {
            // Resets to the first member, value 0, and zeroes every parameter.
            _instruction = Instruction.SET_TIMESCALE;
            _iParam1 = 0;
            _fParam1 = 0.0f;
            _fParam2 = 0.0f;
            _bParam1 = false;
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);

            _instruction = (Instruction)reader.ReadByte();
            _iParam1 = reader.ReadInt32();
            _fParam1 = reader.ReadSingle();
            _fParam2 = reader.ReadSingle();
            _bParam1 = reader.ReadBoolean();

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);

            writer.Write((byte)_instruction);
            writer.Write(_iParam1);
            writer.Write(_fParam1);
            writer.Write(_fParam2);
            writer.Write(_bParam1);

            SanityCheckWriter(writer);
        }

        public override string ToString()
        {
            // A slash-separated dump of every field: SET_TIMESCALE with _fParam1 of 1.5 and the
            // rest at defaults prints SET_TIMESCALE/0/1.5/0/False.
            return string.Format("{0}/{1}/{2}/{3}/{4}", _instruction, _iParam1, _fParam1, _fParam2, _bParam1);
        }
    }
}
