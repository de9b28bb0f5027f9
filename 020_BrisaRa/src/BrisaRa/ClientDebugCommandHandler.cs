/*
 * Registers two client debug commands, endround and endepisode. Each one forwards to the matching
 * early-end method on the GlobalGameStateClient passed to the constructor.
 */
namespace BrisaRa
{
    public class ClientDebugCommandHandler : DebugCommandHandlerBase
    {
        private readonly GlobalGameStateClient _gameState;
        
        public ClientDebugCommandHandler(GlobalGameStateClient gameState) : base()
        {
            _gameState = gameState;
        }

        /// <summary>
        /// Each CommandData pairs a command name and its help text with the handler the base class
        /// runs.
        /// </summary>
        protected override CommandData[] InitialiseCommandList()
        {
            return new CommandData[] 
            {
                new CommandData("endround", "end the current round immediately - may repeat round", EndRoundCommand),
                new CommandData("endepisode", "end the current episode immediately", EndEpisodeCommand)
            };
        }

        private void EndRoundCommand()
        {
            _gameState.DevEndRoundEarly();
        }

        private void EndEpisodeCommand()
        {
            _gameState.DevEndEpisodeEarly();
        }

    }
}
