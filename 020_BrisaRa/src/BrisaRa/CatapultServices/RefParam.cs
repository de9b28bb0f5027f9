using System;

namespace BrisaRa.CatapultServices
{
    /// <summary>
    /// Carries a coroutine's result or error back to the routine that started it, as a coroutine
    /// can't return a value or take a ref parameter.
    /// </summary>
    public class RefParam<T>
    {
        public T Value { get; private set; }
        public Exception Error { get; private set; }
        public bool HasError => Error != null;

        public void SetResult(T value)
        {
            Value = value;
        }

        public void SetError(Exception error)
        {
            Error = error;
        }
    }
}
