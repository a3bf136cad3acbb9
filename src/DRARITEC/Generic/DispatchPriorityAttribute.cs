/*
 * Sets the order in which PriorityDispatch runs a handler method: lower values run first, and
 * unmarked methods count as 0.
 */
using System;

namespace DRARITEC.Generic
{
	[AttributeUsage(
		AttributeTargets.Method
		| AttributeTargets.Delegate,
		AllowMultiple = false)]
	public class DispatchPriorityAttribute : Attribute
	{
		public int Priority { get; private set; }

		public DispatchPriorityAttribute(int priority)
		{
			Priority = priority;
		}
	}
}
