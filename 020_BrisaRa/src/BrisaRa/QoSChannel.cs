namespace BrisaRa
{
	/// <summary>
	/// Transport channel ids, in the order the internet network manager adds its channels to the
	/// connection config.
	/// </summary>
	public enum QoSChannel
	{
		ReliableSequenced = 0,
		UnreliableSequenced = 1
	}
}
