using System.Collections.Generic;

namespace BackupAgent.Known.Objects
{
    /// <summary>
    /// The log list, saved and loaded as a whole.
    /// </summary>
    public class LogEvents : List<LogEvent>
    {
    }
}
