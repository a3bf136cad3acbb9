/*
 * Reads every line of the reader as a row split on ';' and disposes the reader when done.
 * Splitting is plain string.Split, so an empty line becomes one empty field.
 */
using System.Collections.Generic;
using System.IO;

namespace DRARITEC.Generic
{
    public class CsvUtils
    {
        public const char CsvSeparator = ';';
        
        public static string[][] LoadTable(TextReader reader)
        {
            var table = new List<string[]>();

            using (reader)
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    table.Add(line.Split(CsvSeparator));
                }
            }

            return table.ToArray();
        }
    }
}
