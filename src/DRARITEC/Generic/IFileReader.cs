using System.IO;

namespace DRARITEC.Generic
{
    /// <summary>
    /// Opens text files by name; OpenFile throws for a missing file, TryOpenFile returns null.
    /// </summary>
    public interface IFileReader
    {
        TextReader OpenFile(string filename);
        TextReader TryOpenFile(string filename);
    }
}
