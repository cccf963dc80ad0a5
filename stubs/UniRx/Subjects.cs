// Replacement for UniRx: Unit, ISubject<T>, Subject<T> and ReplaySubject<T>, handed on to System.Reactive's subjects.
using System;
using System.Reactive.Subjects;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx's Unit, no == operator or "()" ToString is declared, so equality comes from the
    /// default struct Equals.
    /// </summary>
    public struct Unit
    {
        public static Unit Default => default;
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T>
    {
    }

    public class Subject<T> : ISubject<T>, IDisposable
    {
        private readonly SubjectBase<T> inner;

        public Subject() : this(new System.Reactive.Subjects.Subject<T>())
        {
        }

        protected Subject(SubjectBase<T> inner)
        {
            this.inner = inner;
        }

        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
        public void Dispose() => inner.Dispose();
    }

    public class ReplaySubject<T> : Subject<T>
    {
        public ReplaySubject(int bufferSize) : base(new System.Reactive.Subjects.ReplaySubject<T>(bufferSize))
        {
        }
    }
}
