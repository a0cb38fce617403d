// Stand-in for UniRx's main-thread machinery (MainThreadDispatcher / Scheduler.MainThread): one handler on
// UnityEngine.EngineLoop.OnUpdate that, each frame, first disposes AddTo subscriptions whose GameObject was destroyed,
// then runs due work of the engine-clock scheduler (Interval, Timer, Throttle), then feeds EveryUpdate observers.
// Also the hidden runner behaviour that FromCoroutine uses to run Unity IEnumerator coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    internal static class FrameLoop
    {
        static readonly List<(GameObject go, IDisposable disposable)> bindings = new List<(GameObject, IDisposable)>();
        static readonly List<Watcher> watchers = new List<Watcher>();

        sealed class Watcher { public Action Tick; public bool Removed; }

        static FrameLoop()
        {
            EngineLoop.OnUpdate += OnUpdate;
        }

        /// <summary>Touching this makes sure the handler is on the frame loop.</summary>
        internal static void Ensure() { }

        internal static void Bind(GameObject go, IDisposable disposable) => bindings.Add((go, disposable));

        /// <summary>Calls tick once per frame until the returned disposable is disposed.</summary>
        internal static IDisposable EveryFrame(Action tick)
        {
            var w = new Watcher { Tick = tick };
            watchers.Add(w);
            return Disposable.Create(() => { w.Removed = true; watchers.Remove(w); });
        }

        static void OnUpdate()
        {
            if (bindings.Count > 0)
            {
                var gone = bindings.Where(b => b.go == null).ToList();
                bindings.RemoveAll(b => b.go == null);
                foreach (var b in gone) Safe(b.disposable.Dispose);
            }
            MainThreadScheduler.Instance.Tick();
            foreach (var w in watchers.ToArray())
                if (!w.Removed) Safe(w.Tick);
        }

        internal static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static CoroutineRunner runner;

        /// <summary>Starts a Unity coroutine on a hidden, scene-independent behaviour.</summary>
        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (runner == null)
            {
                var go = new GameObject("UniRx CoroutineRunner") { hideFlags = HideFlags.HideAndDontSave };
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<CoroutineRunner>();
            }
            return runner.StartCoroutine(routine);
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (runner != null && coroutine != null) runner.StopCoroutine(coroutine);
        }

        sealed class CoroutineRunner : MonoBehaviour { }
    }

    /// <summary>System.Reactive scheduler on the engine clock: Now follows Time.time and due work runs in the frame loop.</summary>
    internal sealed class MainThreadScheduler : IScheduler, ISchedulerPeriodic, IStopwatchProvider, IServiceProvider
    {
        public static readonly MainThreadScheduler Instance = new MainThreadScheduler();
        static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

        sealed class Item : IDisposable
        {
            public float Due;
            public long Order;
            public float Period = -1f; // >= 0: periodic
            public Action Run;
            public bool Cancelled;
            public IDisposable Inner;
            public void Dispose() { Cancelled = true; Inner?.Dispose(); }
        }

        readonly List<Item> items = new List<Item>();
        long order;

        MainThreadScheduler() { FrameLoop.Ensure(); }

        public DateTimeOffset Now => Epoch + TimeSpan.FromSeconds(Time.time);

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) =>
            Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var item = new Item { Due = Time.time + (float)Math.Max(0, dueTime.TotalSeconds), Order = order++ };
            item.Run = () => { var d = action(this, state); if (item.Cancelled) d?.Dispose(); else item.Inner = d; };
            items.Add(item);
            return item;
        }

        public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action)
        {
            float p = (float)Math.Max(0, period.TotalSeconds);
            var item = new Item { Due = Time.time + p, Period = p, Order = order++ };
            item.Run = () => state = action(state);
            items.Add(item);
            return item;
        }

        public IStopwatch StartStopwatch() => new Stopwatch(Time.time);

        sealed class Stopwatch : IStopwatch
        {
            readonly float start;
            public Stopwatch(float start) { this.start = start; }
            public TimeSpan Elapsed => TimeSpan.FromSeconds(Time.time - start);
        }

        public object GetService(Type serviceType) =>
            serviceType == typeof(ISchedulerPeriodic) || serviceType == typeof(IStopwatchProvider) ? this : null;

        /// <summary>Runs, in due order, the work that is due by now; work added meanwhile waits for a later frame.</summary>
        internal void Tick()
        {
            float now = Time.time;
            var due = items.Where(i => !i.Cancelled && i.Due <= now).OrderBy(i => i.Due).ThenBy(i => i.Order).ToList();
            items.RemoveAll(i => i.Cancelled || (i.Due <= now && i.Period < 0));
            foreach (var item in due)
            {
                if (item.Period < 0)
                {
                    if (!item.Cancelled) FrameLoop.Safe(item.Run);
                    continue;
                }
                if (item.Period == 0f) { FrameLoop.Safe(item.Run); item.Due = now + 1e-6f; continue; }
                // A periodic item catches up on every period that has passed since its last run.
                while (!item.Cancelled && item.Due <= now)
                {
                    FrameLoop.Safe(item.Run);
                    item.Due += item.Period;
                }
            }
        }
    }
}
