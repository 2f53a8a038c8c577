/*
 * Tests LoggerService: adding entries, trimming to the maximum count, saving to the log file after
 * each change, the LogsQueueChanged callback, and loading, clearing, removing and querying
 * entries. LogTestBase gives each test a fresh service and no log file, so the file on disk shows
 * what the service wrote during the test.
 */
using System;
using System.IO;
using System.Linq;
using BackupAgent.Known.Objects;
using BackupAgent.Resources;
using BackupAgent.Utils.IO;
using Xunit;

namespace BackupAgent.Logging.Tests
{
    public class LoggerServiceTests : LogTestBase
    {
        /// <summary>
        /// Reads the log file through a new LogsSaver, independent of the service's in-memory list.
        /// </summary>
        private static string[] SavedMessages()
        {
            return new LogsSaver().Load(FilePathProvider.LogsFilePath).Select(e => e.Message).ToArray();
        }

        private static string[] Messages()
        {
            return LoggerService.Instance.GetItems().Select(e => e.Message).ToArray();
        }

        [Fact]
        public void LoggedEventsAreAddedTrimmedSavedAndAnnounced()
        {
            int changes = 0;
            LoggerService.LogsQueueChanged = () => changes++;
            // Eight events go in with a limit of seven, so the oldest one, "started", is dropped
            // while all eight still raise the callback.
            LoggerService.Instance.SetMaxEntries(7);
            Exception error = new InvalidOperationException("disk full");

            LoggerService.LogInformation("started");
            LoggerService.LogWarning("slow");
            LoggerService.LogWarning("retry", error);
            LoggerService.LogError(error);
            LoggerService.LogError("failed", error);
            LoggerService.LogEvent("aborted", Severity.Warning);
            LoggerService.LogEvent("copied", error, Severity.Information);
            LoggerService.Instance.AddEvent(new LogEvent("done", Severity.Information));

            Assert.Equal(8, changes);
            // LogError(Exception) uses a fixed message and puts the exception in Details. Details
            // are non-null exactly where an exception was passed.
            Assert.Equal(new[]
                {
                    "Warning slow False", "Warning retry True", "Error Unhandled exception occured. True",
                    "Error failed True", "Warning aborted False", "Information copied True", "Information done False"
                },
                LoggerService.Instance.GetItems().Select(e => e.Severity + " " + e.Message + " " + (e.Details != null)));
            // The file matches the list with no explicit Save, so every add saves.
            Assert.Equal(Messages(), SavedMessages());
        }

        [Fact]
        public void LoadReadsBackTheSavedLogWithControlCharacters()
        {
            LoggerService.LogInformation("copied \u0001 file");
            LoggerService.LogWarning("slow");

            // Init with a new saver reloads from the file. The U+0001 character must survive the
            // save and load.
            LoggerService.Init(new LogsSaver());

            Assert.Equal(new[] { "copied \u0001 file", "slow" }, Messages());
        }

        [Fact]
        public void LoadOfAMissingFileGivesAnEmptyLog()
        {
            LoggerService.LogInformation("started");
            File.Delete(FilePathProvider.LogsFilePath);

            // A missing file empties the list instead of keeping the in-memory entries.
            LoggerService.Instance.Load();

            Assert.Empty(LoggerService.Instance.GetItems());
        }

        [Fact]
        public void LoadOfAnUnreadableFileGivesAnEmptyLogAndAnEventLogEntry()
        {
            LoggerService.LogInformation("started");
            File.WriteAllText(FilePathProvider.LogsFilePath, "not a log");

            // The switch is off here, yet the load failure still reaches the event log, under the
            // resource title as its source.
            LoggerService.Instance.Load();

            Assert.Empty(LoggerService.Instance.GetItems());
            var entry = Assert.Single(EventLogEntries());
            Assert.Equal(BAResources.Instance.Title, entry.Source);
            Assert.Equal("Unable to load reports", entry.Message);
        }

        [Fact]
        public void ClearEmptiesTheFileAndAnnouncesIt()
        {
            LoggerService.LogInformation("started");
            int changes = 0;
            // The callback is set after the first add so that only the Clear is counted.
            LoggerService.LogsQueueChanged = () => changes++;

            LoggerService.Instance.Clear();

            Assert.Empty(SavedMessages());
            Assert.Equal(1, changes);
        }

        [Fact]
        public void RemoveLogDropsTheMatchingEntryAndSaveStoresTheList()
        {
            LoggerService.LogInformation("kept");
            LoggerService.LogWarning("removed");
            // The entry is a separate instance loaded from the file, so removal cannot depend on
            // object identity.
            LogEvent saved = new LogsSaver().Load(FilePathProvider.LogsFilePath)[1];

            LoggerService.Instance.RemoveLog(saved);

            Assert.Equal(new[] { "kept" }, Messages());
            // RemoveLog changes only the list; the file keeps both entries until Save runs.
            Assert.Equal(new[] { "kept", "removed" }, SavedMessages());
            LoggerService.Instance.Save();
            Assert.Equal(new[] { "kept" }, SavedMessages());
        }

        [Fact]
        public void MessagesSinceADateComeOldestFirstAndEncoded()
        {
            // "old" is dated an hour back and the cutoff one minute back, so only the two later
            // entries qualify.
            LoggerService.Instance.AddEvent(new LogEvent("old", Severity.Information) { EventDate = DateTime.Now.AddHours(-1) });
            DateTime since = DateTime.Now.AddMinutes(-1);
            LoggerService.LogError("failed \u0001", new InvalidOperationException("disk full"));
            LoggerService.LogInformation("done");

            var infos = LoggerService.Instance.FillLogMessagesAndDatesFromDate(since);
            string[] messages = null;
            DateTime[] dates = null;
            LoggerService.Instance.FillLogMessagesAndDatesFromDate(since, ref messages, ref dates);

            Assert.Equal(2, infos.Count);
            // Results use the message with details appended, and the control character U+0001
            // comes out as "0x1".
            Assert.StartsWith("failed 0x1" + Environment.NewLine + "Error type: System.InvalidOperationException", infos[0].Message);
            Assert.Equal("done", infos[1].Message);
            // Dates are the entries' own, in list order: the items after "old".
            Assert.Equal(LoggerService.Instance.GetItems().Skip(1).Select(e => e.EventDate), infos.Select(i => i.EventDate));
            // The ref overload fills two arrays that match the list overload item by item.
            Assert.Equal(infos.Select(i => i.Message), messages);
            Assert.Equal(infos.Select(i => i.EventDate), dates);
        }

        [Fact]
        public void LowerMaxEntriesDropsTheOldestAtOnce()
        {
            LoggerService.LogInformation("first");
            LoggerService.LogInformation("second");
            LoggerService.LogInformation("third");

            // With three entries and a new limit of two, trimming happens at once and keeps the
            // newest two.
            LoggerService.Instance.SetMaxEntries(2);

            Assert.Equal(2, LoggerService.Instance.GetMaxEntries());
            Assert.Equal(new[] { "second", "third" }, Messages());
        }
    }
}
