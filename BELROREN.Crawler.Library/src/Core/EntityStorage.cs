/*
 * Stores blog entities as XML files on disk and hands out entity ids. Each entity file lives in a
 * numbered documents bucket chosen from its id. Each watch point keeps an ids.log listing, one per
 * line, the ids added for it. The constructor scans existing files so numbering continues after
 * them, and NextId hands out ids under a lock. The read methods find entities by id through the
 * same path scheme used when writing, either by walking a watch point's log or by counting down
 * from the newest id.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using BELROREN.Console.Helper;

namespace BELROREN.Crawler.Library.Core
{
    public class EntityStorage
    {
        public EntityStorage()
        {
            // Falls back to the relative path Storage/Entities when the EntityStorage app setting
            // is missing.
            RootStorage = ConfigurationManager.AppSettings["EntityStorage"] ?? @"Storage/Entities";
            _lockObject = new object();
            FolderSize = 30000;

            System.IO.Directory.CreateDirectory(RootStorage);

            // The starting id is found in two steps: first the highest-numbered bucket folder
            // under documents, then the highest-numbered xml file inside that bucket.
            int biggest = 0;
            _max = -1;

            string docRoot = Path.Combine(RootStorage, "documents");
            if (Directory.Exists(docRoot))
            {
                // Folder names that do not parse as whole numbers are skipped.
                foreach (string path in Directory.GetDirectories(docRoot))
                {
                    int val = 0;
                    if (int.TryParse(Path.GetFileName(path), out val))
                        if (biggest < val) biggest = val;
                }
            }

            // If no numbered folder exists, biggest stays 0 and bucket 0 is checked.
            string docIds = Path.Combine(RootStorage, "documents", biggest.ToString());
            if (Directory.Exists(docIds))
            {
                foreach (string path in Directory.GetFiles(docIds, "*.xml"))
                {
                    int val = 0;
                    if (int.TryParse(Path.GetFileNameWithoutExtension(path), out val))
                    {
                        if (_max < val) _max = val;
                    }
                }
            }

            // _max starts at -1, so with no files found the first id is 0; with 41.xml as the
            // largest file, numbering resumes at 42.
            _max++;

            ConsoleHelper.WriteLine(ConsoleColor.Green, "Entity generator is starting at " + _max);
        }

        public string RootStorage { get; set; }
        public int FolderSize { get; private set; }

        private readonly object _lockObject;
        private int _max;

        public int NextId()
        {
            // The lock gives concurrent callers distinct ids; the counter is kept only in this
            // field, and the constructor rebuilds it from disk.
            lock (_lockObject)
            {
                return _max++;
            }
        }

        public string WatchPointPath(int watchPointId)
        {
            string folder = Path.Combine(RootStorage, string.Format(@"watchpoints/{0}", watchPointId));
            return folder;
        }

        /// <summary>
        /// Entities are grouped in buckets of FolderSize ids. For example, with 30000, id 65000
        /// goes to documents/2.
        /// </summary>
        public string DocumentPath(int entityId)
        {
            // Flooring the division picks the bucket; ids 0 to 29999 land in documents/0.
            string folder = Path.Combine(RootStorage, string.Format(@"documents/{0}",
                (int)Math.Floor((double)entityId / (double)FolderSize)));
            return folder;
        }

        /// <summary>
        /// Appends the id to the watch point's ids.log before writing the entity file, and creates
        /// both folders as needed; adding the same entity again appends its id a second time.
        /// </summary>
        public void AddEntity(BlogEntity entity)
        {
            string folder = WatchPointPath(entity.WatchPointId);
            string idLog = Path.Combine(folder, "ids.log");
            Directory.CreateDirectory(folder);

            File.AppendAllText(idLog, entity.Id + "\r\n");

            folder = DocumentPath(entity.Id);
            string out_path = Path.Combine(folder, entity.Id+".xml");
            Directory.CreateDirectory(folder);
            Serialization.ToFile<BlogEntity>(entity, new FileInfo(out_path));
        }

        public BlogEntity GetEntity(int entityId)
        {
            string folder = DocumentPath(entityId);
            string out_path = Path.Combine(folder, entityId + ".xml");

            // A missing file gives null rather than an exception.
            if (!File.Exists(out_path))
                return null;
            else
                return Serialization.FromFile<BlogEntity>(out_path);
        }

        public BlogEntity[] GetEntities(int watchPointId, int takeCount)
        {
            string folder = WatchPointPath(watchPointId);
            string idLog = Path.Combine(folder, "ids.log");

            if (!File.Exists(idLog))
                return new BlogEntity[] { };
            
            List<BlogEntity> rslt = new List<BlogEntity>();
            int val = 0;
            BlogEntity item = null;
            // Reading the log backwards yields the most recently added ids first; lines that do
            // not parse, and ids with no file, are skipped.
            foreach (string line in File.ReadAllLines(idLog).Reverse())
            {
                if (int.TryParse(line, out val))
                {
                    item = GetEntity(val);
                    if (item != null) rslt.Add(item);
                }

                // A negative takeCount means no limit; with 5, the loop stops as soon as five
                // entities have been collected.
                if (0 <= takeCount && takeCount <= rslt.Count) 
                    break;
            }

            return rslt.ToArray();
        }

        public BlogEntity[] GetLatestEntities(int takeCount)
        {
            List<BlogEntity> rslt = new List<BlogEntity>();

            // Walks ids downward from _max - 1, skipping ids that have no file, until takeCount
            // entities are found or i reaches 0.
            for (int i = _max-1; 0 < i && 0 < takeCount; /* control at the end of the loop */)
            {
                BlogEntity entity = GetEntity(i--);
                if (entity != null)
                {
                    rslt.Add(entity);
                    takeCount--;
                }
            }

            return rslt.ToArray();
        }
    }
}
