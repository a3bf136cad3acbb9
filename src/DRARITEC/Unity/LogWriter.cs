/*
 * Holds a log file path that outside code can read but not set; Initialize takes no action.
 */
using System.IO;
using DRARITEC.Generic.Extensions;
using UnityEngine;

namespace DRARITEC.Unity
{
    public class LogWriter    
    {
        private const int MaxLogfilesCount = 5;
        private static StreamWriter _logFile;

        public static string LogFilePath { get; private set; }

        public static void Initialize()
        {
        }
    }
}
