/*
 * Runs the stylesheet at the relative path Transforms/CWToMarc.xslt over crawled documents stored
 * as {bucket}/{id}.xml, where bucket is floor(id / bucket size). ProcessDocument writes one
 * document, with its watchpoint and file description appended to the root, into a caller's stream.
 * ProcessData writes new documents one file each under OutputPath, with only the watchpoint
 * appended, and advances Data.LastDocumentId as it goes. Data must be set before ProcessData and
 * is not saved here.
 */
using BELROREN.Console.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Diagnostics;
using System.Xml.XPath;

namespace BELROREN.Crawler.Library.Core
{
    public class FtpPublisher
    {
        private FTPData _data;
        public FTPData Data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        /// <summary>
        /// Id 61234 with dirSize 30000 reads "1/61234.xml", because 61234 / 30000 floors to 2 only
        /// from 60000 up: floor(2.04) is 2, so the path is "2/61234.xml". Returns false if that
        /// file is missing. The stylesheet is reloaded on every call.
        /// </summary>
        public static bool ProcessDocument(int documentId, string documentStoragePath, string watchpointStoragePath, string fileDescriptionPath, Stream stream, int dirSize = 30000)
        {
            var xslTransformer = new XslTransform();
            xslTransformer.Load("Transforms/CWToMarc.xslt");

            var filename = Path.Combine(documentStoragePath, String.Format("{0}/{1}.xml", (int)Math.Floor((double)documentId / (double)dirSize), documentId));
            if (!File.Exists(filename))
                return (false);

            var documentX = new XmlDocument();
            documentX.Load(filename);

            // Int32.Parse throws on non-numeric text, and a missing description.xml makes Load
            // throw. The watchpoint root becomes the last child of the document root.
            var node = documentX.SelectSingleNode("/BlogEntity/WatchPointId/text()");
            if (node != null)
            {
                var watchpointId = Int32.Parse(node.InnerText);

                var watchpointX = new XmlDocument();
                watchpointX.Load(Path.Combine(watchpointStoragePath, String.Format("{0}/description.xml", watchpointId)));
                documentX.DocumentElement.AppendChild(documentX.ImportNode(watchpointX.DocumentElement, true));
            }

            // The document's own DocumentId picks {bucket}/{id}/data.xml under
            // fileDescriptionPath, bucketed with the same dirSize. It is appended after the
            // watchpoint node.
            node = documentX.SelectSingleNode("/BlogEntity/DocumentId/text()");
            if (node != null)
            {
                var documentId_f = Int32.Parse(node.InnerText);

                var fileDescriptionX = new XmlDocument();
                fileDescriptionX.Load(Path.Combine(fileDescriptionPath, String.Format("{0}/{1}/data.xml", (int)Math.Floor((double)documentId_f / (double)dirSize), documentId_f)));

                documentX.DocumentElement.AppendChild(documentX.ImportNode(fileDescriptionX.DocumentElement, true));
            }

            // The output goes to the caller's stream, which is left open.
            xslTransformer.Transform(documentX, null, stream);
            return (true);
        }

        /// <summary>
        /// Exports, in ascending order, every post newer than LastDocumentId, but only from the
        /// first bucket, starting at the one that holds LastDocumentId + 1, that has newer posts.
        /// Returns true if anything was found, so a
        /// caller can loop until it returns false.
        /// </summary>
        public bool ProcessData()
        {
            ConsoleHelper.WriteLine(ConsoleColor.DarkYellow, "{0} Starting processing", DateTime.Now);

            var processedCount = 0;
            // Keeps the starting id only for the closing log message.
            var lastDocumentId = 0;

            Exception exception = null;
            var stopWatch = Stopwatch.StartNew();
            try
            {
                lastDocumentId = Data.LastDocumentId;

                var xslTransformer = new XslTransform();
                xslTransformer.Load("Transforms/CWToMarc.xslt");

                // Uses a fixed bucket size of 30000, so the store must be laid out with that size.
                // With LastDocumentId 59999, firstBucket is floor(60000 / 30000) = 2.
                var firstBucket = (int)Math.Floor((Data.LastDocumentId + 1) / 30000.0d);

                int intFileName;
                var fileIds = new List<int>();
                // Folder names that are not integers map to -1 and are dropped, since firstBucket
                // is at least 0 whenever LastDocumentId is not negative.
                var buckets = Directory.GetDirectories(Data.DocumentPath)
                    .Select(d => Int32.TryParse(Path.GetFileName(d), out intFileName) ? intFileName : -1)
                    .Where(b => b >= firstBucket)
                    .OrderBy(b => b)
                    .ToList();
                foreach (var bucket in buckets)
                {
                    // Scanning stops once any bucket yields newer ids, so one call exports at most
                    // one bucket's documents.
                    if (fileIds.Any())
                        break;
                    var dirName = Path.Combine(Data.DocumentPath, String.Format("{0}", bucket));
                    var files = Directory.GetFiles(dirName);
                    // Only the name is checked and not the extension, so any file whose name
                    // without extension is an integer counts.
                    foreach (var filename in files)
                        if (Int32.TryParse(Path.GetFileNameWithoutExtension(filename), out intFileName))
                            if (Data.LastDocumentId < intFileName)
                                fileIds.Add(intFileName);
                }

                // Ascending order keeps LastDocumentId rising. If a document throws partway
                // through, Data still holds the last id that was fully written.
                foreach (var documentId in fileIds.OrderBy(c => c))
                {
                    intFileName = documentId;

                    var documentX = new XmlDocument();
                    // The path is rebuilt from the id with a .xml extension, not taken from the
                    // scanned file name.
                    documentX.Load(Path.Combine(Data.DocumentPath, String.Format("{0}/{1}.xml", (int)Math.Floor(intFileName / 30000.0d), intFileName)));

                    var node = documentX.SelectSingleNode("/BlogEntity/WatchPointId/text()");
                    if (node != null)
                    {
                        var watchpointId = Int32.Parse(node.InnerText);

                        var watchpointX = new XmlDocument();
                        watchpointX.Load(Path.Combine(Data.WatchpointPath, String.Format("{0}/description.xml", watchpointId)));
                        documentX.DocumentElement.AppendChild(documentX.ImportNode(watchpointX.DocumentElement, true));
                    }

                    // Output goes to OutputPath/subID{id}/subID{id}.xml. Creating a directory that
                    // already exists does nothing, so a rerun overwrites the file in place.
                    var di = Directory.CreateDirectory(Path.Combine(Data.OutputPath, String.Format("subID{0}", intFileName)));
                    di.Create();

                    using (var fileStream = new FileStream(Path.Combine(di.FullName, String.Format("subID{0}.xml", intFileName)), FileMode.Create))
                        xslTransformer.Transform(documentX, null, fileStream);

                    // Advanced after each file is written, so a caller that saves Data through
                    // FTPData.Save resumes just after the last completed document.
                    Data.LastDocumentId = intFileName;
                    processedCount++;
                }

                return (fileIds.Any());
            }
            catch (Exception ex)
            {
                // Captured so the finally block can report the exception; "throw" then rethrows it
                // unchanged.
                exception = ex;
                throw;
            }
            finally
            {
                // This summary prints whether the call succeeds or fails. The elapsed time covers
                // the whole call, including the stylesheet load.
                String message = String.Format("{1} Completed in {0}\r\n", stopWatch.Elapsed, DateTime.Now);
                if (exception == null)
                    message += String.Format("Without any exception\r\n");
                else
                    message += String.Format("With exception {0}\r\n", exception.Message);
                message += String.Format("Starting from documentid {0}\r\n", lastDocumentId);
                message += String.Format("Processed {0} documents\r\n", processedCount);

                ConsoleHelper.WriteLine(ConsoleColor.Yellow, message);
            }
        }
    }
}
