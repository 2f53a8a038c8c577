/*
 * Keeps a singleton, size-capped list of LogEvent entries in memory and persists it through an
 * ILogsSaver to FilePathProvider.LogsFilePath. Init stores the saver and then builds the instance,
 * whose constructor loads the file, so the saver must be set first; Instance calls Init with a
 * LogsSaver when no instance exists. Adding an event appends it, drops the oldest entries beyond
 * maxEntries, saves the whole list and raises LogsQueueChanged. Methods that touch the list lock
 * on the Items object, and the static Log helpers route everything through Instance.AddEvent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using BackupAgent.Diagnostics.Interfaces;
using BackupAgent.Known.Objects;
using BackupAgent.Logging.Encoding;
using BackupAgent.Resources;
using BackupAgent.Utils.IO;

namespace BackupAgent.Logging
{
    public interface ILoggerService
    {
        void AddEvent(LogEvent logEvent);
        void Clear();
        List<LogShortInfo> FillLogMessagesAndDatesFromDate(DateTime date);
        void FillLogMessagesAndDatesFromDate(DateTime startDate, ref string[] backupLogMessages, ref DateTime[] backupLogDates);
        LogEvents GetItems();
        int GetMaxEntries();
        void Load();
        void RemoveLog(LogEvent log);	

        
        /// <summary>
        /// Stores logs to file
        /// </summary>
        void Save();
        void SetMaxEntries(int newValue);
    }

    public delegate void LogsQueueChanged();

    public class LoggerService : ILoggerService
    {
        private static ILoggerService instance;
        /// <summary>
        /// Must be set before the constructor runs; with it null, Load falls back to an empty list
        /// through its catch, while Save and Clear throw.
        /// </summary>
        private static ILogsSaver saver;
        
        /// <summary>
        /// Raised after AddEvent and Clear, not after RemoveLog or Load; the LogsQueueChanged
        /// property reads or replaces the whole delegate.
        /// </summary>
        private static event LogsQueueChanged LogsChanged;
        /// <summary>
        /// Also serves as the lock object for every list operation in this class.
        /// </summary>
        public LogEvents Items = new LogEvents();

        /// <summary>
        /// Kept only in memory: Save writes Items alone, so a new instance starts again at 200.
        /// </summary>
        private int maxEntries = 200; //default value


        /// <summary>
        /// Private by default, so only Init creates instances; it loads the saved list at once.
        /// </summary>
        LoggerService()

        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[0],
                "Thread name: " + Thread.CurrentThread.Name
            );
            Load();
        }

        /// <summary>
        /// Returns a singleton for the <see cref="LoggerService"/>.
        /// </summary>
        public static ILoggerService Instance
        {
            get
            {
                if (instance == null)
                {
                    Init(new LogsSaver());
                }
                return instance;
            }
        }

        public static LogsQueueChanged LogsQueueChanged
        {
            get { return LogsChanged; }
            set { LogsChanged = value; }
        }

        private void DeleteOverheadLogs()
        {
            // Trims from the front, where the oldest entries sit: with 205 items and a cap of 200
            // the first 5 go, and a cap of 0 empties the list.
            if (Items.Count >= maxEntries)
            {
                int logEntriesToRemove = Items.Count - maxEntries;
                Items.RemoveRange(0, logEntriesToRemove);
            }
        }

        private static void RaiseLogChaged()
        {
            if (LogsChanged != null)
            {
                LogsChanged();
            }
        }

        /// <summary>
        /// Explicit implementation, so it is reachable only through ILoggerService, as the static
        /// helpers do via Instance. Trimming happens inside the lock, Save locks again on its own,
        /// and subscribers run only after the file is written.
        /// </summary>
        void ILoggerService.AddEvent(LogEvent logEvent)
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[] { logEvent },
                "Thread name: " + Thread.CurrentThread.Name
            );
            lock (Items)
            {
                Items.Add(logEvent);
                DeleteOverheadLogs();
            }
            
            Save();
            RaiseLogChaged();
        }
        
        /// <summary>
        /// Clears queue of events and rewrites file by empty data
        /// </summary>
        public void Clear()
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[0],
                 "Thread name: " + Thread.CurrentThread.Name
            );
            lock (Items)
            {
                // Writes the empty list straight through the saver so the file matches memory
                // before subscribers are told.
                Items.Clear();
                saver.Save(Items, FilePathProvider.LogsFilePath);
            }
            RaiseLogChaged();
        }

        public List<LogShortInfo> FillLogMessagesAndDatesFromDate(DateTime date)
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[]
                {
                    date.ToUniversalTime().ToString(),
                    "ref string[] logMessages",
                    "ref DateTime[] logDates"
                },
                "Thread name: " + Thread.CurrentThread.Name
           );
            List<LogShortInfo> results = new List<LogShortInfo>();
            // Scans from newest to oldest and then reverses, so results come back oldest first;
            // the lock keeps AddEvent from trimming the list during the scan.
            lock (Items)
            {
                // For events stored as 10:00, 11:00 and 12:00 and a date of 11:00, the scan
                // collects 12:00 then 11:00, and the reversal returns 11:00, 12:00; each message
                // passes through XmlEncoder.
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    LogEvent logEvent =  Items[i];
                    if (logEvent.EventDate >= date)
                    {
                        results.Add(new LogShortInfo(
                                        Logging.Encoding.XmlEncoder.Encode(logEvent.MessageForServer),
                                        logEvent.EventDate)
                                   );
                    }
                }
            }
            results.Reverse();
            return results;
        }

        public void FillLogMessagesAndDatesFromDate(DateTime startDate, ref string[] backupLogMessages, ref DateTime[] backupLogDates)
        {
            List<LogShortInfo> results = FillLogMessagesAndDatesFromDate(startDate);

            // Both ref arrays are replaced by new arrays of equal length, zero-length when nothing
            // matches, with entry i of each describing the same event.
            backupLogDates = new DateTime[results.Count];
            backupLogMessages = new string[results.Count];
            for (int i = 0; i < results.Count; i++)
            {
                backupLogDates[i] = results[i].EventDate;
                backupLogMessages[i] = results[i].Message;
            }           
        }

        public LogEvents GetItems()
        {
            // Returns the live list object itself, so changes by the caller reach the stored log.
            return Items;
        }

        public int GetMaxEntries()
        {
            return maxEntries;
        }

        public void Load()
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[0],
                 "Thread name: " + Thread.CurrentThread.Name
            );
            lock (Items)
            {
                try
                {
                    // Replaces Items with a new object, then trims it to maxEntries.
                    Items = saver.Load(FilePathProvider.LogsFilePath);
                    DeleteOverheadLogs();
                }
                catch (Exception ex)
                {
                    // Any load failure writes an error to the Windows event log under the
                    // resources title as its source and continues with an empty list.
                    EventLog.WriteEntry(BAResources.Instance.Title, "Unable to load reports", EventLogEntryType.Error);
                    Items = new LogEvents();

                    DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[0],
                        "Thread name: " + Thread.CurrentThread.Name,
                         ex.ToString(), ex.StackTrace
                    );
                }
            }
        }

        public void RemoveLog(LogEvent log)
        {
            lock (Items)
            {
                foreach (LogEvent item in Items)
                {
                    // Matches on date, severity and message; only the first match goes, and the
                    // break keeps the foreach from continuing over a modified list, which would
                    // throw. Nothing is saved and no change event is raised.
                    if (item.EventDate == log.EventDate && item.Severity == log.Severity && item.Message == log.Message)
                    {
                        Items.Remove(item);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stores logs to file
        /// </summary>
        public void Save()
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[0],
                 "Thread name: " + Thread.CurrentThread.Name
            );
            lock (Items)
            {
                // Serializes the whole list on every call, under the lock so no add or trim
                // interleaves.
                saver.Save(Items, FilePathProvider.LogsFilePath);
            }
        }

        public void SetMaxEntries(int newValue)
        {
            // Lowering the cap drops the oldest entries at once, but the change is not saved until
            // the next Save.
            maxEntries = newValue;
            DeleteOverheadLogs();
        }

        public static void Init(ILogsSaver logSeaverImpl)
        {
            // The saver is assigned before construction because the constructor's Load reads it;
            // calling Init again replaces the instance and reloads from the file.
            LoggerService.saver = logSeaverImpl;
            instance = new LoggerService();
        }

        public static void LogError(Exception e)
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[] { e },
                "Thread name: " + Thread.CurrentThread.Name,
                e.Message, e.StackTrace
            );
            // Stores a fixed text as the message and the rendered exception details separately; a
            // null exception throws at e.Message in the diagnostics call first.
            Instance.AddEvent(new LogEvent("Unhandled exception occured.", Severity.Error, LogHelper.RenderExceptionDetails(e)));
        }
        public static void LogError(string message, Exception e)
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[] { message, e },
                "Thread name: " + Thread.CurrentThread.Name,
                e.Message, e.StackTrace
            );
            Instance.AddEvent(new LogEvent(message, Severity.Error, LogHelper.RenderExceptionDetails(e)));
        }

        public static void LogEvent(string message, Severity severity)
        {
            // EventLogWriter's step-taking Write ends here, so each such write also saves the log
            // file.
            Instance.AddEvent(new LogEvent(message, severity));
        }

        public static void LogEvent(string message, Exception ex, Severity severity)
        {
            // A null exception is allowed here: RenderExceptionDetails then returns an empty
            // string.
            Instance.AddEvent(new LogEvent(message, severity, LogHelper.RenderExceptionDetails(ex)));
        }

        public static void LogInformation(string message)
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[] { message },
                "Thread name: " + Thread.CurrentThread.Name
            );
            Instance.AddEvent(new LogEvent(message, Severity.Information));
        }

        public static void LogWarning(string message)
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[] { message },
                "Thread name: " + Thread.CurrentThread.Name
            );
            Instance.AddEvent(new LogEvent(message, Severity.Warning));
        }

        public static void LogWarning(string message, Exception e)
        {
            DiagnosticsService.Instance.ReportDiaganostigInformation(DiagnosticLevel.Verbose, new object[] { message, e },
                "Thread name: " + Thread.CurrentThread.Name
            );
            Instance.AddEvent(new LogEvent(message, Severity.Warning, LogHelper.RenderExceptionDetails(e)));
        }
    }    
}
