using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BackupAgent.Utils.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackupAgent.Logging.Tests
{
    /// <summary>
    /// Starts each test with no log file, a new LoggerService, the event log switch off and Mono's
    /// event log kept in a folder of the test's own.
    /// </summary>
    public abstract class LogTestBase : IDisposable
    {
        private readonly string eventLogFolder = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid());

        protected LogTestBase()
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + eventLogFolder);
            File.Delete(FilePathProvider.LogsFilePath);
            LoggerService.LogsQueueChanged = null;
            LoggerService.Init(new LogsSaver());
            EventLogWriter.InitEventLogWriter(false);
        }

        protected static List<EventLogEntry> EventLogEntries()
        {
            if (!EventLog.Exists("Application"))
            {
                return new List<EventLogEntry>();
            }
            return new EventLog("Application").Entries.Cast<EventLogEntry>().ToList();
        }

        public void Dispose()
        {
            if (Directory.Exists(eventLogFolder))
            {
                Directory.Delete(eventLogFolder, true);
            }
        }
    }
}
