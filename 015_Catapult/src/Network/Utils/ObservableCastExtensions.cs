using System;
using UniRx;

namespace Catapult.Network.Utils
{
    public static class ObservableCastExtensions
    {
        /// <summary>
        /// Casts each value of the source from TSource to TResult; a value of another type fails the sequence.
        /// </summary>
        public static IObservable<TResult> Cast<TSource, TResult>(this IObservable<TSource> source)
        {
            return source.Select(value => (TResult)(object)value);
        }
    }
}
