using System.Collections;

/// <summary>
/// What a local automated client does: Init hands it the client, then the client runs
/// MatchBehaviour in its loop while a round is on, and SpectatorBehaviour while spectating.
/// </summary>
public interface ILocalAutomatedClientBehaviour
{
    void Init(LocalAutomatedClient client);

    IEnumerator MatchBehaviour();

    IEnumerator SpectatorBehaviour();
}
