namespace BackupAgent.Known.Objects
{
    /// <summary>
    /// Action being logged; callers pass their own numbers, packed into the event log code by
    /// EventLogWriter.
    /// </summary>
    public enum LogAction
    {
    }
}
