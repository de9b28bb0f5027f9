// Stand-in for the engine's Assert: the equality check without a message.
namespace UnityEngine.Assertions
{
    public static partial class Assert
    {
        public static void AreEqual<T>(T expected, T actual) => AreEqual(expected, actual, null);
    }
}
