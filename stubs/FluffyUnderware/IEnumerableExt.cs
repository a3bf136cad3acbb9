// Stand-in for FluffyUnderware DevTools' IEnumerable extensions: ForEach runs the action on each item.
using System;
using System.Collections.Generic;

namespace FluffyUnderware.DevTools.Extensions
{
    public static class IEnumerableExt
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }
    }
}
