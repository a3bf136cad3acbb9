// Part of the UniRx stand-in (not a UniRx API): what its operators return. System.Reactive already puts
// Subscribe() and Subscribe(Action<T>) on IObservable<T> in namespace System, so UniRx cannot declare them as
// extensions without making files that import both System and UniRx ambiguous; they are instance methods here.
using System;

namespace UniRx
{
    public sealed class StandInObservable<T> : IObservable<T>
    {
        private readonly IObservable<T> _source;

        internal StandInObservable(IObservable<T> source)
        {
            _source = source;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _source.Subscribe(observer);
        }

        public IDisposable Subscribe()
        {
            return _source.Subscribe(_ => { });
        }

        public IDisposable Subscribe(Action<T> onNext)
        {
            return _source.Subscribe(onNext);
        }
    }
}
