/*
 * Response outcomes: Success (0), Timeout (1) and Error (2).
 */
namespace FG.Common.UGCNetworking
{
	public enum ResponseOutcomeValue
	{
		Success, Timeout, Error
	}
}
