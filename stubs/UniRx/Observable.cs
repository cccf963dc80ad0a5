// Replacement for UniRx: the Observable operators the client calls, handed on to System.Reactive; main-thread work goes through UnityEngine.EngineLoop.
using System;
using System.Threading;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        private sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => EngineLoop.Post(() => d(state));
        }

        private static readonly LoopContext Loop = new LoopContext();

        public static IObservable<T> Return<T>(T value) => Rx.Return(value);

        /// <summary>
        /// UniRx runs these timers on its main-thread scheduler. Here a System.Reactive timer
        /// thread counts the ticks, and each tick reaches observers at the start of the next frame
        /// the host runs.
        /// </summary>
        public static IObservable<long> Interval(TimeSpan period) => Rx.ObserveOn(Rx.Interval(period), Loop);

        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.ObserveOn(Rx.Timer(dueTime), Loop);

        public static IObservable<TResult> Zip<TLeft, TRight, TResult>(this IObservable<TLeft> left, IObservable<TRight> right, Func<TLeft, TRight, TResult> selector) => Rx.Zip(left, right, selector);

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) => Rx.Select(source, selector);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => Rx.ObserveOn(source, Loop);
    }

    public static class AsyncOperationExtensions
    {
        public static IObservable<AsyncOperation> AsObservable(this AsyncOperation asyncOperation) => Rx.Create<AsyncOperation>(observer =>
        {
            Action<AsyncOperation> done = op =>
            {
                observer.OnNext(op);
                observer.OnCompleted();
            };
            asyncOperation.completed += done;
            if (asyncOperation.isDone)
                EngineLoop.Post(() => done(asyncOperation));
            return () => asyncOperation.completed -= done;
        });
    }
}
