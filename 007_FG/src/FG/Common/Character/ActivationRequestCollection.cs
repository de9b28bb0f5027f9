/*
 * Holds up to five activation requests in a preallocated array for a character snapshot, with
 * currentActiveRequests counting the valid leading entries. Serialize writes the count byte and
 * then each valid request. Deserialize reads the same layout, caps the count at the maximum and
 * reads past any extra requests, so the snapshot fields that follow stay aligned.
 * AddDataToCollection appends to or replaces entries from a list, and refuses the whole list when
 * it would overflow.
 */
using UnityEngine.Networking;

namespace FG.Common.Character
{
    /// <summary>
    /// This class is used to hold a collection of ActivationRequests which can then is serialized and included in a Character Snapshot so the server can receive activation requests.
    /// </summary>
    public sealed class ActivationRequestCollection
    {
        /// <summary>
        /// This constant also sizes the applier's pool and its pending list.
        /// </summary>
        public const int MaxActivationRequestPerSnapshot = 5;
        
        public readonly ActivationRequest[] activationRequests;
        public byte currentActiveRequests = 0;

        public ActivationRequestCollection()
        {
            activationRequests = new ActivationRequest[MaxActivationRequestPerSnapshot];
            for (int i = 0; i < MaxActivationRequestPerSnapshot; i++)
            {
                activationRequests[i] = new ActivationRequest();
            }
        }

        /// <summary>
        /// Resets the contents of every slot but leaves currentActiveRequests as it was.
        /// </summary>
        public void Clear()
        {
            for (int j = 0; j < MaxActivationRequestPerSnapshot; j++)
            {
                activationRequests[j].Clear();
            }
        }

        /// <summary>
        /// Copies only the valid prefix; slots in copyTo at or past the count keep whatever they
        /// held before.
        /// </summary>
        public void NetworkSnapshotCopyTo(ActivationRequestCollection copyTo)
        {
            copyTo.currentActiveRequests = currentActiveRequests;
            for (int i = 0; i < this.currentActiveRequests; i++)
            {
                this.activationRequests[i].NetworkSnapshotCopyTo(copyTo.activationRequests[i]);

            }
        }

        public void Deserialize(NetworkReader reader)
        {
            byte previouseCurrentActiveRequests = currentActiveRequests;
            byte receivedRequests = reader.ReadByte();
            // Example: a count byte of 8 sets currentActiveRequests to 5, and the other 3 requests
            // are read into a throwaway instance.
            currentActiveRequests = receivedRequests > MaxActivationRequestPerSnapshot ? (byte)MaxActivationRequestPerSnapshot : receivedRequests;

            for (int i = 0; i < currentActiveRequests; i++)
            {
                activationRequests[i].Deserialize(reader);
            }

            if (receivedRequests > currentActiveRequests)
            {
                // Read past requests that do not fit so the rest of the stream stays aligned
                ActivationRequest discarded = new ActivationRequest();
                for (int i = currentActiveRequests; i < receivedRequests; i++)
                {
                    discarded.Deserialize(reader);
                }
            }

            // When the new count is smaller than the old one, the unused tail slots are cleared.
            // Example: an old count of 4 and a new count of 2 clears slots 2 and 3.
            if (previouseCurrentActiveRequests > currentActiveRequests)
            {
                for (int i = currentActiveRequests; i < previouseCurrentActiveRequests; i++)
                {
                    activationRequests[i].Clear();
                }
            }
        }

        public void Serialize(NetworkWriter writer)
        {
            writer.Write(currentActiveRequests);
            for (int i = 0; i < currentActiveRequests; i++)
            {
                activationRequests[i].Serialize(writer);
            }
        }

        public void AddDataToCollection(System.Collections.Generic.List<ActivationRequest> requests, bool overrideExistingData)
        {
            // Appending starts after the valid entries, and overriding starts at slot 0. Example:
            // with 3 valid entries, appending 3 reaches 6, which is over 5, so an error is logged
            // and nothing is added. Overriding with 3 fills slots 0 to 2.
            int start = overrideExistingData ? 0 : currentActiveRequests;
            if (start + requests.Count > MaxActivationRequestPerSnapshot)
            {
                MIVAREX.Utility.GDbg.DebugLogError("[ActivationRequestCollection] Trying to add data out of bounds!");
                return;
            }

            // When overriding, the count is reset before copying and then incremented once per
            // copied request, so it ends at start plus requests.Count.
            currentActiveRequests = overrideExistingData ? (byte)0 : currentActiveRequests; 
            for (int i = 0; i < requests.Count; i++)
            {
                requests[i].CopyChangesTo(activationRequests[start + i]);
                currentActiveRequests++;
            }
        }
    }
}
