/// <summary>
/// Sends the session-start analytics event on the first successful login after Start; later logins
/// are ignored because the flag is never cleared, and Update does nothing.
/// </summary>
public class SessionEventsAnalyticProcessor : IAnalyticProcessor
{
    private bool _sessionStarted;

    public void Start()
    {
        Events.Broadcaster.Instance.Register<LoginSuccessfulEvent>(OnSuccessfulLogin);
    }

    public void Update(float dt)
    {
    }

    public void End()
    {
        Events.Broadcaster.Instance.Deregister<LoginSuccessfulEvent>(OnSuccessfulLogin);
    }

    private void OnSuccessfulLogin(LoginSuccessfulEvent obj)
    {
        if (!_sessionStarted)
        {
            CatapultAnalyticsClient.Session.SessionStartEvent.TrackEvent();
            _sessionStarted = true;
        }
    }
}
