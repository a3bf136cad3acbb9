/*
 * Holds a string table whose first row is treated as a header and whose remaining rows are data,
 * and offers typed readers and validators over its cells. LoadData must run before any accessor,
 * because every reader indexes _table directly. Typed getters such as GetInt or GetDate turn index
 * and format failures into ConfigValidationException. The Validation helpers run a predicate on
 * one cell and report failures through the ValidationFailed event instead of throwing. Derived
 * classes can override Validate and Process, set HeaderToValidate to require columns, and pass the
 * protected validators as predicates.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DRARITEC.Generic.Extensions;
using DRARITEC.Generic.Monads;
using UnityEngine;

#endregion

namespace DRARITEC.Generic.Config
{
    public abstract class ConfigTable : IConfigTable
    {

        #region Protected fields

        /// <summary>
        /// Data rows only, without the header row; rows may differ in length, so column bounds are
        /// checked per row.
        /// </summary>
        protected string[][] _table;
        /// <summary>
        /// First row of the loaded table; an empty array when LoadData received an empty table.
        /// </summary>
        protected string[] _header;
        /// <summary>
        /// Column names that must appear in the header, or null to skip the check; entries must be
        /// lowercase to match, because ValidateHeader compares them against the lowercased header.
        /// </summary>
        protected virtual string[] HeaderToValidate { get; set; }

        #endregion

        #region Constructors

        protected ConfigTable()
        {
        }

        #endregion
        #region Properties

        public int RowsCount { get; protected set; }
        public int ColumnsCount { get; protected set; }

        public string Type
        {
            get { return GetType().ToString(); }
        }

        /// <summary>
        /// Lists the source files separated by commas, for example "a.csv, b.csv"; the text is
        /// empty when no files were given.
        /// </summary>
        public string ReadableName
        {
            get { return string.Join(", ", SourceFiles.ToArray()); }
        }

        /// <summary>
        /// Returns a new list over the stored row arrays; the inner arrays are shared, so editing a
        /// row's cells changes the table itself.
        /// </summary>
        public IEnumerable<string[]> Rows
        {
            get { return _table.ToList(); }
        }

        public string[] Header
        {
            get { return _header; }
        }
        #endregion
        #region IConfig implementation

        public event Action<IConfigTable, int, int, string> ValidationFailed;

        /// <summary>
        /// Splits stringTable into header and data: for a three-row input the header is row 0 and
        /// RowsCount is 2. A single row leaves no data, and an empty input leaves both header and
        /// data empty. A null sourceFiles becomes an empty list.
        /// </summary>
        public virtual void LoadData(string[][] stringTable, IEnumerable<string> sourceFiles)
        {
            _header = stringTable.Length != 0 ? stringTable[0] : new string[0];
            _table = stringTable.Length > 1 ? stringTable.Skip(1).ToArray() : new string[0][];
            _sourceFiles = sourceFiles != null ? sourceFiles.ToArray() : new string[0];

            RowsCount = _table.Length;
            // Width is the larger of the header and the first data row, so a 4-cell header with a
            // 5-cell first row gives 5; later rows are not considered.
            ColumnsCount = RowsCount > 0 ? Mathf.Max(_header.Length, _table[0].Length) : _header.Length;
        }
        
        public virtual void LoadData(string[][] stringTable)
        {
            LoadData(stringTable, null);
        }

        /// <summary>
        /// The base check only verifies required headers. ValidateHeader throws rather than
        /// returning false, so this method returns true whenever it returns at all.
        /// </summary>
        public virtual bool Validate()
        {
            ValidateHeader();
            return true;
        }

        public virtual void Process()
        {
        }

        /// <summary>
        /// Releases the cell data; the readers and CheckCell dereference _table, so LoadData must
        /// run again before they are used.
        /// </summary>
        public void DropData()
        {
            _table = null;
            _header = null;
        }
        #endregion

        #region Properties

        public IEnumerable<string> SourceFiles
        {
            get
            {
                return _sourceFiles;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Bounds are tested against each row's own length, so missing trailing cells in a short
        /// row count as out of range.
        /// </summary>
        public bool CheckCell(int row, int column)
        {
            return (row >= 0 && row < _table.Length && column >= 0 && column < _table[row].Length);
        }

        /// <summary>
        /// Out-of-range cells count as empty, so optional trailing columns may be left off a row.
        /// </summary>
        public bool CellIsEmpty(int row, int column)
        {
            return !CheckCell(row, column) || _table[row][column].IsBlank();
        }

        /// <summary>
        /// Row and column index the data rows, not counting the header. A bad index or unparsable
        /// text becomes a ConfigValidationException naming the cell.
        /// </summary>
        public int GetInt(int row, int column)
        {
            try
            {
                return Int32.Parse(_table[row][column]);
            }
            catch (FormatException e)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as Integer : " + e.Message);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public float GetFloat(int row, int column)
        {
            try
            {
                return Parse.ToFloat(_table[row][column]);
            }
            catch (FormatException e)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as Float : " + e.Message);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public string GetString(int row, int column)
        {
            try
            {
                return _table[row][column];
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public StringID GetID(int row, int column)
        {
            try
            {
                return new StringID(_table[row][column]);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }
        
        /// <summary>
        /// Reads a whole number of days counted from 1900-01-01 UTC, minus two: 2 gives 1 January
        /// 1900 and 3 gives 2 January 1900. Index errors are caught first; any other failure,
        /// including non-integer text, is reported as a date parse error.
        /// </summary>
        public DateTime GetDate(int row, int column)
        {
            try
            {
                var dayCount = int.Parse(_table[row][column]);
                var dt = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                dt = dt.AddDays(dayCount - 2);
                return dt;
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
            catch (Exception e)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as Date : " + e.Message);
            }
        }

        /// <summary>
        /// First tries the text as a number: its integer part becomes days, and the Fpart of each
        /// step, scaled by 24, 60 and 60 in turn, gives hours, minutes and seconds. Only a
        /// FormatException from that attempt falls through to TimeSpan.Parse, which reads text such
        /// as 01:30:00.
        /// </summary>
        public TimeSpan GetTimeSpan(int row, int column)
        {
            try
            {
                try
                {
                    var secondsInADay = Parse.ToFloat(_table[row][column]);
                    var hour = (24f) * secondsInADay.Fpart();
                    var minute = (60f) * hour.Fpart();
                    var seconds = (60f) * minute.Fpart();
                    return new TimeSpan((int) secondsInADay, (int) hour, (int) minute, (int) seconds);
                }
                catch (FormatException)
                {
                }
                
                return TimeSpan.Parse(_table[row][column]);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
            catch (Exception e)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as TimeSpan : " + e.Message);
            }
        }

        /// <summary>
        /// Reads one enum name, or for a [Flags] enum several names joined by '|', and ORs their
        /// values together: with Read=1 and Write=2, "Read | Write" yields 3. Unknown names raise
        /// ArgumentException, which is reported as a parse failure.
        /// </summary>
        public T GetEnum<T>(int row, int column)
        {
            try
            {
                var type = typeof(T);
                int i = 0;
                foreach (string e in EnumStrings<T>(_table[row][column]))
                {
                    i |= (int) Enum.Parse(type, e);
                }

                return (T) (object) i;
            }
            catch (ArgumentException)
            {
                throw new ConfigValidationException(this, row, column,
                    "Can't parse as enum " + typeof(T).Name);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        /// <summary>
        /// GetString already wraps a bad index in ConfigValidationException, so an out-of-range
        /// cell arrives here already reported.
        /// </summary>
        public Range GetRange(int row, int column)
        {
            try
            {
                return Range.Parse(GetString(row, column));
            }
            catch (FormatException e)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as Range : " + e.Message);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        public FloatRange GetFloatRange(int row, int column)
        {
            try
            {
                return FloatRange.Parse(GetString(row, column));
            }
            catch (FormatException e)
            {
                throw new ConfigValidationException(this, row, column, "Can't parse as FloatRange : " + e.Message);
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, column, "Out of table range");
            }
        }

        /// <summary>
        /// Parses comma-separated Name=Value pairs, trimming and lowercasing keys and trimming
        /// values: "Speed = 3, Mode=fast" gives speed→3 and mode→fast. Empty entries between commas
        /// are skipped.
        /// </summary>
        public MultiValueDictionary<string, string> GetKeyValueList(int row, int col)
        {
            try
            {
                var dict = new MultiValueDictionary<string, string>();
                _table[row][col].Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Split('='))
                    .ForEach(x => { dict.Add(x[0].Trim().ToLower(), x[1].Trim()); });
                return dict;
            }
            catch (IndexOutOfRangeException)
            {
                throw new ConfigValidationException(this, row, col, "Out of table range");
            }
            catch (Exception e)
            {
                throw new ConfigValidationException(this, row, col,
                    "Can't parse as Name=Value, [Name=Value] ... : " + e.Message);
            }
        }

        #endregion

        #region Validators

        protected bool ValidateFilename(string value)
        {
            // Accepts a base name of word characters, commas, whitespace and hyphens followed by a
            // three-letter extension, such as "map_01.csv"; names containing slashes fail.
            return (new Regex(@"^[\w,\s-]+\.[A-Za-z]{3}$")).IsMatch(value);
        }

        protected bool ValidateString(string value)
        {
            return (value.Length > 0);
        }

        protected bool ValidateID(string value)
        {
            // The value must be non-empty and contain only letters, digits, '-' and '_'; spaces
            // fail.
            return (value.Length > 0 && value.All(x => char.IsLetterOrDigit(x) || (x == '-') || (x == '_')));
        }

        protected bool ValidateUniqueID(string value, HashSet<string> set)
        {
            // The lowercased ID is added to set only after it passes ValidateID, so "Gold" and
            // "gold" in one column count as duplicates and the second fails. The call changes set,
            // so one set should be kept per column being checked.
            return (ValidateID(value) && set.Add(value.ToLower()));
        }

        protected bool ValidateInt(string value)
        {
            int i;
            return Int32.TryParse(value, out i);
        }

        protected bool ValidatePositiveInt(string value)
        {
            int i;
            return Int32.TryParse(value, out i) && i >= 0;
        }

        protected bool ValidateIntOrEmpty(string value)
        {
            int i;
            return value.IsBlank() || Int32.TryParse(value, out i);
        }

        protected bool ValidateFloat(string value)
        {
            return Utils.Try(() => Parse.ToFloat(value));
        }

        protected bool ValidatePositiveFloat(string value)
        {
            // Zero is rejected here, unlike ValidatePositiveInt, which accepts 0.
            return ValidateFloat(value) && Parse.ToFloat(value) > 0;
        }

        protected bool ValidateFloatOrEmpty(string value)
        {
            return value.IsBlank() || Utils.Try(() => Parse.ToFloat(value));
        }

        protected bool ValidateDouble(string value)
        {
            return Utils.Try(() => Parse.ToDouble(value));
        }

        protected bool ValidateDoubleOrEmpty(string value)
        {
            return value.IsBlank() || Utils.Try(() => Parse.ToDouble(value));
        }

        protected bool ValidateDecimal(string value)
        {
            decimal d;
            return decimal.TryParse(value, out d);
        }

        protected bool ValidateBinaryInt(string value)
        {
            int i;
            return Int32.TryParse(value, out i) && (i == 0 || i == 1);
        }

        protected bool ValidateBool(string value)
        {
            bool b;
            return Boolean.TryParse(value, out b);
        }

        protected bool ValidateEnum<T>(string value)
        {
            foreach (string e in EnumStrings<T>(value))
            {
                if (!Enum.IsDefined(typeof(T), e))
                {
                    return false;
                }
            }

            return true;
        }

        protected bool ValidateRange(string value)
        {
            return Utils.Try(() => Range.Parse(value));
        }

        protected bool ValidateFloatRange(string value)
        {
            return Utils.Try(() => FloatRange.Parse(value));
        }

        protected bool ValidateIntArray(string value, char separator)
        {
            int dummyInt;
            var splitted = value.Split(separator);
            // String.Split always yields at least one element, and every piece must parse: "1,2,3"
            // with ',' passes, while "1,,3" fails on the empty piece.
            return splitted.Length != 0 && splitted.Select(s => Int32.TryParse(s, out dummyInt)).Aggregate((b1, b2) => b1 && b2);
        }

        /// <summary>
        /// The value passes when the whole text is an integer, without checking that the number
        /// matches a defined member; otherwise each name must be defined.
        /// </summary>
        protected bool ValidateEnumFromInt<T>(string value)
        {
            foreach (string e in EnumStrings<T>(value))
            {
                if (!ValidateInt(value) && !Enum.IsDefined(typeof(T), e))
                {
                    return false;
                }
            }

            return true;
        }

        protected bool ValidateEnumOrEmpty<T>(string value)
        {
            // Checks the whole string as one member name, so flag combinations joined by '|' fail
            // here; text made only of spaces is not treated as empty.
            return String.IsNullOrEmpty(value) || Enum.IsDefined(typeof(T), value);
        }

        /// <summary>
        /// Matches GetDate: only integers of 1 or more pass.
        /// </summary>
        protected bool ValidateDate(string value)
        {
            int dayCount;
            if(!Int32.TryParse(value, out dayCount)) return false;
            if (dayCount <= 0) return false;
            return true;
        }
        
        protected bool ValidateTimeSpan(string value)
        {
            // Accepts the same two forms GetTimeSpan reads: a number, or standard TimeSpan text.
            return Utils.Try(() => Parse.ToFloat(value)) || TimeSpan.TryParse(value, out _);
        }

        public bool ValidateKeyValueList(string value)
        {
            // Each comma-separated entry must contain '=', and its trimmed key must pass
            // ValidateID. Values are not checked, and text after a second '=' is ignored, as in
            // GetKeyValueList.
            var split = value.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('='));

            foreach (var keyval in split)
            {
                if (keyval.Length < 2)
                {
                    return false;
                }

                if (!ValidateID(keyval[0].Trim()))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Reports a failure rather than throwing, which lets a derived Validate check every cell
        /// and return false at the end. The message is the validator's method name without its
        /// Validate prefix, so ValidateInt gives "Can't validate as Int".
        /// </summary>
        protected bool Validation(int row, int col, Predicate<string> validator)
        {
            if (!CheckCell(row, col))
            {
                DispatchOnValidationFailedEvent(this, row, col, "Out of table range");
                return false;
            }

            string value = _table[row][col];
            if (!validator(value))
            {
                ValidationFail(row, col,
                    "Can't validate as " + validator.Method.Name.TrimStart("Validate", StringComparison.InvariantCulture));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works like the overload above, but the validator receives row and column and reads the
        /// table itself, for checks that need more than the cell text.
        /// </summary>
        protected bool Validation(int row, int col, Func<int, int, bool> validator)
        {
            if (!CheckCell(row, col))
            {
                DispatchOnValidationFailedEvent(this, row, col, "Out of table range");
                return false;
            }

            if (!validator(row, col))
            {
                ValidationFail(row, col,
                    "Can't validate as " + validator.Method.Name.TrimStart("Validate", StringComparison.InvariantCulture));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does no bounds check: the caller supplies both the predicate and the message, and must
        /// guard any cell access inside the predicate itself.
        /// </summary>
        protected bool Validation(int row, int col, Func<bool> validator, string msg)
        {
            if (!validator())
            {
                ValidationFail(row, col, msg);
                return false;
            }

            return true;
        }

        protected bool ValidationFail(int row, int column, string msg = null)
        {
            DispatchOnValidationFailedEvent(this, row, column, msg);
            return false;
        }


        /// <summary>
        /// Does nothing when no handler is attached, so failures reported without a subscriber are
        /// lost.
        /// </summary>
        protected void DispatchOnValidationFailedEvent(IConfigTable table, int row, int column, string msg = null)
        {
            if (ValidationFailed != null)
            {
                ValidationFailed(this, row, column, msg);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Paths the table was loaded from; the field starts empty, so ReadableName and SourceFiles
        /// work before LoadData.
        /// </summary>
        protected string[] _sourceFiles = new string[0];

        private static string[] EnumStrings<T>(string str)
        {
            // Splits only for [Flags] types when '|' is present, on both '|' and spaces: "Fire |
            // Ice" gives Fire and Ice. Any other text is returned whole.
            if (typeof(T).GetCustomAttributes(typeof(FlagsAttribute), true).Any() && str.IndexOf('|') != -1)
            {
                return str.Split(new char[] {'|', ' '}, StringSplitOptions.RemoveEmptyEntries);
            }

            return new string[] { str };
        }

        protected void ValidateHeader()
        {
            if(HeaderToValidate == null){return;}

            // The first required name missing from the header throws, with row and column set to
            // -1 and the name shown in upper case.
            var lowerHeader = Header.Map(h => h.ToLower()).ToList();
            HeaderToValidate.ForEach((h, i) =>
            {
                if (!lowerHeader.Contains(h))
                {
                    throw new ConfigValidationException(this, -1, -1, string.Format("Headers are not valid! Missing value {0}!", h.ToUpper()));
                }
            });
        }

        #endregion

        #region Debug

        /// <summary>
        /// Dumps the data rows only, each cell followed by a space and each row by a newline; the
        /// header is not included.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            for (int i = 0; i < _table.Length; i++)
            {
                for (int j = 0; j < _table[i].Length; j++)
                {
                    str += _table[i][j] + " ";
                }

                str += "\n";
            }

            return str;
        }

        #endregion

        #region Static utils

        /// <summary>
        /// Maps an uppercase column letter to a zero-based index: 'A' gives 0 and 'C' gives 2;
        /// lowercase letters give 32 or more.
        /// </summary>
        protected static int CI(char alpha)
        {
            return alpha - 65;
        }

        /// <summary>
        /// Subtracts two from a row number: RI(5) returns 3 and RI(2) returns 0.
        /// </summary>
        protected static int RI(int row)
        {
            return row - 2;
        }

        #endregion
    }
}
