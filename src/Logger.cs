using System;
using System.IO;

namespace SnapSetup
{
    /// <summary>
    /// Appends timestamped lines to SnapSetup.log in the temp folder. The file stays open between
    /// writes; Dispose closes it, and the next write opens it again.
    /// </summary>
    static class Logger
    {
        public static readonly string LogFile = Path.Combine(Path.GetTempPath(), "SnapSetup.log");

        private static StreamWriter writer;

        public static void writeComment(string comment)
        {
            if (writer == null) writer = new StreamWriter(LogFile, true) { AutoFlush = true };
            writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + comment);
        }

        public static void writeError(string message, Exception ex)
        {
            writeComment("ERROR " + message + ": " + ex);
        }

        public static void Dispose()
        {
            if (writer != null) writer.Close();
            writer = null;
        }
    }
}
