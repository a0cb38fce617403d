// Stand-in for UniRx.Async (UniTask): UniTask / UniTask<T> are plain awaitable wrappers around Task, `async UniTask<T>`
// methods are built by AsyncTaskMethodBuilder<T>, and WaitUntil polls its condition once per frame on the engine loop.
// Continuations come back on the frame loop through the engine's SynchronizationContext.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace UniRx.Async
{
    /// <summary>Where in the frame a wait is checked. Only Update exists here (EngineLoop.OnUpdate).</summary>
    public enum PlayerLoopTiming
    {
        Update,
    }

    public readonly struct UniTask
    {
        readonly Task task;
        public UniTask(Task task) { this.task = task; }

        public TaskAwaiter GetAwaiter() => (task ?? Task.CompletedTask).GetAwaiter();

        /// <summary>Completes on the first check at which the predicate is true: at once, else once per frame after.</summary>
        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (cancellationToken.IsCancellationRequested) return new UniTask(Task.FromCanceled(cancellationToken));
            try
            {
                if (predicate()) return new UniTask(Task.CompletedTask);
            }
            catch (Exception e)
            {
                return new UniTask(Task.FromException(e));
            }

            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Action tick = null;
            tick = () =>
            {
                if (tcs.Task.IsCompleted) { EngineLoop.OnUpdate -= tick; return; }
                try
                {
                    if (cancellationToken.IsCancellationRequested) tcs.TrySetCanceled(cancellationToken);
                    else if (predicate()) tcs.TrySetResult(true);
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
                if (tcs.Task.IsCompleted) EngineLoop.OnUpdate -= tick;
            };
            EngineLoop.OnUpdate += tick;
            return new UniTask(tcs.Task);
        }
    }

    [AsyncMethodBuilder(typeof(CompilerServices.AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        readonly Task<T> task;
        public UniTask(Task<T> task) { this.task = task; }

        public TaskAwaiter<T> GetAwaiter() => (task ?? Task.FromResult(default(T))).GetAwaiter();
    }
}

namespace UniRx.Async.CompilerServices
{
    /// <summary>Builds `async UniTask&lt;T&gt;` methods by handing on to the Task builder.</summary>
    public struct AsyncUniTaskMethodBuilder<T>
    {
        AsyncTaskMethodBuilder<T> inner;

        public static AsyncUniTaskMethodBuilder<T> Create() => new AsyncUniTaskMethodBuilder<T> { inner = AsyncTaskMethodBuilder<T>.Create() };
        public UniTask<T> Task => new UniTask<T>(inner.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => inner.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => inner.SetStateMachine(stateMachine);
        public void SetResult(T result) => inner.SetResult(result);
        public void SetException(Exception exception) => inner.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            inner.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            inner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
