using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Diagnostics;


namespace BELROREN.Search.Library
{
    /// <summary>
    /// Static helpers that convert objects to and from XML with DataContractSerializer. T must be
    /// serializable under a data contract.
    /// </summary>
    public class Serializer
    {
        /// <summary>
        /// Serializes an object to a stream.
        /// </summary>
        /// <typeparam name="T">The type of the object to be serialized.</typeparam>
        /// <param name="serializeObject">The object to be serialized.</param>
        /// <returns>A stream instance that represents the serialized value of the object.</returns>
        public static MemoryStream ToStream<T>(T serializeObject)
        {
            /* Serialize an object to a memory stream. */

            MemoryStream memoryStream = new MemoryStream();

            System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
            xmlTextWriter.Formatting = System.Xml.Formatting.Indented;

            System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
            ns.Add("", "");
            System.Runtime.Serialization.DataContractSerializer ser = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            // Writes the XML straight to the memory stream, encoded as UTF-8.
            ser.WriteObject(memoryStream, serializeObject);

            // Rewinds the stream so that callers read from the start. The caller owns the stream
            // and must dispose it.
            memoryStream.Position = 0;
            return memoryStream;
        }

        /// <summary>
        /// Converts a type of an object to a string.
        /// </summary>
        /// <typeparam name="T">The type of the object to be serialized.</typeparam>
        /// <param name="serializeObject">The object to be serialized.</param>
        /// <returns>A string that represents the serialized value of the object.</returns>
        public static string ToString<T>(T serializeObject)
        {
            // Any failure is written to debug output and swallowed, and the method then returns an
            // empty string.
            try
            {
                using (MemoryStream stream = Serializer.ToStream<T>(serializeObject))
                {

                    /* Convert a memory stream to a string. */
                    stream.Position = 0;
                    // Trim removes any whitespace around the XML text.
                    string temp = Serializer.Utf8ByteArrayToString(stream.ToArray()).Trim();

                    return temp;
                }
            }
            catch (Exception error)
            {
                Debug.WriteLine(error);
            }

            return string.Empty;
        }

        /// <summary>
        /// Serializes an object and writes it to a file.
        /// </summary>
        /// <typeparam name="T">The type of the object to be serialized.</typeparam>
        /// <param name="serializeObject">The object to be serialized.</param>
        /// <param name="saveFile">The file that the object is to be saved to.</param>
        public static void ToFile<T>(T serializeObject, FileInfo saveFile)
        {
            try
            {
                // The object is serialized first, so the file is left untouched if serialization fails.
                string xml;
                using (MemoryStream stream = Serializer.ToStream<T>(serializeObject))
                {
                    xml = Serializer.Utf8ByteArrayToString(stream.ToArray()).Trim();
                }

                // CreateText creates the file, or overwrites it if it exists, and writes UTF-8
                // text.
                using (StreamWriter writer = saveFile.CreateText())
                {
                    /* write the string to the file stream. */
                    writer.Write(xml);
                }
            }
            catch (Exception error)
            {
                // Errors are logged and then passed on to the caller.
                Debug.WriteLine(error);
                throw;
            }
        }

        /// <summary>
        /// Creates a new object from a type of a serialzied object stream.
        /// </summary>
        /// <typeparam name="T">The type of the object to be serialized.</typeparam>
        /// <param name="stream">The object stream to be serialized.</param>
        /// <returns>An object of type T that represents the value of the given stream.</returns>
        public static T FromStream<T>(System.IO.Stream stream)
        {
            System.Runtime.Serialization.DataContractSerializer ser = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
            // Reading starts at the stream's current position. The root of the XML must match the
            // data contract of T, or ReadObject throws.
            return (T)ser.ReadObject(stream);
        }

        /// <summary>
        /// Creates a new object from a type of a serialzied object byte array.
        /// </summary>
        /// <typeparam name="T">The type of the object to be serialized.</typeparam>
        /// <param name="bytes">The object byte array to be serialized.</param>
        /// <returns>An object of type T that represents the value of the given byte array.</returns>
        public static T FromBytes<T>(byte[] bytes)
        {
            // Wraps the whole array without copying it. A null array throws.
            using (MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length))
            {
                return Serializer.FromStream<T>(stream);
            }
        }

        /// <summary>
        /// Converts a type of an object to an object of a certain type.
        /// </summary>
        /// <typeparam name="T">The type of the object to be serialized.</typeparam>
        /// <param name="fileName">The name of the file containing the object.</param>
        /// <returns>An object of type T that represents the deserialized value of the object that was stored in the stream.</returns>
        public static T FromFile<T>(string fileName)
        {
            // The file must already exist, or FileMode.Open throws. It is opened for reading only.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return Serializer.FromStream<T>(fileStream);
            }
        }

        /// <summary>
        /// Converts a type of an object to an object of a certain type.
        /// </summary>
        /// <typeparam name="T">The type of the object to be serialized.</typeparam>
        /// <param name="xml">The xml to be serialized.</param>
        /// <returns>An object of type T that represents the deserialized value of the xml.</returns>
        public static T FromXml<T>(string xml)
        {
            // The string is encoded as UTF-8 bytes so that the serializer can read it as a stream.
            MemoryStream memoryStream = new MemoryStream(Serializer.StringToUtf8ByteArray(xml));
            return Serializer.FromStream<T>(memoryStream);
        }

        /// <summary>
        /// Converts a UTF-8 byte array to a string.
        /// </summary>
        /// <param name="characters">The bytes to be converted.</param>
        static string Utf8ByteArrayToString(byte[] characters)
        {

            string constructedString = System.Text.Encoding.UTF8.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Converts a string to a UTF-8 byte array
        /// </summary>
        /// <param name="xml">The string to be converted.</param>
        static byte[] StringToUtf8ByteArray(string xml)
        {
            // GetBytes never adds a byte-order mark, so the bytes hold only the encoded text.
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(xml);
            return byteArray;

        }

    }
}
