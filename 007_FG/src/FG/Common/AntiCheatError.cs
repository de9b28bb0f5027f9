/*
 * Immutable pair of an error message and a flag saying whether to localise it; None has a null
 * message and no localisation.
 */
namespace FG.Common
{
    public readonly struct AntiCheatError
    {
        public string Message { get; }
        public bool Localise { get; }

        public AntiCheatError(string message, bool localise)
        {
            Message = message;
            Localise = localise;
        }

        public static AntiCheatError None { get; } = new AntiCheatError(null, false);
    }
}
