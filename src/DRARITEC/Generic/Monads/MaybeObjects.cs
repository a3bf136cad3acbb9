namespace DRARITEC.Generic.Monads
{
    /// <summary>
    /// Extension methods for any objects to deal with nullable type. Provides "map", "if" and "elvis" methods.
    /// Follows Maybe Monad encapsulation approach.
    /// https://stackoverflow.com/questions/367523/how-to-elegantly-check-for-null-in-c-and-avoid-the-null-checking-pyramid-of-doom
    /// </summary>
    public static class MaybeObjects
    {
        /// <summary>
        /// This method passes <see cref="source"/> to guarded <see cref="Do{TSource}"/> method body. The method body
        /// operates on source and returns it. 
        /// </summary>
        /// <typeparam name="TSource">Type of guarded value</typeparam>
        /// <param name="source">Guarded value</param>
        /// <param name="action">An action to perform with the guarded value</param>
        /// <returns>A guarded value. Can be null.</returns>
        public static TSource Do<TSource>(this TSource source, System.Action<TSource> action) where TSource : class
        {
            // The action runs only for a non-null source; the same reference is returned either
            // way for chaining.
            if (source != null)
                action(source);
            return source;
        }

        /// <summary>
        /// This method passes <see cref="source"/> to guarded <see cref="Return{TSource,TResult}"/> method body. The method body
        /// transforms value of type <see cref="TSource"/> to <see cref="TResult"/>. If the guarded value is null the method body
        /// returns default value of <see cref="TResult"/>.
        /// </summary>
        /// <typeparam name="TSource">Type of the source value</typeparam>
        /// <typeparam name="TResult">Type of the transformed value</typeparam>
        /// <param name="source">Guarded valued</param>
        /// <param name="func">User defined function which transforms source to TResult</param>
        /// <param name="defaultValue">A value of type <see cref="TResult"/> to return when guarded value is null</param>
        /// <returns>Transformed value of <see cref="TResult"/> or defaultValue when source is null</returns>
        public static TResult Return<TSource, TResult>(this TSource source, System.Func<TSource, TResult> func,
            TResult defaultValue = default(TResult)) where TSource : class
        {
            // func is never called on null, so it need not check its argument; the default covers
            // that case.
            return source != null ? func(source) : defaultValue;
        }

        /// <summary>
        /// This method passes <see cref="source"/> to guarded <see cref="If{TSource}"/> method body. The method body
        /// checks predicate if passed source meet some conditions.
        /// </summary>
        /// <typeparam name="TSource">Type of the source value</typeparam>
        /// <param name="source">Guarded valued to examine</param>
        /// <param name="condition">User defined predicate which checks the value</param>
        /// <param name="defaultValue">A default value of the given type or null</param>
        /// <returns>Source value if it meets condition or null</returns>
        public static TSource If<TSource>(this TSource source, System.Func<TSource, bool> condition, TSource defaultValue = null)
            where TSource : class
        {
            // The condition is never evaluated for null; a failed condition yields defaultValue,
            // which is null unless given.
            return (source != null && condition(source) ? source : defaultValue);
        }

        /// <summary>
        /// This method passes <see cref="source"/> to guarded <see cref="Recover{TInput}"/> method body. The method body
        /// returns given input or default value produced by passed action.
        /// </summary>
        /// <typeparam name="TInput">Type of the input value</typeparam>
        /// <param name="source">Guarded valued to examine</param>
        /// <param name="action">User defined function which returns default of given type when the input is null </param>
        /// <returns>Guarded value or default value when source is null</returns>
        public static TInput Recover<TInput>(this TInput source, System.Func<TInput> action) where TInput : class
        {
            // The factory is called only when the source is null, so costly fallbacks are built
            // lazily.
            return source ?? action();
        }
        
        /// <summary>
        /// Tries to cast value into given type otherwise returns default value
        /// </summary>
        /// <param name="source">Value to cast</param>
        /// <typeparam name="TResult">Type of expected result</typeparam>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Value of <see cref="TResult"/> type or default value</returns>
        public static TResult ToType<TResult>(this object source, TResult defaultValue = default(TResult))
            where TResult : class
        {
            // A null source fails the is test and yields defaultValue, as does any value of an
            // unrelated type.
            return source is TResult ? (TResult) source : defaultValue;
        }
    }
}
