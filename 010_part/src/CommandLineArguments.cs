/// <summary>
/// Static holder of a lobby-connect argument token and shared launch options.
/// </summary>
public static class CommandLineArguments
{
    public const string SteamConnectLobbyArg = "+connect_lobby";

    public static readonly Options LaunchOptions = new Options();

    public class Options
    {

    }
}
