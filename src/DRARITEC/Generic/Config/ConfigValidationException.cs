/*
 * Carries the table, cell position and short text of a configuration error, and builds the full
 * Message through ConfigValidationMessage.Format each time it is read.
 */
#region usings

using System;

#endregion

namespace DRARITEC.Generic.Config
{
    public class ConfigValidationException : Exception
    {
        private readonly IConfigTable _table;
        private readonly int _row = -1;
        private readonly int _column = -1;
        private readonly string _message;
        
        public override string Message
        {
            get { return ConfigValidationMessage.Format(_table, _row, _column, _message); }
        }
        
        public IConfigTable Table { get { return _table; } }
        public int Row { get { return _row; } }
        public int Column { get { return _column; } }
        public string ShortMessage { get { return _message; } }

        /// <summary>
        /// Row and column default to -1, the value ValidateHeader passes for errors not tied to any
        /// cell.
        /// </summary>
        public ConfigValidationException(IConfigTable table, int row = -1, int column = -1, string message = null)
        {
            _table = table;
            _row = row;
            _column = column;
            _message = message;
        }
    }
}
