/*
 * Contract for persisting a LogEvents list to a named file and reading it back.
 */
using BackupAgent.Known.Objects;

namespace BackupAgent.Logging
{
    public interface ILogsSaver
    {
        void Save(LogEvents events, string fileName);
        LogEvents Load(string fileName);
    }
}
