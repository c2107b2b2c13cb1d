// The data types of ICrawlerSystemContract as BELROREN.Crawler.Library's CrawlerSystemWrapper sends them: the names and namespaces of the
// crawler's own types (BELROREN.Crawler.Library, BELROREN.Search.Library), lists as arrays.
namespace BELROREN.CrawlerWeb2.CrawlerSystemApi
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Each constant is a default data contract namespace: the fixed schemas prefix followed by a
    /// crawler-side CLR namespace. The serializer matches members by element name and namespace, so
    /// a type given the wrong constant no longer matches what the service writes.
    /// </summary>
    internal static class Ns
    {
        /// <summary>
        /// A type takes the constant of the namespace its counterpart lives in on the service, not
        /// the one of the type that uses it.
        /// </summary>
        public const string Contracts = "http://schemas.datacontract.org/2004/07/BELROREN.Crawler.Library.Contracts";
        public const string Core = "http://schemas.datacontract.org/2004/07/BELROREN.Crawler.Library.Core";
        /// <summary>
        /// The search request and facet types use this constant and SearchField uses the next one,
        /// so a single search response mixes members from three namespaces.
        /// </summary>
        public const string Search = "http://schemas.datacontract.org/2004/07/BELROREN.Search.Library.Search";
        public const string SearchCore = "http://schemas.datacontract.org/2004/07/BELROREN.Search.Library.Core";
    }

    [DataContract(Namespace = Ns.Contracts)]
    public partial class UserInfo
    {
        /// <summary>
        /// Without Order on the members, the serializer writes and expects them alphabetically,
        /// here Created, DisplayName, Id. Declaration order therefore has no effect, and only the
        /// names and the namespace must match the service's type.
        /// </summary>
        [DataMember] public bool Created { get; set; }
        [DataMember] public string Id { get; set; }
        [DataMember] public string DisplayName { get; set; }
    }

    [DataContract(Namespace = Ns.Contracts)]
    public partial class UriState
    {
        [DataMember] public DateTime Created { get; set; }
        /// <summary>
        /// Nullable, so an absent value travels as nil and reads back as null, distinct from 0.
        /// </summary>
        [DataMember] public int? EntityId { get; set; }
        [DataMember] public string FromUri { get; set; }
        [DataMember] public TimeStampValue[] Log { get; set; }
        [DataMember] public string Message { get; set; }
        [DataMember] public DateTime Modified { get; set; }
        [DataMember] public string ToUri { get; set; }
        /// <summary>
        /// Enums travel by member name, not by number, so a value the service sends that this enum
        /// has no member for makes the whole message fail to read.
        /// </summary>
        [DataMember] public UriStates Value { get; set; }
    }

    [DataContract(Namespace = Ns.Contracts)]
    public partial class TimeStampValue
    {
        [DataMember] public DateTime TimeStamp { get; set; }
        [DataMember] public string Value { get; set; }
    }

    [DataContract(Namespace = Ns.Contracts)]
    public partial class SystemStatus
    {
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public string Name { get; set; }
        /// <summary>
        /// A null array is sent as a nil element and an empty array as an empty element, so the two
        /// stay distinct after the round trip.
        /// </summary>
        [DataMember] public SystemStatusItem[] StatusItems { get; set; }
    }

    [DataContract(Namespace = Ns.Contracts)]
    public partial class SystemStatusItem
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Value { get; set; }
    }

    [DataContract(Namespace = Ns.Contracts)]
    public partial class MetsDocment
    {
        /// <summary>
        /// The class name is also the contract name, so renaming the class changes the element the
        /// serializer looks for unless DataContract is given a Name with the current spelling.
        /// </summary>
        [DataMember] public int BinaryDocumentId { get; set; }
        [DataMember] public int Id { get; set; }
        [DataMember] public string MD5 { get; set; }
        [DataMember] public string MetsXml { get; set; }
        [DataMember] public int? ParentEntityId { get; set; }
        [DataMember] public string Type { get; set; }
        [DataMember] public int WatchPointId { get; set; }
    }

    [DataContract(Namespace = Ns.Contracts)]
    public partial class LogItem
    {
        [DataMember] public string Body { get; set; }
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public int Id { get; set; }
        [DataMember] public int? ObjectId { get; set; }
        [DataMember] public string ObjectType { get; set; }
        [DataMember] public string Title { get; set; }
        /// <summary>
        /// LogItemTypes travels by member name, like every enum in these contracts.
        /// </summary>
        [DataMember] public LogItemTypes Type { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class SystemHostDescription
    {
        [DataMember] public bool Changed { get; set; }
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public int Id { get; set; }
        [DataMember] public DateTime Modified { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string OverrideUserAgent { get; set; }
        /// <summary>
        /// Owner is a UserInfo, whose own members keep the Contracts namespace even when nested
        /// inside this Core type.
        /// </summary>
        [DataMember] public UserInfo Owner { get; set; }
        [DataMember] public SystemHostState State { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class WatchPointDescription
    {
        [DataMember] public int? BlogEntityId { get; set; }
        [DataMember] public bool BlogImageSnapShot { get; set; }
        [DataMember] public bool Changed { get; set; }
        [DataMember] public bool CommentImageSnapShot { get; set; }
        [DataMember] public string CommentUri { get; set; }
        [DataMember] public string ContentType { get; set; }
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public bool DumpFiles { get; set; }
        [DataMember] public string Encoding { get; set; }
        [DataMember] public string Generator { get; set; }
        [DataMember] public int HostId { get; set; }
        [DataMember] public string HostUri { get; set; }
        [DataMember] public int Id { get; set; }
        [DataMember] public string Language { get; set; }
        [DataMember] public string LastExceptionType { get; set; }
        [DataMember] public string LastExecutionMessage { get; set; }
        [DataMember] public DateTime LastPoll { get; set; }
        [DataMember] public int LastPollCount { get; set; }
        [DataMember] public DateTime Modified { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public DateTime NextPoll { get; set; }
        [DataMember] public string OverrideUserAgent { get; set; }
        [DataMember] public int PollCount { get; set; }
        [DataMember] public bool PostImageSnapShot { get; set; }
        /// <summary>
        /// A TimeSpan member is written as an XML duration; for example, 90 minutes is sent as
        /// PT1H30M.
        /// </summary>
        [DataMember] public TimeSpan SchedulePollEvery { get; set; }
        /// <summary>
        /// SchedulePollEvery as text, read after it on the other side (as the crawler's own type has it).
        /// </summary>
        [DataMember] public string SchedulePollEveryStr
        {
            // The getter uses TimeSpan's constant format: 90 minutes gives "01:30:00" and two days
            // give "2.00:00:00", and the setter parses either back to the same value.
            get { return SchedulePollEvery.ToString(); }
            // Null or empty text gives TimeSpan.Zero. Text that TimeSpan.Parse rejects throws
            // FormatException, or OverflowException when out of range, and that fails the read.
            set { SchedulePollEvery = string.IsNullOrEmpty(value) ? TimeSpan.Zero : TimeSpan.Parse(value); }
        }
        [DataMember] public SystemWatchPointState State { get; set; }
        [DataMember] public string StatusCode { get; set; }
        [DataMember] public SystemWatchPointType Type { get; set; }
        [DataMember] public string Uri { get; set; }
    }

    /// <summary>
    /// A DataContract enum sends only members marked EnumMember, and sends them by name, so Post
    /// goes as the text "Post". Renaming a member breaks the exchange; changing its number does
    /// not.
    /// </summary>
    [DataContract(Namespace = Ns.Core)]
    public enum BlogEntityType
    {
        [EnumMember] Blog = 0,
        [EnumMember] Post = 1,
        [EnumMember] Comment = 2,
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class BlogEntity
    {
        [DataMember] public DateTime Date { get; set; }
        [DataMember] public int DocumentId { get; set; }
        /// <summary>
        /// Items are declared as the abstract base type. Each item arrives as one of the subclasses
        /// listed on BaseBlogElement, chosen by the type attribute the serializer writes beside it.
        /// </summary>
        [DataMember] public BaseBlogElement[] Elements { get; set; }
        [DataMember] public string Encoding { get; set; }
        [DataMember] public string EntityIdentifier { get; set; }
        [DataMember] public int Id { get; set; }
        [DataMember] public int? ParentId { get; set; }
        [DataMember] public string ParentUri { get; set; }
        [DataMember] public BlogEntityType Type { get; set; }
        [DataMember] public string Uri { get; set; }
        [DataMember] public string Value { get; set; }
        [DataMember] public int WatchPointId { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    [KnownType(typeof(BlogElement))]
    [KnownType(typeof(BlogElementLink))]
    public abstract partial class BaseBlogElement
    {
        /// <summary>
        /// This Type member is plain data sent like Value and plays no part in choosing the
        /// subclass. A subclass missing from the KnownType list cannot be read when the service
        /// sends it.
        /// </summary>
        [DataMember] public string Type { get; set; }
        [DataMember] public string Value { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class BlogElement : BaseBlogElement
    {
        /// <summary>
        /// Sub-elements are typed BlogElement[], so a BlogElementLink, which does not derive from
        /// BlogElement, cannot appear among them; links occur only in BlogEntity.Elements.
        /// </summary>
        [DataMember] public BlogElement[] SubElements { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class BlogElementLink : BaseBlogElement
    {
        /// <summary>
        /// Uri is the only member a link adds to the inherited Type and Value pair.
        /// </summary>
        [DataMember] public string Uri { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class StorageInfo
    {
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public StorageFileInfo[] FileInfos { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class StorageFileInfo
    {
        [DataMember] public string ContentType { get; set; }
        [DataMember] public DateTime Created { get; set; }
        /// <summary>
        /// FileSize is a long, so sizes beyond int.MaxValue bytes still fit.
        /// </summary>
        [DataMember] public long FileSize { get; set; }
        [DataMember] public string Filename { get; set; }
        [DataMember] public string MD5 { get; set; }
        [DataMember] public string Path { get; set; }
        [DataMember] public string Status { get; set; }
        [DataMember] public string StatusDescription { get; set; }
        [DataMember] public StorageFileInfoTag[] Tags { get; set; }
        [DataMember] public string Type { get; set; }
        [DataMember] public string Uri { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class StorageFileInfoTag
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Value { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class BlogSearchResponse
    {
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public FacetGroup[] Facets { get; set; }
        [DataMember] public int HitTotal { get; set; }
        [DataMember] public int IndexTotal { get; set; }
        [DataMember] public int LastId { get; set; }
        /// <summary>
        /// Matches is the only member whose type differs among the five search response types. Each
        /// match wraps one object together with its identifier, index, score and type name.
        /// </summary>
        [DataMember] public BlogSearchMatch[] Matches { get; set; }
        /// <summary>
        /// Sent as an XML duration, like SchedulePollEvery.
        /// </summary>
        [DataMember] public TimeSpan QueryTime { get; set; }
        [DataMember] public SearchField[] SearchFields { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class BlogSearchMatch
    {
        [DataMember] public string Identifier { get; set; }
        [DataMember] public int Index { get; set; }
        [DataMember] public BlogEntity Object { get; set; }
        [DataMember] public double Score { get; set; }
        [DataMember] public string TypeOf { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class WatchpointSearchResponse
    {
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public FacetGroup[] Facets { get; set; }
        [DataMember] public int HitTotal { get; set; }
        [DataMember] public int IndexTotal { get; set; }
        [DataMember] public int LastId { get; set; }
        [DataMember] public WatchpointSearchMatch[] Matches { get; set; }
        [DataMember] public TimeSpan QueryTime { get; set; }
        [DataMember] public SearchField[] SearchFields { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class WatchpointSearchMatch
    {
        [DataMember] public string Identifier { get; set; }
        [DataMember] public int Index { get; set; }
        [DataMember] public WatchPointDescription Object { get; set; }
        [DataMember] public double Score { get; set; }
        [DataMember] public string TypeOf { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class HostSearchResponse
    {
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public FacetGroup[] Facets { get; set; }
        [DataMember] public int HitTotal { get; set; }
        [DataMember] public int IndexTotal { get; set; }
        [DataMember] public int LastId { get; set; }
        [DataMember] public HostSearchMatch[] Matches { get; set; }
        [DataMember] public TimeSpan QueryTime { get; set; }
        [DataMember] public SearchField[] SearchFields { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class HostSearchMatch
    {
        [DataMember] public string Identifier { get; set; }
        [DataMember] public int Index { get; set; }
        [DataMember] public SystemHostDescription Object { get; set; }
        [DataMember] public double Score { get; set; }
        [DataMember] public string TypeOf { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class LogSearchResponse
    {
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public FacetGroup[] Facets { get; set; }
        [DataMember] public int HitTotal { get; set; }
        [DataMember] public int IndexTotal { get; set; }
        [DataMember] public int LastId { get; set; }
        [DataMember] public LogSearchMatch[] Matches { get; set; }
        [DataMember] public TimeSpan QueryTime { get; set; }
        [DataMember] public SearchField[] SearchFields { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class LogSearchMatch
    {
        [DataMember] public string Identifier { get; set; }
        [DataMember] public int Index { get; set; }
        [DataMember] public LogItem Object { get; set; }
        [DataMember] public double Score { get; set; }
        [DataMember] public string TypeOf { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class UriStateSearchResponse
    {
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public FacetGroup[] Facets { get; set; }
        [DataMember] public int HitTotal { get; set; }
        [DataMember] public int IndexTotal { get; set; }
        [DataMember] public int LastId { get; set; }
        [DataMember] public UriStateSearchMatch[] Matches { get; set; }
        [DataMember] public TimeSpan QueryTime { get; set; }
        [DataMember] public SearchField[] SearchFields { get; set; }
    }

    [DataContract(Namespace = Ns.Core)]
    public partial class UriStateSearchMatch
    {
        [DataMember] public string Identifier { get; set; }
        [DataMember] public int Index { get; set; }
        [DataMember] public UriState Object { get; set; }
        [DataMember] public double Score { get; set; }
        [DataMember] public string TypeOf { get; set; }
    }

    [DataContract(Namespace = Ns.Search)]
    public partial class SearchRequest
    {
        [DataMember] public DateTime Created { get; set; }
        [DataMember] public bool ExcludeObject { get; set; }
        [DataMember] public FacetGroup[] FacetGroups { get; set; }
        [DataMember] public string[] OverrideDefaultSearchFields { get; set; }
        [DataMember] public int PageNumber { get; set; }
        [DataMember] public int PageSize { get; set; }
        [DataMember] public string Query { get; set; }
        /// <summary>
        /// A nested contract in the same Search namespace; leaving it null sends a nil element.
        /// </summary>
        [DataMember] public Sort SortOrder { get; set; }
    }

    [DataContract(Namespace = Ns.Search)]
    public partial class Sort
    {
        [DataMember] public string Field { get; set; }
        /// <summary>
        /// OrderBy and SortType are enums and travel by member name.
        /// </summary>
        [DataMember] public SortOrderTypes OrderBy { get; set; }
        [DataMember] public SortTypes SortType { get; set; }
    }

    [DataContract(Namespace = Ns.Search)]
    public partial class FacetGroup
    {
        /// <summary>
        /// FacetGroup carries both the fields to facet on and the facets found, so the same type
        /// serves in SearchRequest.FacetGroups and in each response's Facets.
        /// </summary>
        [DataMember] public Facet[] Facets { get; set; }
        [DataMember] public string[] Fields { get; set; }
    }

    [DataContract(Namespace = Ns.Search)]
    public partial class Facet
    {
        /// <summary>
        /// Count is a long, so facet counts above int.MaxValue fit.
        /// </summary>
        [DataMember] public long Count { get; set; }
        [DataMember] public string Value { get; set; }
    }

    [DataContract(Namespace = Ns.SearchCore)]
    public partial class SearchField
    {
        /// <summary>
        /// SearchField is the only type using the SearchCore constant. Its Type member is an enum
        /// sent by name, and the rest are flags or text.
        /// </summary>
        [DataMember] public bool DefaultField { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public bool Exclude { get; set; }
        [DataMember] public bool Indexable { get; set; }
        [DataMember] public bool Storable { get; set; }
        [DataMember] public SearchFieldTypes Type { get; set; }
        [DataMember] public bool UniqueIdentifier { get; set; }
    }
}
