namespace Catapult.Shared.Protocol.Response
{
    /// <summary>Base of the response DTOs that the item and lobby modules send.</summary>
    public class Message
    {
    }
}
