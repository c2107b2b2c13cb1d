/*
 * Metadata types serialized to each document folder's data.xml: one StorageInfo per folder,
 * holding one StorageFileInfo per stored file, each with its headers as Name/Value tags.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library.Core
{
    public class StorageInfo
    {
        public List<StorageFileInfo> FileInfos
        {
            get;set;
        }
        public DateTime Created
        {
            get;set;
        }
    }
    public class StorageFileInfo
    {
        public string ContentType { get; set; }
        public string Type { get; set; }
        public DateTime Created { get; set; }
        public long FileSize { get; set; }
        public string Filename { get; set; }
        public string Uri { get; set; }
        public List<StorageFileInfoTag> Tags { get; set; }
        /// <summary>
        /// Set only by the WebDocument overload of AppendToDocument, from its linkPath argument.
        /// </summary>
        public string Path { get; set; }
        public string MD5 { get; set; }
        public string Status { get; set; }
        public string StatusDescription { get; set; }
    }
    public class StorageFileInfoTag
    { 
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
