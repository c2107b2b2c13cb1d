/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, using UTF-8 in both
 * directions, so a string written by ToString reads back with FromString for the same T.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace BELROREN.Common.Xml
{
    /// <summary>
    /// Turns an object into a string and back.
    /// </summary>
    public interface ISerializer
    {
        string ToString<T>(T value);
        T FromString<T>(string value);
    }

    /// <summary>
    /// ISerializer writing JSON with the DataContractJsonSerializer.
    /// </summary>
    public class JsonSerialization : ISerializer
    {
        public string ToString<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                // A new serializer is built for each call from the static type T.
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
                // ToArray copies only the bytes written, with no unused buffer space after them.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public T FromString<T>(string value)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(value)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
