using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;

namespace BELROREN.Crawler.Library
{
    [ServiceContract]
    public class ContentFilter
    {
        /// <summary>
        /// Number of ContentFilters needed to count for a Filter Match. 0 is treated as a 1
        /// </summary>
        public int Count { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// XPath filter used to limit the Content/Text. For example --> .//div[@class=headline]//span
        /// </summary>
        public string XPath { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Regular Expression filter used to limit the Content/Text. For example --> [^a]*
        /// </summary>
        public string XSelect { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Type of filter used to limit Content/Text to filters.
        /// 
        /// Allow will add the current filter as an OR statement limiting the Content/Text to be presented.
        /// 
        /// Exclude will struk out any Allow filter if XPath is matched.
        /// 
        /// Detect will use only the Detect filter and stop any advanced matches.
        /// </summary>
        public ContentFilterType Type { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Child items of current filter to be applied after the current filter match to get a final ExtractedText as the resulting Content/Text.
        /// </summary>
        public ContentFilter[] ChildItem { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Combines a ContentFilter and an array of ContentFilters into a new ContentFilter array.
        /// </summary>
        /// <param name="filters">Array of ContentFilters</param>
        /// <param name="filter">New ContentFilter</param>
        public static ContentFilter[] Combine(ContentFilter[] filters, ContentFilter filter)
        {
            // Builds a new array with filter appended last; the input array is left unchanged. A
            // null filters array throws.
            return new List<ContentFilter>(filters) { filter }.ToArray();
        }

        /// <summary>
        /// Serializes the ContentFilter into an xml string that can be used to create WatchPoints
        /// </summary>
        public static string Serialize(ContentFilter contentFilter)
        {
            // The stream is rewound before reading, so the whole serialized text is returned from
            // the start.
            using (MemoryStream builder = new MemoryStream())
            {
                Serialize(contentFilter, builder);
                builder.Position = 0;

                // The reader is not disposed here; the using block disposes the underlying
                // MemoryStream.
                StreamReader reader = new StreamReader(builder);
                return reader.ReadToEnd();
            }            
        }

        /// <summary>
        /// Serializes the ContentFilter into xml written to the given stream
        /// </summary>
        public static void Serialize(ContentFilter contentFilter, Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ContentFilter));

            using (MemoryStream ms = new MemoryStream())
            { 
                // Writes straight to the caller's stream; the local MemoryStream is never written
                // to.
                serializer.Serialize(stream, contentFilter);
            }

        }

        /// <summary>
        /// Deserializes a ContentFilter from xml
        /// </summary>
        public static ContentFilter DeSerialize(Stream stream)
        {
            XmlSerializer reader = new XmlSerializer(typeof(ContentFilter));
            // DTDs are ignored and no external resolver is used, so a DOCTYPE or external
            // reference in the input is not fetched while reading.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (XmlReader xmlReader = XmlReader.Create(stream, settings))
            {
                // Returns null if the root element deserializes to something other than a
                // ContentFilter.
                return reader.Deserialize(xmlReader) as ContentFilter;
            }
        }
    }
}
