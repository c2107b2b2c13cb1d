using System.IO;
using System.ServiceModel;
using BELROREN.CrawlerWeb2.CrawlerSystemApi;
using BELROREN.CrawlerWeb2.Helpers;
using System;

namespace BELROREN.CrawlerWeb2.Helpers
{
    public static class DocumentHelper
    {
        #region Public methods
        /// <summary>
        /// Load the storage info of a document
        /// </summary>
        /// <param name="documentId">Id of the document</param>
        public static StorageInfo LoadStorageInfo(int documentId)
        {
            // A new client is built for each call from the named binding in config and is disposed
            // when the call returns.
            using (var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"), new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
            {
                // GetWebServiceUser is null when no one is signed in, and that null is passed on
                // to the service.
                var info = client.GetDocumentStorage(UserHelper.GetWebServiceUser, documentId);

                return info;
            }
        }

        /// <summary>
        /// Download a document by id and file name
        /// </summary>
        /// <param name="documentId">Id of the document</param>
        /// <param name="fileName">File name of the document</param>
        public static byte[] LoadDocument(int documentId, string fileName)
        {
            using (var client = new CrawlerSystemContractClient(new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract"), new EndpointAddress(ConfigHelper.GetServiceApiUrl())))
            {
                // fileName goes to the service together with documentId; the bytes come back as
                // returned, with no local caching.
                byte[] documentBody = client.GetDocument(UserHelper.GetWebServiceUser, documentId, fileName);

                return documentBody;
            }
        }

        /// <summary>
        /// Append the correct byte prefix for the specified order (KB, MB, GB, TB)
        /// </summary>
        /// <param name="size">File size</param>
        /// <param name="decimalCount">Count of decimals, optional (default = 2)</param>
        /// <param name="byteSizeDivider">Compare difference, optional (default = 1024)</param>
        /// <returns>Decimal value with prefix (ex: "1.23 MB")</returns>
        public static string AppendPrefixForByteSize(long size, int decimalCount = 2, int byteSizeDivider = 1024)
        {
            // Storage prefixes
            string[] prefixes = { "Bytes", "KB", "MB", "GB", "TB" };

            long temp = size;
            int order = 0;

            // Each division by the divider moves up one prefix. For example, 1536 divided by 1024
            // gives 1, so order is 1. A negative or sub-divider size leaves order at 0, which is
            // Bytes.
            while ((temp = temp / byteSizeDivider) >= 1)
                order++;

            // Dividing the original size keeps the fraction, so 1536 gives 1.5 KB. Midpoint values
            // round away from zero.
            return string.Format("{0} {1}", Math.Round(size / Math.Pow(byteSizeDivider, order), decimalCount, MidpointRounding.AwayFromZero), prefixes[order]);
        }
        #endregion
    }
}
