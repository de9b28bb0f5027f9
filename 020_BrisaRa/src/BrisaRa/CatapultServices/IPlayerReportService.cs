/*
 * Declares one remote call that reports an account id under a complaint type string and yields a
 * Result.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;

namespace BrisaRa.CatapultServices
{
  public interface IPlayerReportService : IConnectionRemoteService
  {
    IObservable<Result> ReportPlayer(string complaintType, string accountId);
  }
}
