using System;
using System.IO;

namespace BackupAgent.Utils.IO
{
    /// <summary>
    /// Paths of the files the agent keeps beside itself.
    /// </summary>
    public static class FilePathProvider
    {
        /// <summary>
        /// The log file, Logs.xml in the application's base directory.
        /// </summary>
        public static string LogsFilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs.xml"); }
        }
    }
}
