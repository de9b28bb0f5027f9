/*
 * Round-trips lobby, player and store protocol messages through ClientGeneratedProtoSerializer.
 * Write serializes by runtime type and Read asks only for the base Message type, so every test
 * checks that the concrete generic type is rebuilt from the bytes. Bodies are compared through
 * their System.Text.Json output, so every public property is compared by value. Headers, nested
 * maps, batches, errors and an unknown field spliced into the raw bytes are all covered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Catapult.Protocol;
using Catapult.Protocol.Headers;
using Catapult.Protocol.Internal;
using FallGuys.Lobby.Protocol.Client;
using FallGuys.Lobby.Protocol.Client.CreateLobby;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private;
using FallGuys.Lobby.Protocol.Client.CreateLobby.Modes.Private.Show.Playlist;
using FallGuys.Player.Protocol.Client.Challenges;
using FallGuys.Player.Protocol.Client.Episodes;
using FallGuys.Player.Protocol.Client.Rewards;
using FallGuys.Store.Protocol.Client.Dtos;
using FallGuys.Store.Protocol.Client.Dtos.Symphony;
using Xunit;

namespace Tests.Protocol
{
    public class ClientSerializerTests
    {
        /// <summary>
        /// One serializer instance is shared by every test.
        /// </summary>
        private static readonly ClientGeneratedProtoSerializer Model = new ClientGeneratedProtoSerializer();

        // As the services' message serializer does it: written by runtime type, read back as a Message.
        private static byte[] Write(Message message)
        {
            using var stream = new MemoryStream();
            Model.Serialize(stream, message);
            return stream.ToArray();
        }

        private static Message Read(byte[] bytes)
        {
            // Requests the base Message type, so the concrete type must come from the bytes.
            return (Message)Model.Deserialize(new MemoryStream(bytes), null, typeof(Message));
        }

        /// <summary>
        /// Returns a fresh command on each call, so a test can compare a read-back body with an
        /// independent copy. It covers strings, enums, bools, a list of floats and ints, and nested
        /// DTOs.
        /// </summary>
        private static CreateLobbyCommand Command() => new CreateLobbyCommand
        {
            LobbyType = LobbyType.Private,
            ShowId = "show-7",
            QosResults = new List<QosResultDto>
            {
                new QosResultDto { RegionId = "eu", PacketLoss = 0.25f, MillisecondLatency = 31 },
                new QosResultDto { RegionId = "us", PacketLoss = 0f, MillisecondLatency = 120 }
            },
            CrossPlayEnabled = true,
            PrivateLobbyConfig = new PrivateLobbyConfigDto
            {
                ShowType = LobbyShowType.Playlist,
                PlaylistShowConfig = new PlaylistShowConfigDto { PlaylistToken = "tok" }
            },
            UseGuid = true
        };

        [Fact]
        public void LobbyCommandAndPlayerResultReadBackEqual()
        {
            var command = new Message<CreateLobbyCommand>(Command());
            Guid requestId = Guid.NewGuid(), activityId = Guid.NewGuid();
            // Both headers are attached before writing and are read back below.
            command.AttachHeader(new OperationHeader(requestId, OperationType.Request));
            command.AttachHeader(new CorrelationHeader(activityId));
            // IsType requires the exact Message<CreateLobbyCommand> type, not just a Message.
            var read = Assert.IsType<Message<CreateLobbyCommand>>(Read(Write(command)));
            Assert.Equal(JsonSerializer.Serialize(command.Body), JsonSerializer.Serialize(read.Body));
            // The headers travel with the message: replies are paired with requests by them.
            Assert.Equal(requestId, read.GetRequestId());
            Assert.Equal(OperationType.Request, read.GetHeader<OperationHeader>().Type);
            Assert.Equal(activityId, read.GetCorrelationId());

            // Int-keyed dictionaries whose values are DTOs and lists of DTOs cover map encoding.
            var progress = new Result<SeasonProgressDto>(new SeasonProgressDto
            {
                SeasonId = "s4",
                FameTiersUnlocked = new Dictionary<int, RewardDto>
                {
                    [3] = new RewardDto { Id = "r3", ContentReference = "crown", Context = "tier" },
                    [9] = new RewardDto { Id = "r9", ContentReference = "skin" }
                },
                UnclaimedFameTierRewards = new Dictionary<int, List<UnclaimedFameTierRewardDto>>
                {
                    [5] = new List<UnclaimedFameTierRewardDto>
                    {
                        new UnclaimedFameTierRewardDto { RewardId = "a", RewardContentId = "c1" },
                        new UnclaimedFameTierRewardDto { RewardId = "b", SeasonPassContentId = "p" }
                    }
                }
            });
            var result = Assert.IsType<Result<SeasonProgressDto>>(Read(Write(progress)));
            // A result built from a body reports success.
            Assert.True(result.IsSuccess);
            Assert.Equal(JsonSerializer.Serialize(progress.Body), JsonSerializer.Serialize(result.Body));
        }

        [Fact]
        public void AnEmptyListReadsBackEmpty()
        {
            // Nothing is written for an empty list, so the one read back is the one the DTO starts with.
            var groups = new Result<ChallengeGroupsDto>(new ChallengeGroupsDto { ChallengeGroups = new List<ChallengeGroupDto>() });
            Assert.Empty(Assert.IsType<Result<ChallengeGroupsDto>>(Read(Write(groups))).Body.ChallengeGroups);
        }

        [Fact]
        public void UnknownFieldInABodyIsSkipped()
        {
            byte[] known = Write(new Message<CreateLobbyCommand>(Command()));
            // A later sender adds field 99 (a varint) to the command. Appended protobuf merges into
            // the same message, so the tail carries it inside the same subtype and body fields.
            var tail = new List<byte>();
            // Decodes the first varint, which is the outer field tag, 7 bits per byte. A clear
            // high bit (0x80) marks its last byte, so i ends on that byte.
            int outerTag = 0, shift = 0, i = 0;
            for (; ; i++) { outerTag |= (known[i] & 0x7F) << shift; shift += 7; if ((known[i] & 0x80) == 0) break; }
            // The tail reuses that outer tag, so the parser merges it into the same outer field.
            tail.AddRange(known[..(i + 1)]);
            // The tag is 99 × 8 + 0 (varint wire type) = 792, which encodes as 0x98 0x06, followed
            // by 42 as 0x2A.
            byte[] unknownField = { 0x98, 0x06, 0x2A };          // field 99, varint 42
            // The outer length is the 3 unknown bytes plus the body tag and body length bytes,
            // giving 5. A single length byte holds only while lengths stay below 128.
            tail.Add((byte)(unknownField.Length + 2));
            tail.Add(0x0A);                                       // Message body: field 1, length-delimited
            tail.Add((byte)unknownField.Length);
            tail.AddRange(unknownField);

            byte[] bytes = new byte[known.Length + tail.Count];
            // Concatenating the original bytes with the tail is read as one message, with the two
            // occurrences merged.
            known.CopyTo(bytes, 0);
            tail.CopyTo(bytes, known.Length);

            var read = Assert.IsType<Message<CreateLobbyCommand>>(Read(bytes));
            // The body equals a fresh command, so field 99 was skipped and left every known field
            // intact.
            Assert.Equal(JsonSerializer.Serialize(Command()), JsonSerializer.Serialize(read.Body));
        }

        [Fact]
        public void ResultWithAnErrorReadsBackAsThatError()
        {
            // A result with only an error set and no body.
            var failed = new Result<SeasonProgressDto>
            {
                Error = new ErrorDescription
                {
                    StatusCode = 404,
                    ErrorString = "NotFound",
                    Details = new ErrorDetails { ServerCode = 17, Reason = "no season" }
                }
            };
            IResult read = Assert.IsType<Result<SeasonProgressDto>>(Read(Write(failed)));
            Assert.False(read.IsSuccess);
            // GetErrorCode returns the status code.
            Assert.Equal(404, read.GetErrorCode());
            Assert.Equal("NotFound", read.Error.ErrorString);
            // The nested error details survive the round trip as well.
            Assert.Equal(17, read.Error.Details.ServerCode);
        }

        [Fact]
        public void BatchResultCarriesEachInnerMessageAsItsOwnType()
        {
            var inner = new Result<SeasonProgressDto>(new SeasonProgressDto { SeasonId = "s9" });
            inner.AttachHeader(new OperationHeader(Guid.NewGuid(), OperationType.Response));
            // The batch mixes a plain Message and a Result with its own header.
            var batch = new Result<MessageBatch>(new MessageBatch
            {
                Messages = new List<Message> { new Message<CreateLobbyCommand>(Command()), inner }
            });

            var read = Assert.IsType<Result<MessageBatch>>(Read(Write(batch)));
            Assert.Equal(2, read.Body.Messages.Count);
            // Each inner message is rebuilt as its own concrete generic type, in order.
            Assert.Equal("show-7", Assert.IsType<Message<CreateLobbyCommand>>(read.Body.Messages[0]).Body.ShowId);
            var second = Assert.IsType<Result<SeasonProgressDto>>(read.Body.Messages[1]);
            Assert.Equal("s9", second.Body.SeasonId);
            // The inner message's headers travel inside the batch, so its request id still pairs
            // it.
            Assert.Equal(inner.GetRequestId(), second.GetRequestId());
        }

        [Fact]
        public void BundleRegionPriceReadsBackInAStoreSectionAndADefaultBundle()
        {
            // The same price DTO is written nested in a list of bundles inside a section, and then
            // directly in a default bundle.
            var price = new IapRegionPriceDto { CurrencyIsoCode = "EUR", Amount = 4.99f };
            var section = new Result<StoreSectionDto>(new StoreSectionDto { Id = "daily", Bundles = new List<StoreBundleDto> { new StoreBundleDto { Id = "gems", IapRegionPrice = price } } });
            IapRegionPriceDto read = Assert.Single(Assert.IsType<Result<StoreSectionDto>>(Read(Write(section))).Body.Bundles).IapRegionPrice;
            // 4.99f compares exactly, because a float survives the round trip unchanged.
            Assert.Equal(("EUR", 4.99f), (read.CurrencyIsoCode, read.Amount));

            var bundle = new Message<DefaultBundleDto>(new DefaultBundleDto { BundleId = "gems", IapRegionPrice = price });
            read = Assert.IsType<Message<DefaultBundleDto>>(Read(Write(bundle))).Body.IapRegionPrice;
            Assert.Equal(("EUR", 4.99f), (read.CurrencyIsoCode, read.Amount));
        }
    }
}
