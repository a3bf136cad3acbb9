/*
 * Wraps one arbitrary value, created through Break.With and read back through Value.
 */
namespace DRARITEC.Generic.Routines
{
	public class Break
	{
		private object _value;

		public object Value
		{
			get { return _value; }
		}

		public static Break With(object value)
		{
			return new Break
			{
				_value = value
			};
		}
	}
}
