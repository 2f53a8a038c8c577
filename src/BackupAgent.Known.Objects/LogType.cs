namespace BackupAgent.Known.Objects
{
    /// <summary>
    /// Kind of the logged item; callers pass their own numbers, packed into the event log code by
    /// EventLogWriter.
    /// </summary>
    public enum LogType
    {
    }
}
