using System;
using System.IO;

namespace createFolio
{
    /// <summary>
    /// Appends time-stamped lines to the one log file of the working folder.
    /// </summary>
    class Log
    {
        private string logFile;

        public Log(string folder)
        {
            logFile = folder.TrimEnd('\\', '/') + "\\createFolio.log";
        }

        public void logUpdate(string text)
        {
            File.AppendAllText(logFile, DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
        }
    }
}
