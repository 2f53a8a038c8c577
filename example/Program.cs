using System;
using System.Collections.Generic;
using BackupAgent.Known.Objects;

namespace BackupAgent.Logging.Example
{
    /// <summary>
    /// Writes each argument as an information entry, then prints the log since the start.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            DateTime started = DateTime.Now;
            EventLogWriter.InitEventLogWriter(true);

            foreach (string message in args)
            {
                EventLogWriter.WriteInformation(message, (LogAction)1, (LogType)1);
            }

            List<LogShortInfo> logs = LoggerService.Instance.FillLogMessagesAndDatesFromDate(started);
            foreach (LogShortInfo log in logs)
            {
                Console.WriteLine("{0} {1}", log.EventDate, log.Message);
            }
        }
    }
}
