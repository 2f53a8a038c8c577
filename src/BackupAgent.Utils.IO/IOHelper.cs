using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace BackupAgent.Utils.IO
{
    /// <summary>
    /// Writes objects to files and reads them back with XmlSerializer.
    /// </summary>
    public static class IOHelper
    {
        public static void SaveSerialized<T>(T obj, string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                serializer.Serialize(writer, obj);
            }
        }

        /// <summary>
        /// A missing file gives default(T). Character checks are off because the serializer writes
        /// control characters such as U+0001 as character references that a default reader refuses.
        /// </summary>
        public static T LoadSerialized<T>(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return default(T);
            }

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false;
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
