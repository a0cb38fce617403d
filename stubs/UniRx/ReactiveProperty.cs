// Stand-in for UniRx's ReactiveProperty<T>: a value that tells its subscribers the current value on
// subscribe and every later change (a set to an equal value is not a change).
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>
    {
        T value;
        readonly Subject<T> changes = new Subject<T>();

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changes.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var subscription = changes.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }

        public override string ToString() => value == null ? "(null)" : value.ToString();
    }
}
