/*
 * Exception with a fixed message telling the user the installed client must be replaced.
 */
using System;

namespace Catapult.Network.Requests.ErrorHandling.Exceptions
{
    public class ForceClientUpgradeException : Exception
    {
        public ForceClientUpgradeException()
            :
            base("Client version is no longer supported, a new version must be installed")
        {
        }
    }
}
