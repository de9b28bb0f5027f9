/// <summary>
/// A sound event played on a game object; the fan keeps one for switching on and one for switching off.
/// </summary>
public class AudioEventGameObject
{
}
