/*
 * Defines the JSON shapes exchanged in a device-authorization sign-in: a request for a user code
 * and device code, the reply carrying the verification URI, lifetime and polling interval, a
 * request that exchanges the device code for tokens, the token reply, and a user profile.
 * JsonProperty attributes map each public field to its snake_case wire name for Newtonsoft
 * serialization.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace Amazon.PrimeGaming
{
    public class DeviceAuthorizationRequest
    {
        [JsonProperty("client_id")]
        public string ClientId;

        [JsonProperty("response_type")]
        public string ResponseType;

        [JsonProperty("scope")]
        public string Scope;
    }

    public class DeviceAuthorizationResponse
    {
        [JsonProperty("user_code")]
        public string UserCode;

        [JsonProperty("device_code")]
        public string DeviceCode;

        [JsonProperty("verification_uri")]
        public string VerificationURI;

        /// <summary>
        /// The field names follow the OAuth device flow, where expires_in and interval are counts
        /// of seconds; under Newtonsoft a number missing from the JSON stays 0 and a missing string
        /// stays null.
        /// </summary>
        [JsonProperty("expires_in")]
        public int ExpiresIn;

        [JsonProperty("interval")]
        public int Interval;

        /// <summary>
        /// This stays null when the JSON has no error member, so a null check separates error
        /// replies from replies that carry codes.
        /// </summary>
        [JsonProperty("error")]
        public string Error;

        [JsonProperty("error_description")]
        public string ErrorDescription;
    }

    public class DeviceTokenRequest
    {
        [JsonProperty("grant_type")]
        public string GrantType;

        [JsonProperty("device_code")]
        public string DeviceCode;

        [JsonProperty("user_code")]
        public string UserCode;
    }

    public class DeviceTokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken;

        [JsonProperty("refresh_token")]
        public string RefreshToken;

        [JsonProperty("token_type")]
        public string TokenType;

        [JsonProperty("expires_in")]
        public int ExpiresIn;

        [JsonProperty("error")]
        public string Error;

        [JsonProperty("error_description")]
        public string ErrorDescription;
    }

    public class UserProfileResponse
    {
        [JsonProperty("user_id")]
        public string UserId;

        [JsonProperty("email")]
        public string Email;

        [JsonProperty("name")]
        public string Name;

        /// <summary>
        /// Kept as sent: a postal code may hold letters or leading zeros.
        /// </summary>
        [JsonProperty("postal_code")]
        public string PostalCode;
    }

    /// <summary>
    /// These are plain string constants for error codes like those that can arrive in the Error
    /// fields; being const, their values are copied into calling assemblies at compile time.
    /// </summary>
    public class LWAConstants
    {
        public const string AUTHORIZATION_PENDING = "authorization_pending";
        public const string SLOW_DOWN = "slow_down";
        public const string EXPIRED_TOKEN = "expired_token";
        public const string INVALID_CODE_PAIR = "invalid_code_pair";
        public const string INVALID_CLIENT = "invalid_request";
        public const string INVALID_GRANT = "invalid_grant";
        public const string UNSUPPORTED_GRANT_TYPE = "unsupported_grant_type";
        public const string INVALID_REQUEST = "invalid_request";
        public const string UNAUTHORIZED_CLIENT = "unauthorized_client";
        public const string ACCESS_DENIED = "access_denied";
        public const string UNSUPPORTED_RESPONSE_TYPE = "unsupported_response_type";
        public const string INVALID_SCOPE = "invalid_scope";
        public const string SERVER_ERROR = "server_error";
        public const string TEMPORARILY_UNAVAILABLE = "temporarily_unavailable";
    }
}
