using System;

namespace Rennelor.Tools.Utils
{
    /// <summary>
    /// Invokes a delegate that may be null; a null predicate answers false.
    /// </summary>
    public static class DelegateExtensions
    {
        public static void NullSafeInvoke(this Action action) => action?.Invoke();

        public static void NullSafeInvoke<T>(this Action<T> action, T arg) => action?.Invoke(arg);

        public static bool NullSafeInvoke<T>(this Predicate<T> predicate, T arg) => predicate != null && predicate(arg);
    }
}
