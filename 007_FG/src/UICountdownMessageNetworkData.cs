using FG.Common.Messages;

/// <summary>
/// Local event form of the server's UI countdown message: the countdown runs until the given
/// simulation time, shown as the prefix followed by the whole seconds left (at most the expected
/// duration). Same field mapping as the jumbotron countdown.
/// </summary>
public struct UICountdownMessageNetworkData : Events.IEvent
{
    public float CountdownEndSimulationTime;
    public float ExpectedCountdownDuration;
    public string PrefixString;

    public UICountdownMessageNetworkData(GameMessageServerEventGeneric message)
    {
        CountdownEndSimulationTime = message.Data.FloatParam1;
        ExpectedCountdownDuration = message.Data.FloatParam2;
        PrefixString = message.Data.StrParam1;
    }
}
