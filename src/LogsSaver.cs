/*
 * Default ILogsSaver that delegates to the IOHelper serialization helpers.
 */
using BackupAgent.Known.Objects;
using BackupAgent.Utils.IO;

namespace BackupAgent.Logging
{
    public class LogsSaver : ILogsSaver
    {
        public void Save(LogEvents events, string fileName)
        {
            IOHelper.SaveSerialized(events, fileName);
        }

        public LogEvents Load(string fileName)
        {
            LogEvents result = IOHelper.LoadSerialized<LogEvents>(fileName);
            // A null load result becomes an empty list, so callers always get a list back.
            if (result == null)
            {
                result = new LogEvents();
            }
            return result;
        }
    }
}
