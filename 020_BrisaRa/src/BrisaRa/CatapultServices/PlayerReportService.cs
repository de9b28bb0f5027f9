/*
 * Sends a complaint to the server as a MakeComplaintCommand that carries the complaint type and
 * the reported account id. It returns the bare result and keeps no local state.
 */
using System;
using Catapult.Network;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Protocol;
using FallGuys.Gateway.Protocol.Client.PlayerComplaints;
using UniRx;

namespace BrisaRa.CatapultServices
{
    public class PlayerReportService : BaseConnectionRemoteService, IPlayerReportService
    {
        public IObservable<Result> ReportPlayer(string complaintType, string accountId)
        {
            var request = new MakeComplaintCommand
            {
                ComplaintType = complaintType,
                ReportedId = accountId
            };

            return SendRequest<MakeComplaintCommand>(CreateRequestSender(), RequestSenderConfig.Defaults.Config,
                request.ToMessage());
        }
        
        /// <summary>
        /// A new sender with the default error-handling policy is built for every report.
        /// </summary>
        private IRequestSender CreateRequestSender()
        {
            return new RequestSenderWithErrorHandling(CatapultServicesManager.CreateDefaultErrorHandlingPolicy());
        }
    }
}
