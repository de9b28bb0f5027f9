namespace FG.Common
{
    /// <summary>
    /// Team ids as a character's TeamID holds them: team 0 is yellow and team 1 blue, as in
    /// LiveOps.Challenges.TeamName.
    /// </summary>
    public static class TeamIdentity
    {
        public static class TeamID
        {
            public const int Yellow = 0;
            public const int Blue = 1;
        }
    }
}
