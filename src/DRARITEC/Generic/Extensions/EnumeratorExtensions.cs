/*
 * Drives an enumerator to its end, handing each current item to an optional action or, with none,
 * only advancing it for the effects of MoveNext. The enumerator is left at its end and is neither
 * reset nor disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DRARITEC.Generic.Extensions
{
    public static class EnumeratorExtensions
    {
        public static void Enumerate(this IEnumerator it, Action<object> action = null)
        {
            if (action != null)
                while (it.MoveNext())
                    action(it.Current);
            else
                while (it.MoveNext()) ;
        }

        public static void Enumerate<T>(this IEnumerator<T> it, Action<T> action = null)
        {
            if (action != null)
                while (it.MoveNext())
                    action(it.Current);
            else
                while (it.MoveNext()) ;
        }
    }
}
