namespace DRARITEC.Generic
{
	/// <summary> Contains 2 objects each of which may be any type. </summary>
	public class DraritecTuple<T1, T2>
	{
		/// <summary>
		/// Setters are private, so a tuple is fixed once built. Weighted picks in RandomUtils read
		/// Second as the weight.
		/// </summary>
		public T1 First { get; private set; }
		public T2 Second { get; private set; }
		
		/// <summary>
		/// Leaves both items at their defaults, for example null and 0.
		/// </summary>
		public DraritecTuple()
		{
			this.First = default(T1);
			this.Second = default(T2);
		}

		public DraritecTuple(T1 item1, T2 item2)
		{
			this.First = item1;
			this.Second = item2;
		}
	}
	
	/// <summary> Contains 3 objects each of which may be any type. </summary>
	public class DraritecTuple<T1, T2, T3>
	{
		public T1 First { get; private set; }
		public T2 Second { get; private set; }
		public T3 Third { get; private set; }
		
		public DraritecTuple()
		{
			First = default(T1);
			Second = default(T2);
			Third = default(T3);
		}

		public DraritecTuple(T1 item1, T2 item2, T3 item3)
		{
			First = item1;
			Second = item2;
			Third = item3;
		}
	}
	
	/// <summary> Static class for create tuples via 'DraritecTuple.New()'. </summary>
	public static class DraritecTuple
	{
		/// <summary> Shortcut for create tuple. </summary>
		public static DraritecTuple<T1, T2> New<T1, T2>(T1 item1, T2 item2)
		{
			// Type arguments are inferred from the items: New("a", 3) gives DraritecTuple<string,
			// int>.
			return new DraritecTuple<T1, T2>(item1, item2);
		}
		
		/// <summary> Shortcut for create tuple. </summary>
		public static DraritecTuple<T1, T2, T3> New<T1, T2, T3>(T1 item1, T2 item2, T3 item3)
		{
			return new DraritecTuple<T1, T2, T3>(item1, item2, item3);
		}
	}
}
