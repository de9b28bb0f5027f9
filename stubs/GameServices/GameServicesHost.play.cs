// Stand-in for the game services: the account properties the login service hands each session (its cabin mode, the
// restricted-account flag the client reads as "cbnmd"). An account is unrestricted unless marked cabined.
using System.Collections.Generic;

namespace GameServices
{
    public sealed partial class GameServicesHost
    {
        private readonly HashSet<string> _cabinedAccounts = new HashSet<string>();

        /// <summary>Marks an account as restricted (cabin mode) from its next login or refresh on.</summary>
        public void SetCabined(string accountId, bool cabined)
        {
            lock (_lock) { if (cabined) _cabinedAccounts.Add(accountId); else _cabinedAccounts.Remove(accountId); }
        }

        private Dictionary<string, string> AccountProperties(string accountId)
            => new Dictionary<string, string> { ["cbnmd"] = _cabinedAccounts.Contains(accountId) ? "true" : "false" };
    }
}
