namespace FG.Common
{
    /// <summary>
    /// Requests that a client makes about game state; set once in <see cref="ClientGameStateRequests"/>.
    /// </summary>
    public interface IGameStateClientRequests
    {
    }
}
