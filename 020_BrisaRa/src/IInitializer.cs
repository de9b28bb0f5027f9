/*
 * Contract for a coroutine-based initialization step, returned as an IEnumerator.
 */
using System.Collections;

public interface IInitializer
{
	IEnumerator DoInitialization();
}
