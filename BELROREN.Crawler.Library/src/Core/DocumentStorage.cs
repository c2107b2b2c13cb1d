/*
 * Stores crawled web responses on disk, one folder per numeric document id, with the folders
 * grouped into bucket folders of FolderSize ids under a configurable root. The constructor scans
 * the existing folders so that numbering resumes after the highest id found. NextId hands out ids
 * under a lock, and DocumentPath maps an id to its folder. AddDocument creates a new folder
 * holding page.html, and the AppendToDocument overloads add numbered files to an existing folder.
 * Every write also records the file's metadata, MD5 and headers in that folder's data.xml, which
 * GetStorageInfo reads back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using System.Web;
using System.Configuration;
using BELROREN.Console.Helper;
using Lucene.Net.Index;
using Lucene.Net.Documents;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Analysis;
using BELROREN.Process.Library;
namespace BELROREN.Crawler.Library.Core
{
    public class DocumentStorage
    {
        /// <summary>
        /// Serializes access to _max inside NextId.
        /// </summary>
        private readonly object _lockObject;
        /// <summary>
        /// Next id to hand out; the constructor sets it to one past the highest id found on disk,
        /// or 0 when none is found.
        /// </summary>
        private int _max;

        public DocumentStorage()
        {
            // Falls back to the relative path "Storage/Documents" when the DocumentStorage app
            // setting is absent.
            this.RootStorage = ConfigurationManager.AppSettings["DocumentStorage"] != null ?ConfigurationManager.AppSettings["DocumentStorage"] : "Storage/Documents";
            _lockObject = new object();
            // Number of ids per bucket folder. DocumentPath derives every location from this
            // value, so changing it would point existing ids at different folders.
            this.FolderSize = 30000;

            // make sure that the directory is created at the application start-up.
            Directory.CreateDirectory(this.RootStorage);
            // Starts at 0, so when no folder name parses to a positive number the scan falls back
            // to bucket 0.
            int parentId = 0;

            // find the last folder created (biggest ID)
            _max = -1;

            #region find the last ID

            string path = this.RootStorage;

            if (Directory.Exists(path))
            {
                foreach (var f in Directory.GetDirectories(path))
                {
                    string name = Path.GetFileName(f);
                    int num = 0;

                    // For example, a root holding folders 0, 1 and 2 gives parentId 2; names that
                    // do not parse are skipped.
                    if (int.TryParse(name, out num))
                        if (parentId < num)
                            parentId = num;
                }
            }

            string parentFolderpath = Path.Combine(this.RootStorage, parentId.ToString());

            if (Directory.Exists(parentFolderpath))
            {
                // Only the highest bucket is searched, because ids grow with the bucket number.
                foreach (var f in Directory.GetDirectories(parentFolderpath))
                {
                    int num = 0;

                    // The extension is stripped before parsing, so a folder named "65000.x" would
                    // count as 65000.
                    if (int.TryParse(Path.GetFileNameWithoutExtension(f), out num))
                    {

                        if (_max < num)
                        {
                            _max = num;
                        }
                    }
                }
            }

            #endregion

            // With bucket 2 holding folders 60000 to 65000, _max becomes 65001; with no folders at
            // all, -1 becomes 0.
            _max++;
            // start after the last one.
            ConsoleHelper.WriteLine(ConsoleColor.Green, "Document generator is starting at " + _max);


        }

        public string RootStorage
        {
            get;
            set;
        }

        public int FolderSize
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the current value and then increments it inside the lock, so concurrent callers
        /// get distinct ids.
        /// </summary>
        public int NextId()
        {
            lock (this._lockObject)
            {
                return _max++;
            }
        }

        /// <summary>
        /// Read without the lock; it is the id that the next NextId call would return.
        /// </summary>
        public int MaxId
        {
            get
            {
                return _max;
            }
        }

        public string DocumentPath(int documentId)
        {
            // Documents are grouped FolderSize to a group folder, so with 30000 per folder, id
            // 65000 maps to RootStorage/2/65000 and id 29999 to RootStorage/0/29999.
            var path = Path.Combine(this.RootStorage, string.Format(@"{0}/{1}", (int)Math.Floor(((double)documentId) / this.FolderSize), documentId));
            return path;
        }

        /// <summary>
        /// Allocates a new id, creates its folder and writes the response body there as page.html.
        /// It then records the file in data.xml and returns the id.
        /// </summary>
        public int AddDocument(WebDocument webDocument, string extension, string type)
        {
            int documentId = NextId();
            string d = DocumentPath(documentId);
            Directory.CreateDirectory(d);

            string md5 = "";
            // FileMode.CreateNew throws an IOException if page.html already exists, so a leftover
            // folder under the same id makes the call fail instead of overwriting it.
            using (var c = new FileStream(Path.Combine(d, "page.html"), FileMode.CreateNew))
            {
                webDocument.Stream.CopyTo(c);
                c.Flush();
                // Rewinds the written file so the checksum is computed over the bytes just stored
                // on disk.
                c.Position = 0;

                md5 = Checksum.StringMD5(c);
            }
            // FileSize is taken from the source stream's Length, not from the written file.
            var fi = new StorageFileInfo()
            {
                ContentType = webDocument.ContentType,
                Created = DateTime.Now,
                FileSize = webDocument.Stream.Length,
                Tags = new List<StorageFileInfoTag>(),
                Uri = webDocument.RequestUri.AbsoluteUri,
                Filename = "page.html",
                Status = webDocument.StatusCode,
                StatusDescription = webDocument.StatusDescription,
                Type = type,
                MD5 = md5
            };

            // Each header becomes one Name/Value tag; a null header collection leaves Tags empty.
            if (webDocument.Headers != null)
            {
                foreach (var k in webDocument.Headers)
                {

                    fi.Tags.Add(new StorageFileInfoTag()
                    {
                        Name = k.Key,
                        Value = k.Value
                    });
                }
            }
            StorageInfo info = null;
            string infoFilePath = Path.Combine(d, "data.xml");
            // Reading an existing data.xml keeps its earlier entries; otherwise a fresh
            // StorageInfo is started.
            if (File.Exists(infoFilePath))
                info = Serialization.FromFile<StorageInfo>(infoFilePath);
            else
                info = new StorageInfo()
                {
                    Created = DateTime.Now,
                    FileInfos = new List<StorageFileInfo>()
                };

            // ajout du nouveau fichier
            info.FileInfos.Add(fi);

            // Rewrites the whole data.xml with the new entry included.
            Serialization.ToFile(info, new FileInfo(infoFilePath));
            return documentId;
        }

        /// <summary>
        /// Adds a further file to an existing document folder and stores linkPath as the entry's
        /// Path. Returns false without writing anything if the folder is missing.
        /// </summary>
        public bool AppendToDocument(WebDocument webDocument, int documentId, string linkPath, string extension, string type)
        {

            string documentPath = DocumentPath(documentId);

            if (!Directory.Exists(documentPath))
                return false;

            var files = Directory.GetFiles(documentPath);

            // The count includes page.html and data.xml. After AddDocument the first append is
            // therefore named "2.ext" and the next "3.ext".
            var count = files.Count();

            var filename = count.ToString() + "." + extension;

            string md5 = "";
            // CreateNew makes the call throw if the computed name already exists.
            using (var c = new FileStream(Path.Combine(documentPath, filename), FileMode.CreateNew))
            {
                webDocument.Stream.CopyTo(c);
                c.Flush();
                c.Position = 0;

                md5 = Checksum.StringMD5(c);
            }
            var fi = new StorageFileInfo()
            {
                ContentType = webDocument.ContentType,
                Created = DateTime.Now,
                FileSize = webDocument.Stream.Length,
                Tags = new List<StorageFileInfoTag>(),
                Uri = webDocument.RequestUri.AbsoluteUri,
                Filename = filename,
                Path = linkPath,
                Status = webDocument.StatusCode,
                StatusDescription = webDocument.StatusDescription,
                Type = type,
                MD5 = md5
            };
            if (webDocument.Headers != null)
            {
                foreach (var k in webDocument.Headers)
                {
                    fi.Tags.Add(new StorageFileInfoTag()
                    {
                        Name = k.Key,
                        Value = k.Value
                    });
                }
            }
            StorageInfo info = null;
            string infoFilePath = Path.Combine(documentPath, "data.xml");
            if (File.Exists(infoFilePath))
                info = Serialization.FromFile<StorageInfo>(infoFilePath);
            else
                info = new StorageInfo()
                {
                    Created = DateTime.Now,
                    FileInfos = new List<StorageFileInfo>()
                };

            // ajout du nouveau fichier
            info.FileInfos.Add(fi);

            Serialization.ToFile(info, new FileInfo(infoFilePath));
            return true;
        }

        /// <summary>
        /// Returns null when the document folder does not exist. A missing file inside an existing
        /// folder instead makes FileStream throw FileNotFoundException.
        /// </summary>
        public byte[] GetFile(int documentId, string filename)
        {
            string documentPath = DocumentPath(documentId);

            if (!Directory.Exists(documentPath))
                return null;

            using (var fs = new FileStream(Path.Combine(documentPath, filename), FileMode.Open))
            {
                var buffer = new byte[fs.Length];

                int offset = 0;

                // Reads in chunks of up to 4096 bytes until the buffer, sized to the file length,
                // is filled.
                while (offset < buffer.Length)
                {
                    offset += fs.Read(buffer, offset, Math.Min(4096, buffer.Length - offset));
                }

                return buffer;
            }


        }

        /// <summary>
        /// Returns null when either the folder or its data.xml is missing; otherwise returns the
        /// deserialized metadata.
        /// </summary>
        public StorageInfo GetStorageInfo(int documentId)
        {
            string path = DocumentPath(documentId);

            if (!Directory.Exists(path))
                return null;

            string infoFile = Path.Combine(path, "data.xml");

            if (!File.Exists(infoFile))
                return null;

            return Serialization.FromFile<StorageInfo>(infoFile);
        }

        /// <summary>
        /// Follows the same steps as the other overload, but takes a raw stream, content type, URI
        /// and header pairs directly. Status, StatusDescription and Path are left unset.
        /// </summary>
        public bool AppendToDocument(Stream stream, int documentId, string extension, string contenttype, string type, System.Uri uri, params KeyValuePair<string, string>[] headers)
        {
            string documentPath = DocumentPath(documentId);

            if (!Directory.Exists(documentPath))
                return false;

            var files = Directory.GetFiles(documentPath);

            var count = files.Count();

            var filename = count.ToString() + "." + extension;

            string md5 = "";
            using (var c = new FileStream(Path.Combine(documentPath, filename), FileMode.CreateNew))
            {
                // Copies from the stream's current position, while FileSize below still uses the
                // stream's full Length.
                stream.CopyTo(c);
                c.Flush();
                c.Position = 0;

                md5 = Checksum.StringMD5(c);
            }
            var fi = new StorageFileInfo()
            {
                ContentType = contenttype,
                Created = DateTime.Now,
                FileSize = stream.Length,
                Tags = new List<StorageFileInfoTag>(),
                Uri = uri.AbsoluteUri,
                Filename = filename,
                Type = type,
                MD5 = md5
            };
            // Because headers is a params array, it is empty when callers pass no pairs and null
            // only when null is passed explicitly.
            if (headers != null)
            {
                foreach (var k in headers)
                {
                    fi.Tags.Add(new StorageFileInfoTag()
                    {
                        Name = k.Key,
                        Value = k.Value
                    });
                }
            }
            StorageInfo info = null;
            string infoFilePath = Path.Combine(documentPath, "data.xml");
            if (File.Exists(infoFilePath))
                info = Serialization.FromFile<StorageInfo>(infoFilePath);
            else
                info = new StorageInfo()
                {
                    Created = DateTime.Now,
                    FileInfos = new List<StorageFileInfo>()
                };

            // ajout du nouveau fichier
            info.FileInfos.Add(fi);

            // Rewrites the whole data.xml with the new entry included.
            Serialization.ToFile(info, new FileInfo(infoFilePath));
            return true;
        }
    }
}
