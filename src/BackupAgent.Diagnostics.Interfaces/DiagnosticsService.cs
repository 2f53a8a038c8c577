using System.Diagnostics;

namespace BackupAgent.Diagnostics.Interfaces
{
    /// <summary>
    /// Writes diagnostic reports to System.Diagnostics.Trace.
    /// </summary>
    public class DiagnosticsService
    {
        private static readonly DiagnosticsService instance = new DiagnosticsService();

        public static DiagnosticsService Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Writes one line with the level, the messages and the parameters.
        /// </summary>
        public void ReportDiaganostigInformation(DiagnosticLevel level, object[] parameters, params string[] messages)
        {
            Trace.WriteLine(string.Format("{0}: {1} [{2}]", level, string.Join("; ", messages),
                                          string.Join(", ", parameters)));
        }
    }
}
