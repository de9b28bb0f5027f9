using Epic.OnlineServices;
using Epic.OnlineServices.Auth;

namespace EvsaRa.FGCommon
{
    public static class DevEosCredentialsRetriever
    {
        /// <summary>
        /// Gets the EOS Auth Tools credentials from the command line arguments.
        /// </summary>
        /// <param name="credentials">The retrieved credentials.</param>
        /// <returns>True if an external credential type is found. Otherwise False.</returns>
        public static bool TryGetAuthToolsCredentialsFromCommandLine(out Credentials credentials)
        {
            // Both command-line values must be present; if either is missing, no credentials are
            // produced.
            if (CommandLineUtils.TryGetCommandLineValue("-eos_dev_ip", out string idToken) &&
                CommandLineUtils.TryGetCommandLineValue("-eos_dev_user", out string desiredUserName))
            {
                credentials = new Credentials
                {
                    Type = LoginCredentialType.Developer, Id = idToken, Token = desiredUserName,
                };
                return true;
            }

            // Out parameters must be assigned, so an empty Credentials is returned along with
            // false.
            credentials = new Credentials();
            return false;
        }
    }
}
