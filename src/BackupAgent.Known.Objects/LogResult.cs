namespace BackupAgent.Known.Objects
{
    /// <summary>
    /// Outcome of a logged operation; EventLogWriter maps it to an entry type and a severity.
    /// </summary>
    public enum LogResult
    {
        Abort,
        Ok,
        Fail,
        Aborting,
        Warning
    }
}
