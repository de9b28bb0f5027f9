namespace Levels.Obstacles
{
    /// <summary>
    /// Marks an obstacle that bumps players away on contact, so the character's effects can tell a bump from other impacts.
    /// </summary>
    public interface IBumper
    {
    }
}
