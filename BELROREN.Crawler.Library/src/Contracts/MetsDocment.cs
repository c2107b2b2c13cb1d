/*
 * Holds MetsXml text and an MD5 string, linked to a watch point, a binary document and an optional
 * parent entity.
 */
using System;

namespace BELROREN.Crawler.Library.Contracts
{
    public class MetsDocment
    {
        public int Id { get; set; }
        public string MetsXml { get; set; }
        public int WatchPointId { get; set; }
        public int BinaryDocumentId { get; set; }
        public int? ParentEntityId { get; set; }
        public string Type { get; set; }
        public string MD5 { get; set; }
    }
}
