/*
 * Gathers per-player RoundResult entries for one round, along with flags saying whether it was the
 * final round and whether more result messages follow this one. Senders fill it through AddResult,
 * SetWasFinalRound and SetMoreComing; Serialize then writes both flags, a 32-bit count and each
 * result in turn. Deserialize appends to the existing list, so the instance must be empty
 * beforehand, as Refurbish leaves it. The more-coming flag can only be set true here; Refurbish or
 * CopyFrom is what clears it.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine.Networking;

namespace FG.Common
{
    public class GameMessageServerRoundResults : GameMessageBase, ICopyable<GameMessageServerRoundResults>
    {
        /// <summary>
        /// Starts with room for 200 entries, so the list does not need to grow until it holds more
        /// than that.
        /// </summary>
        private List<RoundResult> roundResults = new List<RoundResult>(200);
        private bool _wasFinalRound = false;
        private bool _moreAreComing = false;

        public bool WasFinalRound => _wasFinalRound;

        /// <summary>
        /// Scans in order and stops at the first successful result; an empty list gives false.
        /// </summary>
        public bool HasAnyWinners
        {
            get
            {
                for (int i = 0; i < roundResults.Count; i++)
                {
                    if (roundResults[i].wasSuccessful)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// AsReadOnly returns a view over the live list, so results added later through AddResult
        /// also appear through it.
        /// </summary>
        public IReadOnlyList<RoundResult> PlayerRoundResults => roundResults.AsReadOnly();

        public GameMessageServerRoundResults() : base(EnumGameMessageType.GMT_SERVER_ROUND_RESULTS)
        {
        }

        public void SetWasFinalRound(bool wasFinalRound)
        {
            _wasFinalRound = wasFinalRound;
        }

        public void SetMoreComing()
        {
            _moreAreComing = true;
        }

        public bool HasMoreComing()
        {
            return _moreAreComing;
        }

        public void AddResult(RoundResult newResult)
        {
            roundResults.Add(newResult);
        }

        /// <summary>
        /// Copies the results along with the final-round and more-coming flags.
        /// </summary>
        public void CopyFrom(GameMessageServerRoundResults original)
        {
            // A new list is built so that later additions to either message do not show up in the
            // other.
            roundResults = new List<RoundResult>(original.roundResults);
            _wasFinalRound = original._wasFinalRound;
            _moreAreComing = original._moreAreComing;
            // Checks that the copy reports the same winner state as the source.
            GDbg.assert(HasAnyWinners == original.HasAnyWinners);
        }

        public override void Deserialize(NetworkReader reader)
        {
            base.Deserialize(reader);
            _wasFinalRound = reader.ReadBoolean();
            _moreAreComing = reader.ReadBoolean();
            int lengthResult = reader.ReadInt32();
            // Deserialize appends, so leftover entries from an earlier use would mix with the new
            // ones.
            GDbg.assert(roundResults.Count == 0);
            // Counts down from the length that was read; a count of zero or less reads no results.
            while (lengthResult > 0)
            {
                RoundResult result = new RoundResult();
                result.Deserialize(reader);
                roundResults.Add(result);
                lengthResult--;
            }

            SanityCheckReader(reader);
        }

        public override void Serialize(NetworkWriter writer)
        {
            base.Serialize(writer);
            writer.Write(_wasFinalRound);
            writer.Write(_moreAreComing);
            writer.Write(roundResults.Count);
            foreach (RoundResult result in roundResults)
            {
                result.Serialize(writer);
            }

            SanityCheckWriter(writer);
        }

        public override void Refurbish()
        {
            _wasFinalRound = false;
            _moreAreComing = false;
            roundResults.Clear();
        }
    }
}
