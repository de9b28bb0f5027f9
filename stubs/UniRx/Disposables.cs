// Stand-in for UniRx's disposables, handed on to System.Reactive's.
using System;

namespace UniRx
{
    public sealed partial class CompositeDisposable : IDisposable
    {
        private readonly System.Reactive.Disposables.CompositeDisposable _inner = new System.Reactive.Disposables.CompositeDisposable();
        public int Count => _inner.Count;
        public bool IsDisposed => _inner.IsDisposed;
        public void Add(IDisposable item) => _inner.Add(item);
        public bool Remove(IDisposable item) => _inner.Remove(item);
        public void Clear() => _inner.Clear();
        public void Dispose() => _inner.Dispose();
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = System.Reactive.Disposables.Disposable.Empty;
        public static IDisposable Create(Action dispose) => System.Reactive.Disposables.Disposable.Create(dispose);
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            // A null container throws NullReferenceException here, where UniRx throws
            // ArgumentNullException.
            container.Add(disposable);
            return disposable;
        }
    }
}
