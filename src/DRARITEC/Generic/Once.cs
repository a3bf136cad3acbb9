/*
 * Wraps a handler so that it detaches itself when it first runs. The wrapper passes itself to
 * evtRemove, typically a lambda that unsubscribes it from an event, then clears its captured
 * reference and calls the wrapped action with the same arguments.
 */
using System;


namespace DRARITEC.Generic
{
    public static class Once
    {
        public static Action Action
        (
            Action<Action> evtRemove,
            Action action
        )
        {
            Action wrapper = null;
            wrapper = () =>
            {
                // Removal comes before the action, so an exception from the action still leaves
                // the wrapper unsubscribed, and an event raised again inside the action does not
                // reach it.
                evtRemove(wrapper);
                // After this a direct second call would pass null to evtRemove and still run the
                // action.
                wrapper = null;
                action();
            };

            return wrapper;
        }

        public static Action<T> Action<T>
        (
            Action<Action<T>> evtRemove,
            Action<T> action
        )
        {
            Action<T> wrapper = null;
            wrapper = x =>
            {
                evtRemove(wrapper);
                wrapper = null;
                action(x);
            };
            return wrapper;
        }

        public static Action<T1, T2> Action<T1, T2>
        (
            Action<Action<T1, T2>> evtRemove,
            Action<T1, T2> action
        )
        {
            Action<T1, T2> wrapper = null;
            wrapper = (x1, x2) =>
            {
                evtRemove(wrapper);
                wrapper = null;
                action(x1, x2);
            };
            return wrapper;
        }

        public static Action<T1, T2, T3> Action<T1, T2, T3>
        (
            Action<Action<T1, T2, T3>> evtRemove,
            Action<T1, T2, T3> action
        )
        {
            Action<T1, T2, T3> wrapper = null;
            wrapper = (x1, x2, x3) =>
            {
                evtRemove(wrapper);
                wrapper = null;
                action(x1, x2, x3);
            };
            return wrapper;
        }
    }
}
