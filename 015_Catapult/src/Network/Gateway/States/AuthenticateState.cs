/*
 * Sends the gateway authentication request. The constructor adds session-token-expired and
 * unauthenticated steps to the caller's policy builder, builds a policy from it and wraps that in
 * a request sender. Authenticate packs the protocol version, content etag and token into a
 * request, sends it through the connection's authentication service with default sender settings
 * and maps each response message to its body.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Network.Requests;
using Catapult.Network.Requests.ErrorHandling;
using Catapult.Network.Requests.ErrorHandling.Steps;
using Catapult.Services.Gateway.Protocol.Client;

using UniRx;

namespace Catapult.Network.Gateway.States
{
    public class AuthenticateState
    {
        private readonly string _protocolVersion;
        private readonly RequestSenderWithErrorHandling _requestSender;

        public AuthenticateState(string protocolVersion, ErrorHandlingPolicyConfigBuilder errorPolicyBuilder)
        {
            _protocolVersion = protocolVersion;

            // The caller's builder is changed in place, and warnIfAlreadyExists false keeps a
            // builder that already has these steps from warning.
            errorPolicyBuilder.AddErrorHandlingStep(new SessionTokenExpiredStep(), warnIfAlreadyExists:false);
            errorPolicyBuilder.AddErrorHandlingStep(new UnauthenticatedStep(), warnIfAlreadyExists:false);

            ErrorHandlingPolicy errorPolicy = ErrorHandlingPolicy.Create(errorPolicyBuilder);

            _requestSender = new RequestSenderWithErrorHandling(errorPolicy);
        }

        public IObservable<AuthenticationResponse> Authenticate(string sessionToken, string eTag)
        {
            var request = new AuthenticationRequest()
                          {
                              ProtocolVersion = _protocolVersion,
                              ContentEtag = eTag,
                              Token = sessionToken
                          };

            var authRemoteService = CatapultGatewayConnection.Instance.GatewayConnection.GetService<IAuthenticationRemoteService>();

            return authRemoteService.Authenticate(_requestSender, RequestSenderConfig.Defaults.Config, request)
                                  .Select(m => m.Body);
        }
    }
}
