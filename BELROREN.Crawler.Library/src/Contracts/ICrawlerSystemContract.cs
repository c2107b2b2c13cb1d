using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROREN.Crawler.Library.Core;
using BELROREN.Search.Library.Search;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Contracts
{
    /// <summary>
    /// WCF calls the static GetSearchProviders method on KnownSearchProviders to learn which extra
    /// types may appear in messages, so new search provider types must be returned there before
    /// they can cross the wire.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType("GetSearchProviders", typeof(KnownSearchProviders))]
    public interface ICrawlerSystemContract : IServiceHost
    {
        /// <summary>
        /// Returns one UriState per submitted watch point. The tags apply to every watch point in
        /// the call.
        /// </summary>
        [OperationContract]
        List<UriState> AddWatchPoints(UserInfo userInfo,string[] watchPoints, string[] tags);

        /// <summary>
        /// [Obsolete] only warns callers compiling against this interface. The operation is still
        /// published to WCF clients until its [OperationContract] is removed.
        /// </summary>
        [OperationContract]
        [Obsolete]
        SystemHostDescription[] GetHosts(UserInfo userInfo, string filter, int pageSize, int pageId);
        [Obsolete]
        [OperationContract]
        WatchPointDescription[] GetWatchPoints(UserInfo userInfo, int hostId);
        [Obsolete]
        [OperationContract]
        void UpdateWatchPoints(UserInfo userInfo, WatchPointDescription watchPointDescription);
        [OperationContract]
        bool DeleteWatchPoint(UserInfo userInfo, int watchpointId);
        [OperationContract]
        SystemHostDescription UpdateHost(UserInfo userInfo, SystemHostDescription hostDescription);
        [OperationContract]
        bool DeleteHost(UserInfo userInfo, int hostId);
        [OperationContract]
        WatchPointDescription GetWatchPoint(UserInfo userInfo, int watchpointId);
        [OperationContract]
        BlogEntity GetEntity(UserInfo userInfo, int entityId);


        /// <summary>
        /// Get a snippet of the latest entitys describing the content and whereabouts
        /// </summary>
        [Obsolete]
        [OperationContract]
        BlogEntity[] GetEntities(UserInfo userInfo, int watchPointId, int takeCount);
        [OperationContract]
        [Obsolete]
        BlogEntity[] GetLatestEntities(UserInfo userInfo, int takeCount);
        /// <summary>
        /// SearchRequest here is the type from BELROREN.Search.Library.Search. It is fully qualified
        /// to match the other search operations.
        /// </summary>
        [OperationContract]
        BlogSearchResponse SearchEntities(UserInfo userInfo, Search.Library.Search.SearchRequest request);

        /// <summary>
        /// Search for watchpoints
        /// </summary>
        /// <param name="userInfo">userInfo to identify the requesting user</param>
        /// <param name="request">query semantics for the search in form of a request</param>
        /// <returns>returns a query response</returns>
        [OperationContract]
        WatchpointSearchResponse SearchWatchPoints(UserInfo userInfo, SearchRequest request);

        /// <summary>
        /// Search for hosts
        /// </summary>
        /// <param name="userInfo">userInfo to identify the requesting user</param>
        /// <param name="request">query semantics for the search in form of a request</param>
        /// <returns>returns a query response</returns>
        [OperationContract]
        HostSearchResponse SearchHosts(UserInfo userInfo, SearchRequest request);
        /// <summary>
        /// Search for logs
        /// </summary>
        /// <param name="userInfo">userInfo to identify the requesting user</param>
        /// <param name="request">query semantics for the search in form of a request</param>
        /// <returns>returns a query response</returns>
        [OperationContract]
        LogSearchResponse SearchLogs(UserInfo userInfo, SearchRequest request);
        /// <summary>
        /// Returns a WatchPointDescription, so callers should use what comes back rather than the
        /// instance they sent.
        /// </summary>
        [OperationContract]
        WatchPointDescription UpdateWatchPoint(UserInfo userInfo, WatchPointDescription watchpoint);



        /// <summary>
        /// Get basic information about the storage of a document
        /// </summary>
        [OperationContract]
        StorageInfo GetDocumentStorage(UserInfo userInfo, int documentId);

        /// <summary>
        /// Get a document full document
        /// </summary>
        [OperationContract]
        byte[] GetDocument(UserInfo userInfo, int documentId, string filename);

        /// <summary>
        /// Takes a bare host name and returns the created host description.
        /// </summary>
        [OperationContract]
        SystemHostDescription CreateHost(UserInfo userInfo, string hostname);

        [OperationContract]
        MetsDocment GetMetsDocument(UserInfo userInfo, int entityId);

        [OperationContract]
        SystemStatus GetStatus(UserInfo userInfo);

        /// <summary>
        /// When reCreateRules is true, the watch point's extraction rules are rebuilt as well as
        /// its state being reset.
        /// </summary>
        [OperationContract]
        void ResetWatchPointById(UserInfo userInfo, int id, bool reCreateRules);

        [OperationContract]
        void ResetEntityById(UserInfo userInfo, int id);

        [OperationContract]
        UriStateSearchResponse SearchUriState(UserInfo userInfo, SearchRequest request);

        /// <summary>
        /// Looks up state by the URI string, not by numeric id.
        /// </summary>
        [OperationContract]
        UriState GetUriState(UserInfo userInfo, string fromUri);
    }
}
