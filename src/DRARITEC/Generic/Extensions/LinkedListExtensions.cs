/*
 * Lazily removes and yields each value matching the predicate; stopping enumeration early leaves
 * later matches in the list.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Generic.Extensions
{
    public static class LinkedListExtensions
    {
        public static IEnumerable<T> Fetch<T>(this LinkedList<T> list, Predicate<T> pred) {
            var maybeNode = list.First;
            while (maybeNode != null) {
                var node = maybeNode;
                // Read before Remove, which detaches the node and leaves its Next null.
                var nextMaybeNode = node.Next;
                if (pred(node.Value)) {
                    list.Remove(node);
                    yield return node.Value;
                }
                maybeNode = nextMaybeNode;
            }
        }
    }
}
