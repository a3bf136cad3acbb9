/*
 * Interns strings case- and whitespace-insensitively: every StringID built from text whose
 * invariant lowercase, trimmed form matches shares one Entry from a static registry, so equality,
 * inequality and hashing are reference checks on that Entry rather than string comparisons.
 * Entries are never removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Object = UnityEngine.Object;

namespace DRARITEC.Generic
{
	/// <summary> Struct for fast string comparing and accessing.</summary>
	public struct StringID : IEquatable<StringID>, IComparable<StringID>
	{
		private class Entry
		{
			public string OrigStr;
			public string LowcaseStr;
		}
		
		private static readonly Dictionary<string, Entry> Registry = new Dictionary<string, Entry>();
		private static readonly Entry NullEntry = new Entry() { OrigStr = "", LowcaseStr = "" };

		private readonly Entry _id;

		static StringID()
		{
			// The empty key maps to NullEntry, so null, "" and whitespace-only text all produce
			// IDs for which IsEmpty is true.
			Registry[""] = NullEntry;
		}
		
		public StringID(string str)
		{
			var low = str != null ? str.ToLower(CultureInfo.InvariantCulture).Trim() : "";
			// Only the first spelling registered is kept: after StringID("Foo"), StringID(" FOO")
			// is equal to it and ToString returns "Foo".
			if (!Registry.TryGetValue(low, out _id))
				Registry[low] = this._id = new Entry() { OrigStr = str, LowcaseStr = low };
		}

		public override int GetHashCode()
		{
			// Entry does not override GetHashCode, so this is the identity hash of the shared
			// Entry, in line with reference equality.
			return _id.GetHashCode();
		}

		public bool IsEmpty()
		{
			return ReferenceEquals(_id, NullEntry);
		}
		
		public bool IsNotEmpty()
		{
			return ReferenceEquals(_id, NullEntry) == false;
		}
		
		public bool Equals(StringID other)
		{
			return ReferenceEquals(_id, other._id);
		}

		public override bool Equals(object other)
		{
			return other is StringID && ReferenceEquals(_id, ((StringID)other)._id);
		}

		public static bool operator == (StringID id1, StringID id2)
		{
			return ReferenceEquals(id1._id, id2._id);
		}

		public static bool operator != (StringID id1, StringID id2)
		{
			return ReferenceEquals(id1._id, id2._id) == false;
		}

		public int CompareTo(StringID other)
		{
			return string.Compare(_id.LowcaseStr, other._id.LowcaseStr, StringComparison.OrdinalIgnoreCase);
		}
		
		public override string ToString()
		{
			return _id.OrigStr;
		}

		public string ToLowcaseString()
		{
			return _id.LowcaseStr;
		}
		
		public static implicit operator StringID(string str)
		{
			return new StringID(str);
		}

		public static implicit operator string(StringID id)
		{
			return id._id.OrigStr;
		}

		// Debug

		public static int RegistrySize()
		{
			return Registry.Count;
		}
	}
}
