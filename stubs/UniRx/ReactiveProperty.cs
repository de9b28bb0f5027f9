// Stand-in for UniRx's ReactiveProperty: a value that tells its subscribers its current value and each change.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        private readonly System.Reactive.Subjects.BehaviorSubject<T> _subject;
        private T _value;

        public ReactiveProperty() : this(default) { }

        public ReactiveProperty(T initialValue)
        {
            _value = initialValue;
            _subject = new System.Reactive.Subjects.BehaviorSubject<T>(initialValue);
        }

        /// <summary>Setting an equal value tells no one.</summary>
        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                _value = value;
                _subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer) => _subject.Subscribe(observer);

        public void Dispose()
        {
            _subject.OnCompleted();
            _subject.Dispose();
        }

        public override string ToString() => _value == null ? "(null)" : _value.ToString();
    }
}
