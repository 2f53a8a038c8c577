using System;

namespace BackupAgent.Known.Objects
{
    /// <summary>
    /// One entry of the log list; the setters and the parameterless constructor serve the
    /// serializer.
    /// </summary>
    public class LogEvent
    {
        public LogEvent()
        {
        }

        public LogEvent(string message, Severity severity)
            : this(message, severity, null)
        {
        }

        /// <summary>
        /// Details are the text that LogHelper.RenderExceptionDetails made; EventDate is the local
        /// time of creation.
        /// </summary>
        public LogEvent(string message, Severity severity, string details)
        {
            EventDate = DateTime.Now;
            Message = message;
            Severity = severity;
            Details = details;
        }

        public DateTime EventDate { get; set; }

        public Severity Severity { get; set; }

        public string Message { get; set; }

        public string Details { get; set; }

        /// <summary>
        /// The message, followed by a new line and the details when there are details.
        /// </summary>
        public string MessageForServer
        {
            get
            {
                if (string.IsNullOrEmpty(Details))
                {
                    return Message;
                }
                return Message + Environment.NewLine + Details;
            }
        }
    }
}
