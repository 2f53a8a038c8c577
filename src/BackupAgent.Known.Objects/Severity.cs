namespace BackupAgent.Known.Objects
{
    /// <summary>
    /// How serious a logged event is.
    /// </summary>
    public enum Severity
    {
        Information,
        Warning,
        Error
    }
}
