/*
 * Holds the source, watchpoint and output folders plus the last exported document id that
 * FtpPublisher reads and advances. Save and Load persist it as XML through XmlSerializer, so a
 * later run can resume after LastDocumentId.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace BELROREN.Crawler.Library.Core
{
    public class FTPData
    {
        private string _documentPath;
        public string DocumentPath
        {
            get { return this._documentPath; }
            set { this._documentPath = value; }
        }

        private string _wpPath;
        public string WatchpointPath
        {
            get { return this._wpPath; }
            set { this._wpPath = value; }
        }
        
        private string _outputPath;
        public string OutputPath
        {
            get { return this._outputPath; }
            set { this._outputPath = value; }
        }

        /// <summary>
        /// This is the highest id already exported. It defaults to 0, so a fresh run starts looking
        /// at id 1.
        /// </summary>
        private int _lastDocumentId;
        public int LastDocumentId
        {
            get { return this._lastDocumentId; }
            set { this._lastDocumentId = value; }
        }
        
        /// <summary>
        /// File.Create overwrites any existing file at this path.
        /// </summary>
        public static void Save(FTPData data, String filename)
        {
            var xmlSerializer = new XmlSerializer(typeof(FTPData));
            using (FileStream stream = File.Create(filename))
                xmlSerializer.Serialize(stream, data);
        }

        /// <summary>
        /// Returns null when the file is missing or its root does not deserialize to FTPData, so
        /// callers must build defaults themselves.
        /// </summary>
        public static FTPData Load(String filename)
        {
            if (!File.Exists(filename))
                return (null);

            var xmlSerializer = new XmlSerializer(typeof(FTPData));
            using (FileStream stream = File.Open(filename, FileMode.Open))
                return (xmlSerializer.Deserialize(stream) as FTPData);
        }
    }
}
