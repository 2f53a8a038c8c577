namespace BackupAgent.Known.Objects
{
    /// <summary>
    /// Step of an operation, packed into the event log code by EventLogWriter.
    /// </summary>
    public enum LogStep
    {
        All
    }
}
