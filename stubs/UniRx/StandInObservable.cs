// Part of the UniRx stand-in (not a UniRx API): what its operators return. System.Reactive already puts
// Subscribe() and Subscribe(Action<T>) on IObservable<T> in namespace System, so UniRx cannot declare them as
// extensions without making files that import both System and UniRx ambiguous; they are instance methods here.
// It is an Rx ObservableBase, so Rx operators such as Concat pass on its errors, which then throw to the caller
// as UniRx does when no OnError handler is given.
using System;
using System.Reactive;

namespace UniRx
{
    public sealed class StandInObservable<T> : ObservableBase<T>
    {
        private readonly IObservable<T> _source;

        internal StandInObservable(IObservable<T> source)
        {
            _source = source;
        }

        protected override IDisposable SubscribeCore(IObserver<T> observer)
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
