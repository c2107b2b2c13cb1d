/*
 * Generic XML helpers: Save writes an object of type T to a file or a stream, ToString returns it
 * as XML text, and Load reads one back from a stream. All of them share one XmlSerializer for T,
 * created on first use.
 */
using System.IO;
using System.Xml.Serialization;

namespace BELROREN.Process.Library.Description
{
    public class DescriptionManager<T>
    {
        /// <summary>
        /// A static field in a generic class is separate for each closed type, so every T gets its
        /// own cached serializer.
        /// </summary>
        private static XmlSerializer _serializerObj;

        public static void Save(string filename, T pluginDescription)
        {
            // FileMode.Create truncates an existing file. FileShare.Read lets other readers open
            // the file while it is being written.
            using (FileStream stream = File.Open(filename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                Save(stream, pluginDescription);
            }
        }

        public static void Save(Stream stream, T pluginDescription)
        {
            if (_serializerObj == null)
                _serializerObj = new XmlSerializer(typeof (T));

            _serializerObj.Serialize(stream, pluginDescription);
        }

        public static string ToString(T pluginDescription)
        {
            if (_serializerObj == null)
                _serializerObj = new XmlSerializer(typeof (T));

            using (var stream = new MemoryStream())
            {
                _serializerObj.Serialize(stream, pluginDescription);
                // The stream is rewound to its start because serialization leaves the position at
                // the end.
                stream.Position = 0;
                var reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
        }

        public static T Load(Stream stream)
        {
            if (_serializerObj == null)
                _serializerObj = new XmlSerializer(typeof (T));

            return (T) _serializerObj.Deserialize(stream);
        }
    }
}
