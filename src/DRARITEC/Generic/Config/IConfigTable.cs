/*
 * Declares a string-table config. Data is loaded from a jagged string array, optionally with its
 * source file names, and exposed as rows and a header. The table is validated, with an event
 * reporting failures, then processed or dropped. Cells are read as int, float or string by row and
 * column index.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Generic.Config {
	public interface IConfigTable {
		string Type { get; }
		string ReadableName { get; }
		IEnumerable<string[]> Rows { get; }
		string[] Header { get; }
		IEnumerable<string> SourceFiles { get; }

		event Action<IConfigTable, int, int, string> ValidationFailed;
		void LoadData(string[][] stringTable, IEnumerable<string> sourceFiles);
		void LoadData(string[][] stringTable);
		bool Validate();
		void Process();
		void DropData();

		int GetInt(int row, int column);
		float GetFloat(int row, int column);
		string GetString(int row, int column);

		bool CheckCell(int row, int column);
	}

	public interface INamedConfigTable : IConfigTable {
		string Name { get; }
	}
}
