/*
 * Supplies fixed sample discovery data as an observable of Result. SendRequest creates a
 * ReplaySubject, pushes one successful Result holding three sample shows, completes it and returns
 * it. A subscriber therefore gets the value and then the completion as soon as it subscribes,
 * however late that is.
 */
using Catapult.Protocol;
using FG.Common;
using System;
using System.Collections.Generic;
using UniRx;

namespace BrisaRa.Discovery
{
    public class DiscoveryDummyData
    {
        /// <summary>
        /// Holds one entry per sample show; an entry's DiscoveryListId names the list it belongs
        /// to, and several entries can share one id.
        /// </summary>
        public List<DiscoveryShowDummyData> DiscoveryDummyShows;

        public DiscoveryDummyData()
        {
        }
    }

    public class DiscoveryShowDummyData
    {
        public string DiscoveryListId;
        public LevelInfoDto LevelInfoDto;
        public DateTime ExpireDateTime;

        public DiscoveryShowDummyData()
        {
        }
    }

    public class DiscoveryDummyDataRequester
    {
        public static IObservable<Result<DiscoveryDummyData>> SendRequest()
        {
            // A ReplaySubject buffers both the emitted value and the completion, which is why
            // emitting before anyone subscribes still reaches later subscribers; a plain Subject
            // would not replay them.
            var observable = new ReplaySubject<Result<DiscoveryDummyData>>();

            observable.OnNext(new Result<DiscoveryDummyData>(new DiscoveryDummyData
            {
                DiscoveryDummyShows = new List<DiscoveryShowDummyData>
                {
                    new DiscoveryShowDummyData
                    {
                        // Two of the three entries share this list id and the third uses another,
                        // so the sample covers both a list with several shows and a list with a
                        // single show.
                        DiscoveryListId = "test_section_1",
                        LevelInfoDto = new LevelInfoDto
                        {
                            ShareCode = "7234-1234-1234-1234",
                            Version = 1,
                            Title = "Test title 1",
                            Description = "Test description 1",
                            MaxPlayers = 10,
                        },
                        ExpireDateTime = new DateTime(2023, 07, 6),
                    },
                    new DiscoveryShowDummyData
                    {
                        DiscoveryListId = "test_section_1",
                        LevelInfoDto = new LevelInfoDto
                        {
                            ShareCode = "2221-7634-3254-1234",
                            Version = 1,
                            Title = "Test title 2",
                            Description = "Test description 2",
                            MaxPlayers = 12,
                        },
                        ExpireDateTime = new DateTime(2023, 07, 7),
                    },
                    new DiscoveryShowDummyData
                    {
                        DiscoveryListId = "test_section_2",
                        LevelInfoDto = new LevelInfoDto
                        {
                            ShareCode = "3678-5678-5678-5678",
                            Version = 2,
                            Title = "Test title 3",
                            Description = "Test description 3",
                            MaxPlayers = 3,
                        },
                        ExpireDateTime = new DateTime(2057, 5, 15),
                    },
                },
            }));

            observable.OnCompleted();

            return observable;
        }
    }
}
