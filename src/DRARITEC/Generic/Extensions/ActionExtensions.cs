using System;

namespace DRARITEC.Generic.Extensions
{
    public static class ActionExtensions
    {
        public static Action CombineWith(this Action action, Action actionToComposeWith)
        {
            // Both delegates are captured as they are now; a null one makes the combined action
            // throw when it is invoked, not here.
            return () =>
            {
                // Order is fixed: the first action runs before the second, and if it throws the
                // second never runs.
                action();
                actionToComposeWith();
            };
        }

        /// <summary>
        /// Invokes the action only if it is non-null
        /// </summary>
        /// <param name="evt">The action the invoke</param>
        public static void Dispatch(this Action evt)
        {
            // Copying to the parameter means the null check and the call see the same delegate,
            // even if the event field changes meanwhile.
            if (evt != null)
                evt();
        }

        /// <summary>
        /// Invokes the action only if it is non-null
        /// </summary>
        /// <param name="evt">The action the invoke</param>
        /// <param name="arg0">An action parameter</param>
        public static void Dispatch<T>(this Action<T> evt, T arg0)
        {
            if (evt != null)
                evt(arg0);
        }

        /// <summary>
        /// Invokes the action only if it is non-null
        /// </summary>
        /// <param name="evt">The action the invoke</param>
        /// <param name="arg0">Payload 0</param>
        /// <param name="arg1">Payload 1</param>
        public static void Dispatch<T, TA>(this Action<T, TA> evt, T arg0, TA arg1)
        {
            if (evt != null)
                evt(arg0, arg1);
        }

        /// <summary>
        /// Invokes the action only if it is non-null
        /// </summary>
        /// <param name="evt">The action the invoke</param>
        /// <param name="arg0">Payload 0</param>
        /// <param name="arg1">Payload 1</param>
        /// <param name="arg2">Payload 2</param>
        public static void Dispatch<T, TA0, TA1>(this Action<T, TA0, TA1> evt, T arg0, TA0 arg1, TA1 arg2)
        {
            if (evt != null)
                evt(arg0, arg1, arg2);
        }
    }
}
