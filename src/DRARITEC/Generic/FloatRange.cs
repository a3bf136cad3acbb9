using System;
using DRARITEC.Generic.Extensions;
using System.Xml.Schema;

namespace DRARITEC.Generic {
	/// <summary>
	/// Structure describes a range of floating point values
	/// </summary>
	[Serializable]
	public class FloatRange : System.Xml.Serialization.IXmlSerializable
	{
		float _lower;
		float _upper;
		
		public float Lower { get { return _lower; } }
		public float Upper { get { return _upper; } }

		public float Middle { get { return (_lower + _upper) * 0.5f; } }
		public float Distance { get { return _upper - _lower; } }

		/// <summary>
		/// Create range (0~0)
		/// </summary>
		public FloatRange() {}

		/// <summary>
		/// Create in range<param name="lower", param name"upper">.
		/// If lower > higher -- it swaps lower and upper bounds.
		/// </summary>
		/// <param name="lower">lower boundary</param>
		/// <param name="upper">upper boundary</param>
		public FloatRange(float lower, float upper) {
			// Swapping keeps _lower <= _upper, and the other members rely on that.
			if (upper <= lower) {
				_lower = upper;
				_upper = lower;
			} else {
				_lower = lower;
				_upper = upper;
			}
		}

		public FloatRange(FloatRange r) { 
			_lower = r.Lower;
			_upper = r.Upper; 
		}

		/// <summary>
		/// Interpolate from lower bound to upper bound
		/// </summary>
		/// <param name="t">[0..1] parameter to lerp</param>
		/// <returns>Interpolated value</returns>
		public float Lerp (float t) { 
			// t is not clamped, so values outside 0..1 extrapolate. Example: for (2;6), Lerp(1.5)
			// gives 8.
			return (_upper - _lower) * t + _lower; 
		}

		/// <summary>
		/// Return random number between <see cref="Lower"/> and <see cref="Upper"/> bounds
		/// </summary>
		/// <returns>Random value</returns>
		public float GetRandom() {
			if (_lower == _upper)
				return _lower;

			return RandomUtils.Range(_lower, _upper);
		}

		public float GetRandom(Random random) {
			if (_lower == _upper)
				return _lower;
			
			return random.Range(_lower, _upper);
		}

		/// <summary>
		/// Check if given value is inside range
		/// </summary>
		/// <param name="v">value to test</param>
		/// <returns>Returns true if value <paramref name="v"/> is in this range</returns>
		public bool Contains(float v) { 
			return (v >= _lower && v <= _upper); 
		}

		/// <summary>
		/// Check if this range intersects specified range
		/// </summary>
		/// <param name="range">a range to test intersection</param>
		/// <returns>Returns true if <paramref name="range"/> intersects this range</returns>
		public bool Intersect(FloatRange range) {
			// Both bounds are inclusive, so ranges that only touch still count as intersecting.
			return (Upper >= range.Lower && range.Upper >= Lower);
		}

 		/// <summary>
 		/// Method clamps a value to this range
 		/// </summary>
 		/// <param name="v">a value to clamp</param>
 		/// <returns>Returns clamped value</returns>
 		public float Clamp (float v) {
			if (v < _lower) {
				return _lower;
			} else if (v > _upper) {
				return _upper;
			} else {
				return v;
			}
		}

		public override string ToString()
		{
			return string.Format("({0};{1})", _lower, _upper);
		}

		public override bool Equals(object obj)
		{
			// A non-FloatRange argument gives null here, so it is not equal.
			var r = obj as FloatRange;
			if (r == null)
				return false;
			return _lower == r.Lower && _upper == r.Upper;
		}

		public override int GetHashCode()
		{
			// Truncating to int makes ranges within the same whole numbers collide, which is
			// allowed because Equals still separates them.
			return (int)Lower ^ (int)Upper;
		}

		public static FloatRange Parse(string str)
		{
			// Remove brackets
			str = str.Trim('(', ')');
			// Either ';' or '-' is accepted as the separator. With '-', a negative bound splits
			// into extra parts and throws FormatException.
			var bounds =
				str.IndexOf(';') != -1
					? str.Split(';')
					: str.Split('-');
			
			if (bounds.Length == 1)
			{
				// A single value is parsed as an int, so "2.5" alone fails even though two-bound
				// forms accept floats.
				return new FloatRange(int.Parse(bounds[0]), int.Parse(bounds[0]));
			}
			
			if (bounds.Length != 2)
			{
				throw new FormatException();
			}
			
			return new FloatRange(bounds[0].ToFloat(), bounds[1].ToFloat());
		}

		public static bool operator==(FloatRange left, FloatRange right) {
			return Equals(left, right);
		}

		public static bool operator!=(FloatRange left, FloatRange right) {
			return !Equals(left, right);
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			var range = Parse(reader.ReadElementContentAsString());
			_lower = range.Lower;
			_upper = range.Upper;
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			// Writes the same "(lower;upper)" form that Parse reads back.
			writer.WriteString(ToString());
		}
	}
}
