/*
 * A do-nothing automated client behaviour. Init stores the client, the main menu phase presses
 * confirm once through it, and every later phase yields one frame and finishes.
 */
using System.Collections;

public class AutomatedClientNoBehaviour : IAutomatedClientBehaviour
{
    private AutomatedClient _client;

    public void Init(AutomatedClient client)
    {
        _client = client;
    }

    public IEnumerator MainMenuBehaviour()
    {
       yield return _client.SelectConfirmButton();
    }

    public IEnumerator WaitForGameStartBehaviour()
    {
        yield return null;
    }

    public IEnumerator MatchBehaviour()
    {
        yield return null;
    }

    public IEnumerator SpectatorBehaviour()
    {
        yield return null;
    }

    public void Reset()
    {
        
    }
}
