/*
 * Runs an observable by subscribing with an empty handler, and disposing the result unsubscribes.
 */
using System;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class RichRx
    {
        public static IDisposable FireAndForget<T>(this IObservable<T> source)
        {
            return source.Subscribe(_ => { });
        }
    }
}
