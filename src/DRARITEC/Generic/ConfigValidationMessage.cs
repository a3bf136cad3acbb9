/*
 * Builds a one-line validation error for a config table: the table's readable name, a
 * spreadsheet-style cell or row, the cell's value when table.CheckCell accepts the coordinates,
 * then msg or "Validation failed".
 */
using System.Text;
using DRARITEC.Generic.Config;

namespace DRARITEC.Generic
{
	public static class ConfigValidationMessage
	{
		private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		
		public static string Format(IConfigTable table, int row = -1, int column = -1, string msg = null)
		{
			var testMsg = new StringBuilder();
			testMsg.Colorify("Table ").Colorify(table.ReadableName);
			
			// A column is shown only together with a row; a row alone gives " row N", and neither
			// gives no position.
			if (row >= 0 && column >= 0) {
                testMsg.Colorify(" cell [")
                    .Colorify(Row(row))
                    .Colorify(", ")
                    .Colorify(Column(column))
                    .Append("]");
			}
			else if (row >= 0) {
					testMsg.Colorify(" row ").Colorify(Row(row));
			}

			if (table.CheckCell(row, column)) {
                testMsg.Colorify(" value '").Colorify(table.GetString(row, column)).Append("'");
			}
				
			testMsg.Append(" : ").Append(msg ?? "Validation failed");
			
			return testMsg.ToString();
		}
		
		private static StringBuilder Colorify(this StringBuilder sb, string str)
		{
            return sb.Append(str);
        }
		
		/// <summary>
		/// Zero-based index to letters with no zero digit: 0 is A, 25 is Z, 26 is AA. Example 27:
		/// 27 % 26 = 1 gives "B" and column becomes 27 / 26 - 1 = 0; then 0 gives "A", so the
		/// result is "AB", and column becomes -1, which ends the loop.
		/// </summary>
		private static string Column(int column)
		{
			var str = "";
			do {
				var ch = column % Alphabet.Length;
				str = Alphabet[ch] + str;
				column = column / Alphabet.Length - 1;
			} while (column >= 0);

			return str;
		}

		private static string Row(int row)
		{
			// Zero-based row 0 prints as "2".
			return (row + 2).ToString();
		}
	}
}
