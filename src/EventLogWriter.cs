/*
 * Sends log messages to the Windows Application event log under a fixed source and, from the Write
 * overloads that take a step, to LoggerService as well. Each LogResult maps to an entry type for
 * the event log and to a Severity for LoggerService, and the action, type, step and result are
 * packed into one numeric event id. Event log writes happen only after InitEventLogWriter(true);
 * the convenience overloads fix the step to LogStep.All, pick the result and funnel into the
 * step-taking Write. Failures while writing an entry are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BackupAgent.Known.Objects;
using BackupAgent.Resources;
using BackupAgent.Resources.Constants.Language;

namespace BackupAgent.Logging
{
    /// <summary>
    /// Provides convenient interface to work with Windows Event Log
    /// </summary>
    public static class EventLogWriter
    {
        /// <summary>Name of a event source.
        /// </summary>
        public const string SourceName = "Online Backup System";
        /// <summary>
        /// Event id used when a LogResult has no entry-type mapping.
        /// </summary>
        private const int UnknownFailCode = 9999;

        /// <summary>
        /// Stays false until InitEventLogWriter sets it, so by default only LoggerService receives
        /// messages; WriteError(string) ignores it.
        /// </summary>
        private static bool writeToWindowsEventLog;

        /// <summary>
        /// Aborting is logged as a SuccessAudit entry, while Abort and Warning both become
        /// warnings.
        /// </summary>
        private static readonly Dictionary<LogResult, System.Diagnostics.EventLogEntryType> MapLogResultToEventLogEntryType = new Dictionary<LogResult, EventLogEntryType>()
        {
            { LogResult.Abort, EventLogEntryType.Warning },
            { LogResult.Ok, EventLogEntryType.Information },
            { LogResult.Fail, EventLogEntryType.Error },
            { LogResult.Aborting, EventLogEntryType.SuccessAudit },
            { LogResult.Warning, EventLogEntryType.Warning }
        };

        private static readonly Dictionary<LogResult, Severity> MapLogResultToSeverity = new Dictionary<LogResult, Severity>()
        {
            { LogResult.Abort, Severity.Warning },
            { LogResult.Ok, Severity.Information },
            { LogResult.Fail, Severity.Error },
            { LogResult.Aborting, Severity.Information },
            { LogResult.Warning, Severity.Warning }
        };

        /// <summary>
        /// Registers the source in the Application log on first use of the class; if this throws,
        /// every later access to EventLogWriter fails with TypeInitializationException.
        /// </summary>
        static EventLogWriter()
        {
            if (!EventLog.SourceExists(EventLogWriter.SourceName))
            {
                EventLog.CreateEventSource(EventLogWriter.SourceName, "Application");
            }
        }

        public static void InitEventLogWriter(bool writeToEventViewer)
        {
            writeToWindowsEventLog = writeToEventViewer;
        }

        private static int CombineEventLogCode(LogAction action, LogType type, LogStep step, LogResult result)
        {
            // Packs the parts into decimal digits: action 2, type 3, step 1, result 4 gives 2314;
            // the digits stay separate only while type, step and result are below 10.
            return 1000 * (int)action + 100 * (int)type + 10 * (int)step + (int)result;
        }

        /// <summary>
        /// Writes one entry under SourceName; a result missing from the entry-type map is replaced
        /// by a warning naming that result with id UnknownFailCode, and the original message is
        /// dropped.
        /// </summary>
        private static void Write(string message, int eventId, LogResult result)
        {
            try
            {
                using (EventLog eventLog = new EventLog())
                {
                    eventLog.Source = EventLogWriter.SourceName;

                    if (MapLogResultToEventLogEntryType.ContainsKey(result))
                    {
                        eventLog.WriteEntry(message, MapLogResultToEventLogEntryType[result], eventId);
                    }
                    else
                    {
                        eventLog.WriteEntry(string.Format("There is no EventLogEntryType mapping for the LogResult: {0}", result),
                                            EventLogEntryType.Warning, UnknownFailCode);
                    }
                }
            }
            catch { }// Suppress the exceptions. EventLogWriter is not responsible for the exceptions happening during the writing the log entries.
        }

        public static void Write(string message, System.Exception exception, LogAction action, LogType type, LogStep step, LogResult result)
        {
            // Produces the message, a newline and the rendered exception details; with a null
            // exception the message is left unchanged.
            message = string.Format("{1}{0}{2}", exception != null ? System.Environment.NewLine : string.Empty, message,
                                    exception != null ? LogHelper.RenderExceptionDetails(exception) : string.Empty);

            Write(message, action, type, step, result);
        }

        public static void Write(string message, LogAction action, LogType type, LogStep step, LogResult result)
        {
            if (writeToWindowsEventLog)
            {
                int code = EventLogWriter.CombineEventLogCode(action, type, step, result);
                Write(message, code, result);
            }

            // Runs regardless of the flag, and the indexer throws KeyNotFoundException for a
            // result missing from the severity map.
            LoggerService.LogEvent(message, MapLogResultToSeverity[result]);   
        }

        /// <summary>
        /// Unlike the step-taking overload, this one writes only to the Windows event log and never
        /// forwards to LoggerService.
        /// </summary>
        public static void Write(string message, LogAction action, LogType type, LogResult result)
        {
            if (writeToWindowsEventLog)
            {
                var code = CombineEventLogCode(action, type, LogStep.All, result);
                Write(message, code, result);
            }
            
        }

        public static void WriteError(string message, System.Exception exception, LogAction action, LogType type)
        {
            EventLogWriter.Write(message, exception, action, type, LogStep.All, LogResult.Fail);
        }

        public static void WriteError(string message, LogAction action, LogType type)
        {
            EventLogWriter.Write(message, action, type, LogStep.All, LogResult.Fail);
        }

        public static void WriteInformation(string message, System.Exception exception, LogAction action, LogType type)
        {
            EventLogWriter.Write(message, exception, action, type, LogStep.All, LogResult.Ok);
        }

        public static void WriteInformation(string message, LogAction action, LogType type)
        {
            EventLogWriter.Write(message, action, type, LogStep.All, LogResult.Ok);
        }

        public static void WriteWarning(string message, System.Exception exception, LogAction action, LogType type)
        {
            EventLogWriter.Write(message, exception, action, type, LogStep.All, LogResult.Warning);
        }

        public static void WriteWarning(string message, LogAction action, LogType type)
        {
            EventLogWriter.Write(message, action, type, LogStep.All, LogResult.Warning);
        }

        public static void WriteMessage(string messageId)
        {
            // Resolves the message text from resources by id and writes it as an error.
            WriteError(ResourceStrings.GetString(messageId));
        }

        public static void WriteError(Exception exception)
        {
            WriteError(exception.ToString());
        }

        /// <summary>
        /// Writes an error entry with the default event id straight to the event log, even when
        /// writeToWindowsEventLog is false, and does not reach LoggerService.
        /// </summary>
        public static void WriteError(string message)
        {
            try
            {
                using (EventLog eventLog = new EventLog())
                {
                    eventLog.Source = EventLogWriter.SourceName;
                    eventLog.WriteEntry(message, EventLogEntryType.Error);
                }
            }
            catch { }// Suppress the exceptions. EventLogWriter is not responsible for the exceptions happening during the writing the log entries.
        }
    }

}
