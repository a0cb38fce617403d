// Stand-in for UniRx's Observable (factories and operators) and Unit / IConnectableObservable. Built over
// System.Reactive: time-based operators run on the engine-clock scheduler; EveryUpdate and FromCoroutine use the frame loop.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Reactive.Disposables;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    /// <summary>The "no value" value that coroutine observables emit.</summary>
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = default;
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
        public static bool operator ==(Unit a, Unit b) => true;
        public static bool operator !=(Unit a, Unit b) => false;
    }

    /// <summary>A hot observable that starts taking values from its source when connected.</summary>
    public interface IConnectableObservable<T> : IObservable<T>
    {
        IDisposable Connect();
    }

    sealed class ConnectableObservable<T> : IConnectableObservable<T>
    {
        readonly System.Reactive.Subjects.IConnectableObservable<T> inner;
        public ConnectableObservable(System.Reactive.Subjects.IConnectableObservable<T> inner) { this.inner = inner; }
        public IDisposable Connect() => inner.Connect();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    public static class Observable
    {
        // ----- factories -----

        /// <summary>Emits once per frame (after the behaviours' Update), counting from 0.</summary>
        public static IObservable<long> EveryUpdate() =>
            Rx.Create<long>(observer =>
            {
                long n = 0;
                return FrameLoop.EveryFrame(() => observer.OnNext(n++));
            });

        /// <summary>Emits 0, 1, 2... every period of game time.</summary>
        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, MainThreadScheduler.Instance);

        /// <summary>Emits 0 once dueTime of game time has passed, then completes.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, MainThreadScheduler.Instance);
        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period) => Rx.Timer(dueTime, period, MainThreadScheduler.Instance);
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);

        /// <summary>On subscribe, runs the coroutine as a Unity coroutine; emits Unit and completes when it ends.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) =>
            Rx.Create<Unit>(observer =>
            {
                var cancel = new BooleanDisposable();
                var running = FrameLoop.StartCoroutine(Drive(coroutine(), observer, cancel));
                return Disposable.Create(() => { cancel.Dispose(); FrameLoop.StopCoroutine(running); });
            });

        /// <summary>Same as FromCoroutine (the coroutine yields null between frames).</summary>
        public static IObservable<Unit> FromMicroCoroutine(Func<IEnumerator> coroutine) => FromCoroutine(coroutine);

        static IEnumerator Drive(IEnumerator body, IObserver<Unit> observer, BooleanDisposable cancel)
        {
            while (body != null)
            {
                object step;
                try
                {
                    if (!body.MoveNext()) break;
                    step = body.Current;
                }
                catch (Exception e)
                {
                    if (!cancel.IsDisposed) observer.OnError(e);
                    yield break;
                }
                yield return step;
                if (cancel.IsDisposed) yield break;
            }
            if (cancel.IsDisposed) yield break;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        /// <summary>Emits one Unit once every source has completed.</summary>
        public static IObservable<Unit> WhenAll(params IObservable<Unit>[] sources) =>
            Rx.Select(Rx.LastOrDefaultAsync(Rx.Merge(sources)), _ => Unit.Default);

        // ----- operators -----

        /// <summary>For each value of source, subscribes to other and passes on its values.</summary>
        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, IObservable<TR> other) => Rx.SelectMany(source, other);

        /// <summary>Passes on a value only after dueTime of game time has gone by without a newer one.</summary>
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Throttle(source, dueTime, MainThreadScheduler.Instance);

        /// <summary>Shares one subscription to source among observers, starting at Connect.</summary>
        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new ConnectableObservable<T>(Rx.Publish(source));

        /// <summary>Lets `await observable` wait for the last value (an error or an empty sequence throws).</summary>
        public static TaskAwaiter<T> GetAwaiter<T>(this IObservable<T> source)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            bool hasValue = false;
            T last = default;
            global::System.ObservableExtensions.Subscribe(source,
                x => { hasValue = true; last = x; },
                e => tcs.TrySetException(e),
                () =>
                {
                    if (hasValue) tcs.TrySetResult(last);
                    else tcs.TrySetException(new InvalidOperationException("Sequence contains no elements."));
                });
            return tcs.Task.GetAwaiter();
        }
    }
}
