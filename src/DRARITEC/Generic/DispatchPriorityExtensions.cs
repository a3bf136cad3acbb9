/*
 * Invokes the handlers of a multicast delegate in order of the DispatchPriorityAttribute on their
 * methods, lower values first, with ties kept in subscription order. If no handler carries the
 * attribute, the Action overloads invoke the delegate as it is, and the Func overloads walk its
 * invocation list. The Func overloads stop at the first handler that returns true and report
 * whether any did; a null delegate gives false. Calls go through DynamicInvoke, so a handler's
 * exception arrives wrapped in a TargetInvocationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRARITEC.Generic.Monads;


namespace DRARITEC.Generic
{
	public static class DispatchPriorityExtensions
	{
		private const int DefaultPriority = 0;

		public static void PriorityDispatch(this Action action)
		{
			PriorityDispatchImpl(action);
		}

		public static void PriorityDispatch<T>(this Action<T> action, T arg)
		{
			PriorityDispatchImpl(action, arg);
		}

		public static void PriorityDispatch<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
		{
			PriorityDispatchImpl(action, arg1, arg2);
		}

		public static bool PriorityDispatch(this Func<bool> func)
		{
			return PriorityChainedDispatchImpl(func);
		}

		public static bool PriorityDispatch<T>(this Func<T, bool> func, T arg)
		{
			return PriorityChainedDispatchImpl(func, arg);
		}
		
		private static void PriorityDispatchImpl(MulticastDelegate multicastDelegate, params object[] args)
		{
			if (multicastDelegate == null)
				return;

			IEnumerable<Delegate> delegates = TrySortDelegates(multicastDelegate);
			if (delegates != null)
			{
				delegates.ForEach(x => x.DynamicInvoke(args));
			}
			else
			{
				multicastDelegate.DynamicInvoke(args);
			}
		}

		private static bool PriorityChainedDispatchImpl(MulticastDelegate multicastDelegate, params object[] args)
		{
			if (multicastDelegate == null)
				return false;

			var delegates = TrySortDelegates(multicastDelegate);
			if (delegates == null)
				delegates = multicastDelegate.GetInvocationList();

			foreach (var d in delegates)
			{
				if ((bool) d.DynamicInvoke(args))
					return true;
			}

			return false;
		}

		private static IEnumerable<Delegate> TrySortDelegates(MulticastDelegate multicastDelegate)
		{
			var delegates = multicastDelegate.GetInvocationList();
			// Only attributes declared directly on each handler method are checked; if none has
			// one, null tells the callers to keep plain order.
			if (delegates.Any(x => x.Method.GetCustomAttributes(typeof(DispatchPriorityAttribute), false).Any()))
			{
				var idx = 0;
				var priorities =
					delegates
						.Select(x => {
							var priorityAttribute =
								x.Method.GetCustomAttributes(typeof(DispatchPriorityAttribute), false).FirstOrDefault() as DispatchPriorityAttribute;

							var priority = priorityAttribute != null ? priorityAttribute.Priority : DefaultPriority;

							// idx records each handler's subscription position so the sort can
							// break ties, since List.Sort is not stable. Example: A unmarked, B at
							// -1, C at 0 runs B, A, C.
							return new KeyValuePair<Delegate, KeyValuePair<int, int>>(x, new KeyValuePair<int, int>(priority, idx++));
						})
						.ToList();

				priorities.Sort(
					(a, b) =>
					{
						var compareResult = a.Value.Key.CompareTo(b.Value.Key);
						if (compareResult != 0)
							return compareResult;
						
						return a.Value.Value.CompareTo(b.Value.Value);
					});

				return priorities.Select(x => x.Key);
			}

			return null;
		}
	}
}
