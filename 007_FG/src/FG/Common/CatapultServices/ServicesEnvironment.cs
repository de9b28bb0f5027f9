using System;
using Catapult.Network.Connections.Config;
using UnityEngine;

namespace FG.Common.CatapultServices
{
    // The ServicesEnvironment ScriptableObject holds environment configurations for Catapult services integration.
    [CreateAssetMenu(fileName = "ServicesEnvironment", menuName = "Fall Guys/ServicesEnvironment")]
    public class ServicesEnvironment : ScriptableObject
    {
        // Describes a target server with address and port used for connecting to Catapult services.
        [Serializable]
        public class Server
        {
            /// <summary>
            /// Host name without scheme; security is chosen by ToWebSocketNetworkHost.
            /// </summary>
            public string Address;
            public int Port;

            // Converts server information to a WebSocketNetworkHost for network communications.
            public WebSocketNetworkHost ToWebSocketNetworkHost(bool isSecure)
            {
                return new WebSocketNetworkHost(Address, Port, isSecure);
            }

            // Converts server information to an HttpNetworkHost for REST network communications.
            public HttpNetworkHost ToHttpNetworkHost()
            {
                return new HttpNetworkHost(Address, Port);
            }
        }

        /*  Fields below should be serializable - they will be written as YAML files and read from
         *  Resources folder at runtime (e.g. ClientServicesEnvironmentLoader).
         */
        
        // Address and port info for connecting to the Login service.
        public Server LoginServer = new Server { Address = string.Empty, Port = 0 };
        
        // Address and port info for connecting to the Gateway service.
        public Server GatewayServer = new Server { Address = string.Empty, Port = 0 };

        // Full address of the level service (scheme, host, port); empty uses "https://level-" + the Gateway host.
        public string LevelServiceUrl = string.Empty;
        
        // Address and port info for connecting to the Analytics service.
        public Server AnalyticsServer = new Server { Address = string.Empty, Port = 0 };
        
        // CMS branch to target for development builds.
        public string CMSBranch = string.Empty;
        
        // Amazon client ID applicable for default PSP only.
        public string AmazonClientId = string.Empty;

        // Role of the client build in the Matchmaking system.
        public int MatchmakingEnvValue = 1;

        // Specifies how often the client polls matchmaking server for updates about group sizes, in Community Rounds.
        public int MatchStatusPollingFrequencySeconds = 1;

        [Tooltip("Hashed signature set from Jenkins, If it is filled in, it is editor only.")]
        public string ClientVersionSignature;

    }
}
