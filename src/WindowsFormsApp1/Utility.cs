using System;
using System.IO;

namespace WindowsFormsApp1
{
    public static class Utility
    {
        /// <summary>
        /// Appends the message, with its time, to log.txt in the program's folder.
        /// </summary>
        public static void LogMessage(string message)
        {
            string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");
            File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}
