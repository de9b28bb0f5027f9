/*
 * Exception with a fixed message saying the servers are in maintenance and to retry later.
 */
using System;

namespace Catapult.Network.Requests.ErrorHandling.Exceptions
{
    public class MaintenanceModeException : Exception
    {
        public MaintenanceModeException() 
            :
            base("Servers are in maintenance mode right now, try again later")
        {
        }
    }
}
