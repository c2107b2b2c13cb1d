/*
 * Offers the same to-and-from-XML calls as Serialization, built on DataContractSerializer instead.
 * Objects are written straight to the target stream, and every read path goes through FromStream.
 * Unlike Serialization, ToString logs a failure and then rethrows it instead of returning an empty
 * string. FromBytes adds reading from a byte array.
 */
using System.IO;
using System.Xml;
using System.Text;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace BELROREN.Crawler.Library {
    public class Serialization2 {
        public static MemoryStream ToStream<T>(T serializeObject) {
            var memoryStream = new MemoryStream();
            var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8)
            {
                Formatting = Formatting.Indented
            };
            var xmlSerialiserNamespaces = new XmlSerializerNamespaces();
            xmlSerialiserNamespaces.Add("", "");
            var xmlSerializer = new DataContractSerializer(typeof(T));

            // WriteObject targets the memory stream itself and writes UTF-8 XML.
            xmlSerializer.WriteObject(memoryStream, serializeObject);
            // Rewinds so the returned stream can be read, or passed to FromStream, right away.
            memoryStream.Position = 0;
            return memoryStream;
        }

        /// <summary>
        /// Writes at the caller's stream's current position and neither rewinds nor closes it; the
        /// caller keeps ownership of the stream.
        /// </summary>
        public static void ToStream<T>(T serializeObject, Stream stream) {
            var xmlTextWriter = new XmlTextWriter(stream, Encoding.UTF8) {Formatting = Formatting.Indented};
            var xmlSerialiserNamespaces = new XmlSerializerNamespaces();
            xmlSerialiserNamespaces.Add("", "");
            var xmlSerializer = new DataContractSerializer(typeof(T));

            xmlSerializer.WriteObject(stream, serializeObject);
        }

        /// <summary>
        /// The memory stream is disposed after its bytes are copied; ToArray returns the whole
        /// content whatever the position.
        /// </summary>
        public static string ToString<T>(T serializeObject) {
            try {
                using (var ms = ToStream(serializeObject)) {
                    ms.Position = 0;
                    string xmlString = Utf8ByteArrayToString(ms.ToArray()).Trim();
                    return (xmlString);
                }
            } catch (System.Exception e) {
                // Logs and rethrows, so callers still see the original exception.
                Debug.WriteLine(e);
                throw;
            }
        }

        public static void ToFile<T>(T serializeObject, FileInfo saveFile) {
            try {
                // CreateText overwrites an existing file; serialization runs first, so if it
                // fails the file is left untouched.
                var xmlString = Serialization2.ToString(serializeObject);
                using (var sw = saveFile.CreateText()) {
                    sw.Write(xmlString);
                }
            } catch (System.Exception e) {
                Debug.WriteLine(e);
                throw;
            }
        }

        public static T FromStream<T>(Stream stream) {
            var xmlSerializer = new DataContractSerializer(typeof(T));
            return (T)xmlSerializer.ReadObject(stream);
        }

        /// <summary>
        /// Reads the entire array; the stream is disposed once deserialization returns.
        /// </summary>
        public static T FromBytes<T>(byte[] bytes) {
            using (var stream = new MemoryStream(bytes, 0, bytes.Length)) {
                return FromStream<T>(stream);
            }
        }

        public static T FromFile<T>(string fileName) {
            // Opens the file read-only and closes it even if deserialization throws.
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
                return FromStream<T>(fs);
            }
        }

        public static T FromXml<T>(string xml) {
            var memoryStream = new MemoryStream(StringToUtf8ByteArray(xml));
            return FromStream<T>(memoryStream);
        }

        private static string Utf8ByteArrayToString(byte[] characters) {
            return Encoding.UTF8.GetString(characters);
        }

        private static byte[] StringToUtf8ByteArray(string xml) {
            var encoding = new UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(xml);
            return byteArray;
        }
    }
}
