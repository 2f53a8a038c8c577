/*
 * Tests EventLogWriter against two sinks: the event log, which Mono keeps in a folder set up by
 * LogTestBase, and LoggerService. The tests cover the switch passed to InitEventLogWriter, how
 * entry types and instance ids are chosen, how exception details are added, and the writes that
 * reach the event log even with the switch off.
 */
using System;
using System.Diagnostics;
using System.Linq;
using BackupAgent.Known.Objects;
using Xunit;

namespace BackupAgent.Logging.Tests
{
    public class EventLogWriterTests : LogTestBase
    {
        /// <summary>
        /// Every write below passes these two values, and the expected instance ids in the
        /// assertions go with them.
        /// </summary>
        private static readonly LogAction Action = (LogAction)2;
        private static readonly LogType Type = (LogType)3;

        [Fact]
        public void WritesWithTheSwitchOnGoToTheEventLogAndLoggerService()
        {
            Exception error = new InvalidOperationException("disk full");
            // LogTestBase turns the switch off before each test, so it must be turned on here for
            // writes to reach the event log.
            EventLogWriter.InitEventLogWriter(true);

            EventLogWriter.WriteError("error", Action, Type);
            EventLogWriter.WriteError("error with exception", error, Action, Type);
            EventLogWriter.WriteInformation("information", Action, Type);
            EventLogWriter.WriteInformation("information with exception", error, Action, Type);
            EventLogWriter.WriteWarning("warning", Action, Type);
            EventLogWriter.WriteWarning("warning with exception", error, Action, Type);

            // A write with an exception gets the same entry type and id as the same write without
            // one.
            Assert.Equal(new[]
                {
                    "Error 2302", "Error 2302", "Information 2301", "Information 2301", "Warning 2304", "Warning 2304"
                },
                EventLogEntries().Select(e => e.EntryType + " " + e.InstanceId));
            Assert.All(EventLogEntries(), e => Assert.Equal(EventLogWriter.SourceName, e.Source));
            // Exception details come after a new line and begin with the exception's type name.
            Assert.StartsWith("warning with exception" + Environment.NewLine + "Error type: System.InvalidOperationException",
                              EventLogEntries().Last().Message);
            Assert.Equal(new[] { "Error", "Error", "Information", "Information", "Warning", "Warning" },
                         LoggerService.Instance.GetItems().Select(e => e.Severity.ToString()));
            // The event log and LoggerService hold the same text, details included.
            Assert.Equal(EventLogEntries().Last().Message, LoggerService.Instance.GetItems().Last().Message);
        }

        [Fact]
        public void WritesWithTheSwitchOffGoToLoggerServiceOnly()
        {
            // No InitEventLogWriter call here, so the switch stays off.
            EventLogWriter.WriteError("error", Action, Type);

            Assert.Empty(EventLogEntries());
            Assert.Equal("error", Assert.Single(LoggerService.Instance.GetItems()).Message);
        }

        [Fact]
        public void FourArgumentWriteSkipsLoggerServiceAndReportsAnUnmappedResult()
        {
            EventLogWriter.InitEventLogWriter(true);

            // The overload taking a LogResult writes to the event log only. A value with no
            // mapping still gives an entry: a warning with id 9999 whose message names the number
            // in place of the caller's text.
            EventLogWriter.Write("done", Action, Type, LogResult.Ok);
            EventLogWriter.Write("odd", Action, Type, (LogResult)7);

            Assert.Equal(new[]
                {
                    "Information 2301 done",
                    "Warning 9999 There is no EventLogEntryType mapping for the LogResult: 7"
                },
                EventLogEntries().Select(e => e.EntryType + " " + e.InstanceId + " " + e.Message));
            Assert.Empty(LoggerService.Instance.GetItems());
        }

        [Fact]
        public void ResourceStringsExceptionsAndTextsAreWrittenAsErrorsWhateverTheSwitch()
        {
            Exception error = new InvalidOperationException("disk full");

            // These three writes run with the switch off and still reach the event log as errors:
            // WriteMessage writes the text of the resource named Title, WriteError(Exception)
            // writes the exception's ToString().
            EventLogWriter.WriteMessage("Title");
            EventLogWriter.WriteError(error);
            EventLogWriter.WriteError("plain");

            Assert.Equal(new[] { "Online Backup System", error.ToString(), "plain" }, EventLogEntries().Select(e => e.Message));
            Assert.All(EventLogEntries(), e => Assert.Equal(EventLogEntryType.Error, e.EntryType));
        }
    }
}
