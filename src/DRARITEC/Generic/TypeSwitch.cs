using System;

namespace DRARITEC.Generic
{
	/// <summary>
	/// TypeSwitch эмулирует выбор типа, аналогично выбору строки с помощью switch.
	/// Варианты строятся методами Case и Default и передаются в Do.
	/// </summary>
	internal static class TypeSwitch
	{
		public class CaseInfo
		{
			public bool IsDefault { get; set; }
			public Type Target { get; set; }
			public Action<object> Action { get; set; }
		}

		public static void Do(object source, params CaseInfo[] cases)
		{
			// The first matching case wins, so list derived types before base types and put
			// Default last. With no match nothing runs.
			foreach (var entry in cases)
			{
				// IsAssignableFrom lets a case for a base class or interface also match derived
				// types.
				if (entry.IsDefault || entry.Target.IsAssignableFrom(source as Type ?? source.GetType()))
				{
					// The action receives the value passed to Do: a Type, or an instance whose type is matched.
					entry.Action(source);
					break;
				}
			}
		}

		public static CaseInfo Case<T>(Action action)
		{
			return new CaseInfo()
			{
				Action = x => action(),
				Target = typeof(T)
			};
		}

		public static CaseInfo Case<T>(Action<T> action)
		{
			return new CaseInfo()
			{
				Action = (x) => action((T)x),
				Target = typeof(T)
			};
		}

		public static CaseInfo Default(Action action)
		{
			return new CaseInfo()
			{
				Action = x => action(),
				IsDefault = true
			};
		}
	}
}
