/*
 * Tallies game messages by type and direction: received, sent and dropped, plus an untyped
 * excluded count. Every event updates one overall MsgStats. In server mode, events also update a
 * per-connection MsgStats held in a dictionary, which is created lazily on first use of a
 * connection id. In client mode there is no dictionary, and the per-connection queries fall back
 * to the overall totals. Each Counter records a count plus the realtime of its first and latest
 * increments. GetStatsStringForConnection and MsgStats.ToString turn these counters into a text
 * report with per-type rates.
 */
namespace FG.Common
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Tracks statistics for network messages, tally of types and rates.
    /// Can track the averages per Tx/Rx direction in terms of time between first and last messages.
    /// </summary>
    public class NetworkMessageStats
    {
        #region Public Properties

        public uint TotalMessagesReceived
        {
            get
            {
                return _overallStats.TotalReceivedMessageCount;
            }
        }

        public uint TotalMessagesSent
        {
            get
            {
                return _overallStats.TotalSentMessageCount;
            }
        }

        public uint TotalMessagesDropped
        {
            get
            {
                return _overallStats.TotalDroppedMessageCount;
            }
        }

        /// <summary>
        /// Total of known excluded messages, did not include forwards to self or released to clients
        /// </summary>
        public uint TotalMessagesExcluded
        {
            get
            {
                return _overallStats.TotalExcludedMessageCount;
            }
        } 


        /// <summary>
        /// On a server this goes through GetMsgStatsForConnection, so querying an unseen id adds an
        /// empty entry and returns 0. On a client the id is ignored.
        /// </summary>
        public uint MessagesReceivedByConnection(int connectionId)
        {
            return _isServer ? GetMsgStatsForConnection(connectionId).TotalReceivedMessageCount : TotalMessagesReceived;
        }

        public uint MessagesSentByConnection(int connectionId)
        {
            return _isServer ? GetMsgStatsForConnection(connectionId).TotalSentMessageCount : TotalMessagesSent;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The dictionary exists only in server mode and stays null otherwise. That is why every
        /// path that touches it checks _isServer first.
        /// </summary>
        public NetworkMessageStats(bool isServer)
        {
            _isServer = isServer;
            // The creation time is kept so that the report can print the object's lifespan.
            _timeCreated = Time.realtimeSinceStartup;
            if (_isServer)
            {
                _perConnectionStats = new Dictionary<int, MsgStats>(60);
            }
        }
        #endregion

        #region Observer
        /// <summary>
        /// Each entry of the segment is one message's type byte, mapped to an enum value by
        /// FG_NetworkManager.GetMessageType. Clients count each message only in the overall stats.
        /// </summary>
        public void GameMessageReceived(ArraySegment<byte> msgTypeCollection, int connectionID)
        {
            if (_isServer)
            {
                GameMessageReceivedServer(msgTypeCollection, connectionID);
            }
            else
            {
                for (int i = 0; i < msgTypeCollection.Count; ++i)
                {
                    GameMessageReceivedOverall(FG_NetworkManager.GetMessageType(msgTypeCollection.Array[i]));
                }
            }
        }

        /// <summary>
        /// Notification upon receipt of a message.
        /// CALLED FROM MAIN THREAD
        /// </summary>
        /// <param name="msgTypeCollection">The types of the messages received</param>
        /// <param name="connectionID">The local connection that was received from</param>
        /// <remarks>This notification will be called for each message, even if a sender is batching the messages</remarks>
        public void GameMessageReceivedServer(ArraySegment<byte> msgTypeCollection, int connectionID)
        {
            // The entry is fetched once before the loop and created if it is absent, then reused
            // for every message in the batch.
            MsgStats forConnection = GetMsgStatsForConnection(connectionID);
            for (int i = 0; i < msgTypeCollection.Count; ++i)
            {
                EnumGameMessageType type = FG_NetworkManager.GetMessageType(msgTypeCollection.Array[i]);
                // Each message is counted twice on a server: once overall and once for its
                // connection.
                GameMessageReceivedOverall(type);
                forConnection.AddRx(type);
            }
        }

        /// <summary>
        /// Notification upon receipt of a message, independent of connection
        /// CALLED FROM MAIN THREAD
        /// </summary>
        /// <param name="type">The type of message received</param>
        public void GameMessageReceivedOverall(EnumGameMessageType type)
        {
            // The latest receive time moves on every message, while the first receive time is set
            // only while it still holds the -1 sentinel.
            _timeRxLast = Time.realtimeSinceStartup;
            if (_timeRx1st < 0)
            {
                _timeRx1st = _timeRxLast;
            }

            _overallStats.AddRx(type);
        }

        /// <summary>
        /// Notification for the count of sent update messages.
        /// CALLED FROM MAIN THREAD
        /// </summary>
        /// <param name="type">The type of message sent</param>
        public void GameMessageSent(EnumGameMessageType type, int connectionID)
        {
            // The first and latest send times use the same -1 sentinel scheme as the receive
            // times.
            _timeTxLast = Time.realtimeSinceStartup;
            if (_timeTx1st < 0)
            {
                _timeTx1st = _timeTxLast;
            }

            _overallStats.AddTx(type);

            // Per-connection send counts exist only on a server. Clients record the overall count
            // only.
            if(_isServer)
            {
                MsgStats forConnection = GetMsgStatsForConnection(connectionID);
                forConnection.AddTx(type);
            }
        }

        /// <summary>
        /// Dropped messages update their counters but leave the class-level first and last
        /// timestamps unchanged.
        /// </summary>
        public void GameMessageDropped(EnumGameMessageType type, int connectionID)
        {
            _overallStats.AddDropped(type);

            if (_isServer)
            {
                MsgStats forConnection = GetMsgStatsForConnection(connectionID);
                forConnection.AddDropped(type);
            }

        }


        /// <summary>
        /// Excluded messages carry no type, so only the total counters change.
        /// </summary>
        public void GameMessageExcluded(int connectionID)
        {
            _overallStats.AddExcluded();

            if (_isServer)
            {
                MsgStats forConnection = GetMsgStatsForConnection(connectionID);
                forConnection.AddExcluded();
            }

        }

        #endregion

        /// <summary>
        /// Gets a formatted stats summary for client(s).  
        /// </summary>
        /// <param name="connId">Local connection id for which to retrieve stats</param>
        /// <returns>A detailed summary of observed messages per direction</returns>
        public string GetStatsStringForConnection(int connId)
        {
            float now = Time.realtimeSinceStartup;
            // A client has a single link, so the connection id is replaced by the fixed text
            // "server connection".
            string s = string.Format("Stats for {0} created: {1}, now: {2}, lifespan: {3}\n", _isServer ? connId.ToString() : "server connection", 
                _timeCreated, now, now - _timeCreated);
            if (_isServer)
            {
                MsgStats toReturn;
                // TryGetValue does not create an entry, unlike GetMsgStatsForConnection. An
                // unknown id returns a short message without the header line.
                if (_perConnectionStats.TryGetValue(connId, out toReturn))
                {
                    return s + toReturn.ToString();
                }
                else return string.Format("No stats found for connection: {0}", connId);
            }
            else
            {
                return s + _overallStats.ToString();
            }

        }

        #region Implementation Details


        /// <summary>
        /// Lazily creates and stores the stats for a new id, so later calls share the same
        /// instance. This must only run in server mode, because the dictionary is null otherwise.
        /// </summary>
        private MsgStats GetMsgStatsForConnection(int connectionID)
        {
            MsgStats forConnection;
            if (_perConnectionStats.TryGetValue(connectionID, out forConnection))
            {
                return forConnection;
            }
            else
            {
                forConnection = new MsgStats();
                _perConnectionStats[connectionID] = forConnection;
                return forConnection;
            }
        }


        class MsgStats
        {
            #region Public Properties

            public uint TotalReceivedMessageCount => _rxCounterTotal._count;

            public uint TotalSentMessageCount => _txCounterTotal._count;

            public uint TotalDroppedMessageCount => _droppedCounterTotal._count;
            public uint TotalExcludedMessageCount => _excludedCounterTotal._count;

            #endregion

            #region Constructor

            public MsgStats()
            {
                _txCounterTotal = new Counter();
                _rxCounterTotal = new Counter();
                // The arrays are sized by GMT_NUM_TYPES, and indexing with (int)type assumes that
                // every message type value lies below it. Counter is a struct, so each slot
                // already holds a zeroed value and needs no allocation.
                _txCounterByType = new Counter[(int)EnumGameMessageType.GMT_NUM_TYPES];
                _rxCounterByType = new Counter[(int)EnumGameMessageType.GMT_NUM_TYPES];
                _droppedCounterByType = new Counter[(int)EnumGameMessageType.GMT_NUM_TYPES];
                // Reset must run after the arrays exist. It moves every first and last time from 0
                // to the -1 sentinel.
                Reset();
            }
            #endregion

            #region Public Methods
            public void Reset()
            {
               _txCounterTotal.Reset();
                _rxCounterTotal.Reset();
				// These two totals are never assigned in the constructor. As struct fields they
				// start zeroed, and Reset gives them the sentinel times.
				_droppedCounterTotal.Reset();
				_excludedCounterTotal.Reset();

				// GMT_NUM_TYPES equals the array length, so indexing with it would throw. It is
				// skipped for that reason.
				foreach (EnumGameMessageType msgType in Enum.GetValues(typeof(EnumGameMessageType)))
                {
                    if (msgType == EnumGameMessageType.GMT_NUM_TYPES)
                    {
                        // skip num types
                        continue;
                    }

                    // Array elements are variables, so calling Reset on them changes the stored
                    // struct in place rather than a copy.
                    _txCounterByType[(int)msgType].Reset();
                    _rxCounterByType[(int)msgType].Reset();
					_droppedCounterByType[(int)msgType].Reset();
				}

            }

            public void AddTx(EnumGameMessageType type)
            {
                // The per-type counter and the total both advance, so the total equals the sum
                // over types. The excluded counter has no per-type breakdown.
                _txCounterByType[(int)type].Increment();
                _txCounterTotal.Increment();
            }

            public void AddRx(EnumGameMessageType type)
            {
                _rxCounterByType[(int)type].Increment();
                _rxCounterTotal.Increment();
            }

            public void AddDropped(EnumGameMessageType type)
            {
				_droppedCounterByType[(int)type].Increment();
				_droppedCounterTotal.Increment();
			}

            public void AddExcluded()
            {
                _excludedCounterTotal.Increment();
            }
            #endregion

            #region Overrides


            public override string ToString()
            {
                string toReturn = "<MsgStats\n";

                // Sent messages 
                toReturn += "Sent                                 Type, count, 1st, last, avg/s\n";
                for (int i = 0; i < _txCounterByType.Length; ++i)
                {
                    Counter counter = _txCounterByType[i];
                    // only show counters that have at least one
                    if (0 != counter._count)
                    {
                        // {0,40} right-aligns the type name in a 40-character column. Only types
                        // with a non-zero count are listed.
                        toReturn += string.Format("    {0,40}, {1}\n", (EnumGameMessageType)i, counter.ToString());
                    }
                }
                toReturn += string.Format("sent total count = {0}\n", _txCounterTotal._count);

                // Received messages
                toReturn += "Received                             Type, count, 1st, last, avg/s\n";
                for (int i = 0; i < _rxCounterByType.Length; ++i)
                {
                    Counter counter = _rxCounterByType[i];
                    // only show counters that have at least one
                    if (0 != counter._count)
                    {
                        toReturn += string.Format("    {0,40}, {1}\n", (EnumGameMessageType)i, counter.ToString());
                    }
                }
                // This line ends in ">" with no newline, so the Dropped header that follows is
                // printed on the same line.
                toReturn += string.Format("Received total count = {0}>", _rxCounterTotal._count);

				// Dropped messages
				toReturn += "Dropped                      Type, count, 1st, last, avg/s\n";
				for (int i = 0; i < _droppedCounterByType.Length; ++i)
				{
					Counter counter = _droppedCounterByType[i];
					// only show counters that have at least one
					if (0 != counter._count)
					{
						toReturn += string.Format("    {0,40}, {1}\n", (EnumGameMessageType)i, counter.ToString());
					}
				}
				// The dropped section uses the same layout as the sent and received sections, with
				// the same filter for non-zero counts.
				toReturn += string.Format("Dropped total count = {0}>\n", _droppedCounterTotal._count);

                toReturn += string.Format("Excluded total count = {0}>\n", _excludedCounterTotal._count);

				return toReturn;
            }
            #endregion

            #region Implementation Details

            private Counter[] _txCounterByType;
            private Counter[] _rxCounterByType;
            private Counter[] _droppedCounterByType;

            private Counter _txCounterTotal;
            private Counter _rxCounterTotal;
            private Counter _droppedCounterTotal;
            private Counter _excludedCounterTotal;

            #endregion

            #region Nested Types
            /// <summary>
            /// Tracking structure for # occurrences, timespan.
            /// </summary>
            struct Counter
            {
                /// <summary>
                /// The first and last times are in realtime seconds, and -1 means the counter has
                /// not been incremented since its last Reset.
                /// </summary>
                public uint _count;
                public float _1st;
                public float _last;

                public void Reset()
                {
                    _count = 0;
                    _1st = -1;
                    _last = -1;
                }

                /// <summary>
                /// Every increment stamps the last time, but the first time is set only once after
                /// a Reset.
                /// </summary>
                public void Increment()
                {
                    ++_count;
                    _last = Time.realtimeSinceStartup;
                    if (_1st < 0)
                    {
                        _1st = _last;
                    }
                }

                public override string ToString()
                {
                    // With more than one hit, the rate is count divided by the span. For example,
                    // 11 hits with the first at 10.0s and the last at 15.0s gives 11 / 5 = 2.2 per
                    // second. Two hits in the same realtime give a zero span and a float result of
                    // infinity. With zero or one hit, the rate column prints a literal 1.
                    return 1 < _count ? string.Format("{0,10}, {1,8}, {2,8}, {3}", _count, _1st, _last, _count / (_last - _1st)) : 
                        string.Format("{0,10}, {1,8}, {2,8}, 1", _count, _1st, _last);
                }
            };

           #endregion
        }
        #endregion

        #region Data Members
        // Localized per-connection tracking, for transmissions, server or peer.
        // (Peer-only setups aren't typical but currently not supported via this class)
        readonly Dictionary<int, MsgStats> _perConnectionStats;
        // In peer-to-peer, this is local account tracking.  When server, this is relayed messages along channel(s) to from all other clients
        MsgStats _overallStats = new MsgStats();

        /// <summary>
        /// The mode is fixed at construction and decides whether per-connection stats exist at all.
        /// </summary>
        private bool _isServer;

        private float _timeCreated = 0;

        /// <summary>
        /// -1 marks "no message yet". Only the first message in each direction replaces it.
        /// </summary>
        private float _timeTx1st = -1;
        private float _timeRx1st = -1;
        private float _timeTxLast = -1;
        private float _timeRxLast = -1;
        #endregion

    }
}
