// Stand-in for UniRx's Observable: the Rx core is handed on to System.Reactive; the frame and game-time
// operators wait on the engine stand-in's frames (EngineDriver.FrameUpdate) and Time.time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// Each subscription made through When adds a (due, fire) entry to one shared pending list, and
    /// disposing the subscription removes that entry. On every driver frame, Tick walks a copy of
    /// the list and skips entries removed meanwhile. It fires each due entry once, removing it
    /// first, and logs any exception so the remaining entries still run. A driver reset drops every
    /// pending entry.
    /// </summary>
    public static class Observable
    {
        private static readonly List<(Func<bool> due, Action fire)> _pending = new List<(Func<bool> due, Action fire)>();

        static Observable()
        {
            EngineDriver.FrameUpdate += Tick;
            EngineDriver.Resetting += _pending.Clear;
        }

        public static StandInObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new StandInObservable<T>(System.Reactive.Linq.Observable.Create(subscribe));
        }

        /// <summary>
        /// frameCountType is ignored here, while UniRx waits for the kind of frame it names.
        /// </summary>
        public static StandInObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update)
        {
            return AfterFrames(1, default(Unit));
        }

        public static StandInObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return AfterFrames(dueTimeFrameCount, 0L);
        }

        /// <summary>Emits 0 and completes once dueTime of game time has passed.</summary>
        public static StandInObservable<long> Timer(TimeSpan dueTime)
        {
            return When(() =>
            {
                var at = Time.time + (float)dueTime.TotalSeconds;
                return () => Time.time >= at;
            }, 0L);
        }

        public static StandInObservable<T> Concat<T>(this IObservable<T> first, IObservable<T> second)
        {
            return new StandInObservable<T>(System.Reactive.Linq.Observable.Concat(first, second));
        }

        public static StandInObservable<T> Concat<T>(this IEnumerable<IObservable<T>> sources)
        {
            return new StandInObservable<T>(System.Reactive.Linq.Observable.Concat(sources));
        }

        public static StandInObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
        {
            return new StandInObservable<T>(System.Reactive.Linq.Observable.Do(source, _ => { }, onCompleted));
        }

        /// <summary>The stand-in runs on one thread, the driver's, so notifications already arrive on it.</summary>
        public static StandInObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return new StandInObservable<T>(source);
        }

        /// <summary>Emits the operation and completes once it is done.</summary>
        public static StandInObservable<AsyncOperation> AsObservable(this AsyncOperation operation)
        {
            return Create<AsyncOperation>(observer =>
            {
                Action<AsyncOperation> done = op =>
                {
                    observer.OnNext(op);
                    observer.OnCompleted();
                };
                if (operation.isDone)
                    done(operation);
                else
                    operation.completed += done;
                return System.Reactive.Disposables.Disposable.Create(() => operation.completed -= done);
            });
        }

        private static StandInObservable<T> AfterFrames<T>(int frames, T value)
        {
            return When(() =>
            {
                var at = Time.frameCount + frames;
                return () => Time.frameCount >= at;
            }, value);
        }

        /// <summary>On each subscription, makeDue gives the condition that the driver's frames wait for.</summary>
        private static StandInObservable<T> When<T>(Func<Func<bool>> makeDue, T value)
        {
            return Create<T>(observer =>
            {
                var entry = (makeDue(), (Action)(() =>
                {
                    observer.OnNext(value);
                    observer.OnCompleted();
                }));
                _pending.Add(entry);
                return System.Reactive.Disposables.Disposable.Create(() => _pending.Remove(entry));
            });
        }

        private static void Tick()
        {
            foreach (var entry in _pending.ToList())
            {
                if (!_pending.Contains(entry) || !entry.due())
                    continue;
                _pending.Remove(entry);
                try
                {
                    entry.fire();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
