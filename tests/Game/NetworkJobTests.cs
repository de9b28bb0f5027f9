using FG.Common;
using UnityEngine.Networking;
using Xunit;

namespace Tests.Game
{
    public class NetworkJobTests
    {
        [Fact]
        public void GameMessageIsWrittenAndReadBackThroughTheFactoryOnTheEngineConnection()
        {
            GameMessageFactory.Initialize(isServer: false);
            var sent = GameMessageFactory.AllocateMessage<GameMessageServerTagPlayer>();
            sent.TaggedNetObjectId = new MIVAREXNetID(41);
            sent.TaggingNetObjectId = new MIVAREXNetID(7);

            // Each game message id gets a handler that reads the body through the factory, as the network manager registers them.
            var connection = new NetworkConnection();
            GameMessageBase received = null;
            bool read = false;
            connection.RegisterHandler(FG_NetworkManager.GetMessageID(EnumGameMessageType.GMT_SERVER_TAG_PLAYER),
                m => read = GameMessageFactory.TryCreateMessageFromReader(FG_NetworkManager.GetMessageType(m.msgType), m.reader, out received));

            byte[] packet = FG_NetworkManager.SerializeAndDeallocateGameMessage(sent).ToArray();
            Assert.True(sent.IsInMessagePool);
            connection.TransportReceive(packet, packet.Length, Channels.DefaultReliable);

            Assert.True(read);
            var tag = Assert.IsType<GameMessageServerTagPlayer>(received);
            Assert.Equal((new MIVAREXNetID(41), new MIVAREXNetID(7)), (tag.TaggedNetObjectId, tag.TaggingNetObjectId));
            GameMessageFactory.Deallocate(tag);

            // A packet cut short fails to read rather than yielding a half-filled message.
            connection.TransportReceive(packet, packet.Length - 2, Channels.DefaultReliable);
            Assert.False(read);
            Assert.Null(received);
        }

        // A copy of a results batch (as the server makes for its mirror clients) still says that more batches follow.
        [Fact]
        public void RoundResultsCopyKeepsTheMoreComingFlag()
        {
            GameMessageFactory.Initialize(isServer: false);
            var batch = GameMessageFactory.AllocateMessage<GameMessageServerRoundResults>();
            batch.AddResult(new RoundResult { playerID = 3, wasSuccessful = true });
            batch.SetMoreComing();

            var copy = GameMessageFactory.AllocateMessageCopy(batch);

            Assert.True(copy.HasMoreComing());
            GameMessageFactory.Deallocate(copy);
            GameMessageFactory.Deallocate(batch);
        }

        // A copy of the end-of-round message keeps its players' progress after the original goes back to the pool and is reused.
        [Fact]
        public void EndRoundCopyKeepsItsPlayersWhenTheOriginalIsReused()
        {
            GameMessageFactory.Initialize(isServer: false);
            var endRound = GameMessageFactory.AllocateMessage<GameMessageServerEndRound>();
            endRound.progressStatePerPlayer.Add(new GameMessageServerEndRound.PerPlayerProgressState { remotePlayerId = 5, progressState = PlayerProgressState.Succeeded });

            var copy = GameMessageFactory.AllocateMessageCopy(endRound);
            GameMessageFactory.Deallocate(endRound);
            var next = GameMessageFactory.AllocateMessage<GameMessageServerEndRound>();

            Assert.Equal(5u, Assert.Single(copy.progressStatePerPlayer).remotePlayerId);
            GameMessageFactory.Deallocate(next);
            GameMessageFactory.Deallocate(copy);
        }
    }
}
