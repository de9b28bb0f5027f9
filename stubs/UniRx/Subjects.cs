// Stand-in for UniRx's subjects, handed on to System.Reactive's.
using System;

namespace UniRx
{
    public interface ISubject<T> : IObserver<T>, IObservable<T> { }

    public sealed class Subject<T> : ISubject<T>, IDisposable
    {
        private readonly System.Reactive.Subjects.Subject<T> _inner = new System.Reactive.Subjects.Subject<T>();
        public bool HasObservers => _inner.HasObservers;
        public void OnNext(T value) => _inner.OnNext(value);
        public void OnError(Exception error) => _inner.OnError(error);
        public void OnCompleted() => _inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => _inner.Subscribe(observer);
        public void Dispose() => _inner.Dispose();
    }

    public sealed class AsyncSubject<T> : ISubject<T>, IDisposable
    {
        private readonly System.Reactive.Subjects.AsyncSubject<T> _inner = new System.Reactive.Subjects.AsyncSubject<T>();
        private volatile bool _isCompleted;
        /// <summary>True once the subject has completed or failed.</summary>
        public bool IsCompleted => _isCompleted;
        /// <summary>
        /// Reading this before completion waits for it, where UniRx throws
        /// InvalidOperationException.
        /// </summary>
        public T Value => _inner.GetResult();
        public void OnNext(T value) => _inner.OnNext(value);
        public void OnError(Exception error) { _isCompleted = true; _inner.OnError(error); }
        public void OnCompleted() { _isCompleted = true; _inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer) => _inner.Subscribe(observer);
        public void Dispose() => _inner.Dispose();
    }
}
