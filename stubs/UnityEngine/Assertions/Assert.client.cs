// Stand-in: the engine's one-argument null check, as the main menu's audio calls it.
namespace UnityEngine.Assertions
{
    public static partial class Assert
    {
        public static void IsNotNull<T>(T value) where T : class => IsNotNull(value, null);
    }
}
