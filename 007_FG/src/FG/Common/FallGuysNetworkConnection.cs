/*
 * Counts transport failures on a UNET connection. Each call to the base TransportSend that returns
 * false raises FailedTransportSends by one, and only this class can set that count.
 */
using UnityEngine.Networking;

namespace FG.Common
{
	public class FallGuysNetworkConnection : NetworkConnection
	{
		public override bool TransportSend(byte[] bytes, int numBytes, int channelId, out byte error)
		{
			bool toReturn = base.TransportSend(bytes, numBytes, channelId, out error);
			if (!toReturn)
			{
				FailedTransportSends++;
			}

			return toReturn;
		}

		public virtual int FailedTransportSends { get; private set; }
	}
}
