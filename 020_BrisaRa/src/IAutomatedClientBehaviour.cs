/*
 * Contract for automated client behaviour: an Init call, coroutines for each game phase, and a
 * Reset.
 */
using System.Collections;

public interface IAutomatedClientBehaviour
{
	void Init(AutomatedClient client);

	IEnumerator MainMenuBehaviour();

	IEnumerator WaitForGameStartBehaviour();

	IEnumerator MatchBehaviour();

	IEnumerator SpectatorBehaviour();

	void Reset();
}
