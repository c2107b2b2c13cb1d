/*
 * Converts objects to and from XML with XmlSerializer, in memory, as strings and as files. Every
 * write path goes through ToStream, which produces indented UTF-8 with no namespace declarations.
 * Every read path goes through FromStream. ToString swallows failures and returns an empty string,
 * while ToFile logs them and rethrows.
 */
using System.IO;
using System.Xml;
using System.Text;
using System;
using System.Xml.Serialization;
using System.Diagnostics;

namespace BELROREN.Crawler.Library {
    public class Serialization {
        public static MemoryStream ToStream<T>(T serializeObject) {
            var memoryStream = new MemoryStream();
            var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8)
            {
                Formatting = Formatting.Indented
            };
            var xmlSerialiserNamespaces = new XmlSerializerNamespaces();
            var xmlSerializer = new XmlSerializer(typeof(T));
            // Mapping an empty prefix to an empty namespace keeps XmlSerializer from adding its
            // usual xsi and xsd declarations to the root.
            xmlSerialiserNamespaces.Add("", "");

            xmlSerializer.Serialize(xmlTextWriter, serializeObject, xmlSerialiserNamespaces);
            // BaseStream is the memory stream created above; the writer is not disposed, so the
            // stream stays open for the caller.
            return (MemoryStream)xmlTextWriter.BaseStream;
        }

        /// <summary>
        /// ToArray copies the whole content regardless of stream position, and Trim removes
        /// surrounding whitespace.
        /// </summary>
        public static string ToString<T>(T serializeObject) {
            try {
                var ms = ToStream(serializeObject);
                string xmlString = Utf8ByteArrayToString(ms.ToArray()).Trim();
                return (xmlString);
            } catch (System.Exception e) {
                Debug.WriteLine(e);
            }
            return string.Empty;
        }

        /// <summary>
        /// The text is built fully in memory before the file is created or overwritten.
        /// </summary>
        public static void ToFile<T>(T serializeObject, FileInfo saveFile) {
            try {
                string xmlString = Utf8ByteArrayToString(ToStream(serializeObject).ToArray()).Trim();
                using (var sw = saveFile.CreateText()) {
                    sw.Write(xmlString);
                }
            } catch (System.Exception e) {
                Debug.WriteLine(e);
                throw;
            }
        }

        public static T FromStream<T>(Stream stream) {
            var xmlSerializer = new XmlSerializer(typeof(T));
            return (T)xmlSerializer.Deserialize(stream);
        }
        public static T FromFile<T>(string fileName) {
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {
                return FromStream<T>(fs);
            }
        }

        /// <summary>
        /// Encodes the string as UTF-8 bytes, then deserializes from memory.
        /// </summary>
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
