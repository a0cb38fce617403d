// Stand-in for UniRx's ObservableExtensions (Subscribe with delegates, SubscribeWithState) and
// DisposableExtensions.AddTo (dispose a subscription when its GameObject is destroyed).
using System;
using UnityEngine;

namespace UniRx
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            global::System.ObservableExtensions.Subscribe(source, onNext);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            global::System.ObservableExtensions.Subscribe(source, onNext, onError);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) =>
            global::System.ObservableExtensions.Subscribe(source, onNext, onCompleted);

        /// <summary>Subscribe that hands a state object to the callback with each value.</summary>
        public static IDisposable SubscribeWithState<T, TState>(this IObservable<T> source, TState state, Action<T, TState> onNext) =>
            global::System.ObservableExtensions.Subscribe(source, x => onNext(x, state));
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes the subscription once the GameObject is destroyed (at once if it already is).</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            FrameLoop.Bind(gameObject, disposable);
            return disposable;
        }
    }
}
