using System;
using System.ServiceModel;
using BELROREN.Crawler.Library.Contracts;

namespace BELROREN.Crawler.Library
{
    /// <summary>
    /// Describes an Uri
    /// </summary>
    [ServiceContract]
    public class UriDescription : IEquatable<UriDescription>
    {
        #region Public Properties

        /// <summary>
        /// The type of the page
        /// </summary>
        public PageType PageType { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Status of the object
        /// </summary>
        public UriDescriptionStatus Status { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// The depth of the document in the site
        /// </summary>
        public int Depth { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// The uri
        /// </summary>
        public Uri Uri { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// Description Id
        /// </summary>
        public int Id { [OperationContract] get; [OperationContract] set; }

        /// <summary>
        /// The date when created
        /// </summary>
        public DateTime Created { [OperationContract] get; [OperationContract] set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Identity is only the Uri; Id, Depth, Status and the rest are ignored, so descriptions of
        /// one address count as equal in sets.
        /// </summary>
        public override int GetHashCode()
        {
            return Uri.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as UriDescription;

            // A UriDescription may also compare equal to a bare Uri holding the same address, but
            // the Uri will not report equality back.
            return other != null ? Equals(other) : Uri.Equals(obj);
        }

        public bool Equals(UriDescription other)
        {
            // Throws when other is null or this Uri is null.
            return Uri.Equals(other.Uri);             
        }

        public override string ToString()
        {
            return Uri.ToString();
        }

        #endregion
    }
}
