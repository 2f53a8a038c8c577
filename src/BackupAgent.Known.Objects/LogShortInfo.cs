using System;

namespace BackupAgent.Known.Objects
{
    /// <summary>
    /// Message and date of one log entry as handed to the server.
    /// </summary>
    public class LogShortInfo
    {
        public LogShortInfo(string message, DateTime eventDate)
        {
            Message = message;
            EventDate = eventDate;
        }

        public string Message { get; private set; }

        public DateTime EventDate { get; private set; }
    }
}
