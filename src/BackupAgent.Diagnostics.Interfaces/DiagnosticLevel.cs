namespace BackupAgent.Diagnostics.Interfaces
{
    /// <summary>
    /// How detailed a diagnostic report is.
    /// </summary>
    public enum DiagnosticLevel
    {
        Verbose
    }
}
