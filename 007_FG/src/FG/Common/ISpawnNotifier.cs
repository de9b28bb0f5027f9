/*
 * Exposes spawn and unspawn events, each carrying the affected net object.
 */
using System;

namespace FG.Common
{
	public interface ISpawnNotifier
	{
		event Action<MIVAREXNetObject> OnSpawnNetObject;
		event Action<MIVAREXNetObject> OnUnspawnNetObject;
	}
}
