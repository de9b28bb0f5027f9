/*
 * Holds the results of a device-authorization sign-in in one shared instance and exposes their
 * fields as read-only properties. Callers store each response through its setter before reading
 * the matching properties, since each property reads straight from its stored response.
 */
using UnityEngine;

namespace Amazon.PrimeGaming
{
    public class PrimeGamingHandler
    {
        private static PrimeGamingHandler _instance = null;

        public static PrimeGamingHandler Instance
        {
            get
            {
                // Created on first access; later calls return the same object.
                if(_instance == null)
                {
                    _instance = new PrimeGamingHandler();
                }

                return _instance;
            }
        }

        private DeviceAuthorizationResponse _deviceAuthorizationResponse = null;
        /// <summary>
        /// Reading any of these four before SetDeviceAuthorizationResponse, or after Reset, throws
        /// a NullReferenceException.
        /// </summary>
        public string DeviceCode { get { return _deviceAuthorizationResponse.DeviceCode; } }
        public int DeviceCodeExpireIn { get { return _deviceAuthorizationResponse.ExpiresIn; } }
        public string UserCode { get { return _deviceAuthorizationResponse.UserCode; } }
        public string ActivationURI { get { return _deviceAuthorizationResponse.VerificationURI; } }

        private DeviceTokenResponse _deviceTokenResponse = null;
        /// <summary>
        /// These three need SetDeviceTokenResponse to have run.
        /// </summary>
        public string AccessToken { get { return _deviceTokenResponse.AccessToken; } }
        public int AccessTokenExpiresIn { get { return _deviceTokenResponse.ExpiresIn; } }
        public string RefreshToken { get { return _deviceTokenResponse.RefreshToken; } }

        private UserProfileResponse _userProfileResponse = null;
        /// <summary>
        /// UserId needs SetUserProfileResponse to have run.
        /// </summary>
        public string UserId { get { return _userProfileResponse.UserId; } }


        public void SetDeviceAuthorizationResponse(DeviceAuthorizationResponse response) { _deviceAuthorizationResponse = response; }
        public void SetDeviceTokenResponse(DeviceTokenResponse response) { _deviceTokenResponse = response; }
        public void SetUserProfileResponse(UserProfileResponse response) { _userProfileResponse = response; }

        /// <summary>
        /// Drops all three responses but keeps the shared instance, so the setters must run again
        /// before any property is read.
        /// </summary>
        public void Reset()
        {
            _deviceAuthorizationResponse = null;
            _deviceTokenResponse = null;
            _userProfileResponse = null;
        }
    }
}
