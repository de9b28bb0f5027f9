namespace BrisaRa
{
    /// <summary>
    /// One tag shown on the loading screen for the round being loaded: its text, its background
    /// colour as an HTML colour string, and the archetype icon id. Text-only tags have neither.
    /// </summary>
    public class LevelTag
    {
        public string Name { get; }
        public string Colour { get; }
        public string Icon { get; }

        public LevelTag(string name, string colour = "", string icon = "")
        {
            Name = name;
            Colour = colour;
            Icon = icon;
        }
    }
}
