// Stand-in for UniRx's replay subject, handed on to System.Reactive's: late subscribers get every value sent so far.
using System;

namespace UniRx
{
    public sealed class ReplaySubject<T> : ISubject<T>, IDisposable
    {
        private readonly System.Reactive.Subjects.ReplaySubject<T> _inner = new System.Reactive.Subjects.ReplaySubject<T>();
        public void OnNext(T value) => _inner.OnNext(value);
        public void OnError(Exception error) => _inner.OnError(error);
        public void OnCompleted() => _inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => _inner.Subscribe(observer);
        public void Dispose() => _inner.Dispose();
    }
}
