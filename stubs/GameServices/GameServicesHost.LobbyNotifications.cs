// Stand-in for the game services' lobbies, continued: another player leaves a lobby, and what the lobby protocol
// told each account is kept, so a player with no connection of its own (the other players tests act as) can be
// asked what it heard.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Catapult.Protocol;

namespace GameServices
{
    public sealed partial class GameServicesHost
    {
        private readonly Dictionary<string, List<Message>> _notificationsTo = new Dictionary<string, List<Message>>();

        public Task LeaveLobbyAs(string account, string lobbyId) => ActAs(notes => LeaveLobby(account, lobbyId, notes));

        /// <summary>The lobby notifications sent to an account, oldest first.</summary>
        public IReadOnlyList<T> NotificationsTo<T>(string account)
        {
            lock (_lock) return _notificationsTo.TryGetValue(account, out List<Message> sent) ? sent.OfType<Message<T>>().Select(m => m.Body).ToList() : new List<T>();
        }

        private void KeepNotification(string account, Message message)
        {
            lock (_lock)
            {
                if (!_notificationsTo.TryGetValue(account, out List<Message> sent)) _notificationsTo[account] = sent = new List<Message>();
                sent.Add(message);
            }
        }
    }
}
