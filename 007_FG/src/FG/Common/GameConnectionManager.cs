/*
 * Keeps the live set of game connections keyed by integer connection ID and applies bulk
 * operations to every stored entry. Lookup by ID goes straight through the dictionary, while
 * lookup or removal by connection object or by remote network ID scans the values one by one.
 * Broadcasts first filter each connection with IsConnectionOnRecipientList and then skip one
 * optional excluded connection. Unreliable sends also skip any remote network ID found by binary
 * search in a caller-sorted exclusion array.
 */
using System.Collections.Generic;
using System;
using MIVAREX.Utility;
using UnityEngine;

namespace FG.Common
{
    public class GameConnectionManager
    {
        public int ConnectionsCount { get { return m_IDConnectionMap.Count; } }
        /// <summary>
        /// This is a live view over the map's values, not a snapshot: adding or removing a
        /// connection while a caller enumerates it makes the enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public Dictionary<int, GameConnection>.ValueCollection AllGameConnections => m_IDConnectionMap.Values;

        public void Add(int connectionID, GameConnection newConnection)
        {
            // IDs must be non-negative because Remove uses -1 as its not-found marker, so a key of
            // -1 would read as a miss.
            GDbg.assert(connectionID >= 0, "invalid connectionID");
            // The assert checks that the same connection object is not already stored under
            // another ID; a repeated ID instead makes Dictionary.Add on the next line throw
            // ArgumentException.
            GDbg.assert(m_IDConnectionMap.ContainsValue(newConnection) == false, "connection ID already in connection manager");

            m_IDConnectionMap.Add(connectionID, newConnection);
        }

        public void Remove(GameConnection newConnection)
        {
            // find the associated network connection id with this connection
            int connectionIndex = -1;
            // The reverse lookup is a linear scan comparing with ==, stopping at the first match,
            // so its cost grows with the connection count.
            foreach (var item in m_IDConnectionMap)
            {
                if (item.Value == newConnection)
                {
                    connectionIndex = item.Key;
                    break;
                }
            }

            if (connectionIndex != -1)
            {
                RemoveById(connectionIndex);
            }
            else
            {
                // Removing an unknown connection leaves the map unchanged; only this assert
                // reports it.
                GDbg.assert(false, "connection was not in the connection manager");
            }

            // This holds after removal only if the object was stored under a single ID, which the
            // duplicate-value assert in Add is there to ensure.
            GDbg.assert(m_IDConnectionMap.ContainsValue(newConnection) == false, "connection is still in connection manager");
        }

        public void RemoveById(int connectionId)
        {
            // Unlike Remove, an unknown ID is ignored with no assert, since Dictionary.Remove just
            // returns false.
            m_IDConnectionMap.Remove(connectionId);
        }

        public GameConnection GetConnectionForID(int connectionID)
        {
            GameConnection connection;
            // On a miss TryGetValue leaves the out value at its default, so callers get null for
            // an unknown ID.
            m_IDConnectionMap.TryGetValue(connectionID, out connection);
            return connection;
        }

        public GameConnection GetConnectionForNetworkID(FG_NetworkID networkID)
        {
            // Values are scanned in dictionary order and the first connection whose
            // RemoteNetworkID equals the argument is returned.
            foreach (var item in m_IDConnectionMap.Values)
            {
                if (item.RemoteNetworkID == networkID)
                {
                    return item;
                }
            }

            return null; // Connection ID not found
        }

        public void MarkAllConnectionsAsUnready()
        {
            foreach (var item in m_IDConnectionMap.Values)
            {
                item.ReadyForGameplay = false;
            }
        }

        public void UpdateConnectionQualityMetrics()
        {
            foreach (var item in m_IDConnectionMap.Values)
            {
                item.UpdateConnectionQualityMetrics();
            }
        }

        public void CheckForPendingDisconnections()
        {
            foreach (var item in m_IDConnectionMap.Values)
            {
                item.CheckPendingDisconnection();
            }
        }

        /// <summary>
        /// Every stored connection is disconnected with the same reason, whether it is logged in or
        /// not.
        /// </summary>
        public void KickAllConnections(EnumDisconnectReasonForced reason)
        {
            foreach (var item in m_IDConnectionMap.Values)
            {
                item.Disconnect(reason);
            }
        }

        public void KickConnectionsNotLoggedIn()
        {
            foreach (var item in m_IDConnectionMap.Values)
            {
                // Only connections whose IsLoggedIn is false are disconnected, each with
                // NotReadyToPlay and a warning naming the connection.
                if (item.IsLoggedIn == false)
                {
                    Debug.LogWarningFormat("[GameConnectionManager].KickConnectionsNotLoggedIn, kicking connection {0} due to not being logged in yet.", item);
                    item.Disconnect(EnumDisconnectReasonForced.NotReadyToPlay);
                }
            }
        }

        public void ResetSerializationErrors()
        {
            foreach (var item in m_IDConnectionMap.Values)
            {
                item.ResetSerialisationErrors();
            }
        }

        internal void BroadcastMessageReliable(ArraySegment<byte> msg, GameConnection.RecipientList recipientList, GameConnection excludeThisClient = null)
        {
            foreach (var item in m_IDConnectionMap.Values)
            {
                // Reliable broadcasts have no ID exclusion list; a connection is skipped only when
                // it fails the recipient filter or is the single excludeThisClient.
                if (!IsConnectionOnRecipientList(item, recipientList) || item == excludeThisClient)
                {
                    continue;
                }

                item.SendReliable(msg);
            }
        }

        internal void BroadcastMessageUnreliable(ArraySegment<byte> msg, GameConnection.RecipientList recipientList, GameConnection excludeThisClient = null, FG_NetworkID[] excludedRecipients = null, int amountExcluded = 0)
        {
            // The exclusion list is consulted only when amountExcluded is positive, so
            // excludedRecipients may be null when the count is 0, and only its first
            // amountExcluded entries are searched.
            bool hasExcludeList = amountExcluded > 0;
            foreach (var item in m_IDConnectionMap.Values)
            {
                if (!IsConnectionOnRecipientList(item, recipientList) || item == excludeThisClient)
                {
                    continue;
                }

                if (hasExcludeList && IsConnectionExcluded(item, excludedRecipients, amountExcluded))
                {
                    // Only skips caused by the exclusion list are counted on the connection; skips
                    // from the recipient filter or excludeThisClient are not.
                    item.IncrementMessageExcludedFromBroadcast();
                    continue;
                }

                item.SendUnreliable(msg);
            }
        }

        private static bool IsConnectionOnRecipientList(GameConnection gc, GameConnection.RecipientList recipientList)
        {
            switch (recipientList)
            {
                case GameConnection.RecipientList.Authenticated:
                    return gc.IsLoggedIn;

                case GameConnection.RecipientList.AuthenticatedAndReady:
                    // Both flags must hold, so a connection that is ready but not logged in does
                    // not qualify.
                    return gc.IsLoggedIn && gc.ReadyForGameplay;

                case GameConnection.RecipientList.Trusted:
                    return gc.IsTrusted;

                case GameConnection.RecipientList.AuthenticatedAndTrusted:
                    return gc.IsLoggedIn && gc.IsTrusted;

                case GameConnection.RecipientList.All:
                    return true;

                default:
                    // Any enum value not handled above throws here, which ends the calling
                    // broadcast loop partway through.
                    throw new ArgumentOutOfRangeException(nameof(recipientList), recipientList, "Invalid recipient list value provided to IsConnectionOnRecipientList");
            }
        }

        /// <summary>
        /// Binary search over the first length entries of excludedRecipients, which must be sorted
        /// ascending by FG_NetworkID's &gt; ordering; if the array is unsorted, IDs that are
        /// present can be missed.
        /// </summary>
        private static bool IsConnectionExcluded(GameConnection gc, FG_NetworkID[] excludedRecipients, int length)
        {
            // Simple binary search through the sorted list of IDs to exclude
            // Better to have this as a sorted list rather than a temp HashSet 
            int first = 0;
            int last = length - 1;
            while (first <= last)
            {
                // Floored midpoint of the current range. For example, with IDs [3, 7, 9], length 3
                // and target 9: first 0 and last 2 give index 1; 9 > 7 moves first to 2; then
                // index 2 matches and the method returns true.
                int index = (int)Mathf.Floor((last + first) * 0.5f);
                FG_NetworkID remoteId = excludedRecipients[index];
                // Equality is tested with Equals only after the > test, so any ID that is neither
                // greater nor equal narrows the range downward.
                if (gc.RemoteNetworkID > remoteId)
                {
                    first = index + 1;
                }
                else if (remoteId.Equals(gc.RemoteNetworkID))
                {
                    return true;
                }
                else
                {
                    last = index - 1;
                }
            }

            return false;
        }

        // actually a map from Connection ID's to GameConnection objects
        readonly Dictionary<int, GameConnection> m_IDConnectionMap = new Dictionary<int, GameConnection>();
    }
}
