/*
 * Loads a small semicolon-separated CSV into a ConfigTable subclass and reads typed cells from it:
 * ids, ints, floats, dates, time spans, flag enums, ranges and key-value lists. It also checks
 * that parse and validation failures name the table, the row and the column. ItemsTable supplies
 * the required headers and one validation rule. Load feeds CsvUtils output plus a file name into
 * LoadData, and that file name appears in every message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRARITEC.Generic;
using DRARITEC.Generic.Config;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Generic
{
    public class ConfigTableTests
    {
        [Flags]
        public enum Colors { Red = 1, Green = 2, Blue = 4 }

        private class ItemsTable : ConfigTable
        {
            /// <summary>
            /// These names are lowercase while the CSV has "Id;Count", so the header check ignores
            /// case. The missing-header error reports the name uppercased.
            /// </summary>
            protected override string[] HeaderToValidate { get { return new[] { "id", "count" }; } }

            public bool CountIsValid(int row)
            {
                // Applies the PositiveInt rule to column 1 (Count) of the given row. Failures go
                // to ValidationFailed, and the method returns false.
                return Validation(row, 1, ValidatePositiveInt);
            }
        }

        /// <summary>
        /// The weight uses a comma decimal. The second data row has only two cells, so its later
        /// columns are out of range.
        /// </summary>
        private const string Csv =
            "Id;Count;Weight;Date;Span;Color;Range;FRange;Props\n" +
            "Sword;3;1,5;44927;0.75;Red|Blue;5-1;0.5-2;a=1, B = 2\n" +
            "Shield;-4\n";

        private static ItemsTable Load(string csv)
        {
            var table = new ItemsTable();
            table.LoadData(CsvUtils.LoadTable(new StringReader(csv)), new[] { "items.csv" });
            return table;
        }

        [Fact]
        public void CsvTableGivesTypedCellsAndNamedErrors()
        {
            var t = Load(Csv);

            Assert.True(t.Validate());
            // The id is lowercased, so "Sword" equals "sword".
            Assert.Equal(new StringID("sword"), t.GetID(0, 0));
            Assert.Equal(3, t.GetInt(0, 1));
            Assert.Equal(1.5f, t.GetFloat(0, 2));
            Assert.Equal(new DateTime(2023, 1, 1, 0, 0, 0, DateTimeKind.Utc), t.GetDate(0, 3));
            // 0.75 is read as a fraction of a day: 0.75 × 24 = 18 hours.
            Assert.Equal(TimeSpan.FromHours(18), t.GetTimeSpan(0, 4));
            Assert.Equal(Colors.Red | Colors.Blue, t.GetEnum<Colors>(0, 5));
            // "5-1" gives Lower 1, so the bounds come back ordered.
            Assert.Equal(1, t.GetRange(0, 6).Lower);
            Assert.Equal(2f, t.GetFloatRange(0, 7).Upper);
            // Keys are trimmed and lowercased (" B " becomes "b"), and each key maps to a list of
            // values.
            Assert.Equal("2", t.GetKeyValueList(0, 8)["b"][0]);

            var e = Assert.Throws<ConfigValidationException>(() => t.GetInt(0, 0));
            // Rows in messages count the header and start at 1, so data row 0 is row 2. Column 0
            // is letter A.
            Assert.StartsWith("Table items.csv cell [2, A] value 'Sword' : Can't parse as Integer", e.Message);
        }

        [Fact]
        public void FailuresAreReportedWithTheirPlace()
        {
            var t = Load(Csv);
            var failures = new List<string>();
            t.ValidationFailed += (table, row, col, msg) => failures.Add(ConfigValidationMessage.Format(table, row, col, msg));

            Assert.True(t.CountIsValid(0));
            Assert.False(t.CountIsValid(1));
            // Row 2 does not exist. It is reported as row 4 with no value part.
            Assert.False(t.CountIsValid(2));
            Assert.Equal(new[]
            {
                "Table items.csv cell [3, B] value '-4' : Can't validate as PositiveInt",
                "Table items.csv cell [4, B] : Out of table range"
            }, failures);

            Assert.Equal("Table items.csv row 3 : Validation failed", ConfigValidationMessage.Format(t, 1));
            // The Shield row has no sixth cell. ShortMessage is the message without the table and
            // cell prefix.
            Assert.Equal("Out of table range", Assert.Throws<ConfigValidationException>(() => t.GetString(1, 5)).ShortMessage);
            Assert.Contains("Can't parse as enum Colors", Assert.Throws<ConfigValidationException>(() => t.GetEnum<Colors>(0, 0)).Message);

            // Without a Count column, Validate throws instead of returning false.
            var noCount = Load("Id;Weight\nSword;1");
            var e = Assert.Throws<ConfigValidationException>(() => noCount.Validate());
            Assert.Equal("Table items.csv : Headers are not valid! Missing value COUNT!", e.Message);
        }
    }
}
