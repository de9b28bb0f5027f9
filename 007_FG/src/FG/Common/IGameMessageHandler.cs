/*
 * Each implementation handles messages of one type T, which must derive from GameMessageBase.
 */
namespace FG.Common
{
    public interface IGameMessageHandler<T> where T : GameMessageBase
    {
        void Handle(T message);
    }
}
