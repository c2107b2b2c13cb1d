namespace BELROREN.CrawlerWeb2.CrawlerSystemApi
{
    using System.Runtime.Serialization;
    using System;

    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CrawlerSystemApi.ICrawlerSystemContract")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ICrawlerSystemContract
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceHost/Version", ReplyAction="http://tempuri.org/IServiceHost/VersionResponse")]
        string Version();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/AddWatchPoints", ReplyAction="http://tempuri.org/ICrawlerSystemContract/AddWatchPointsResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.UriState[] AddWatchPoints(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, string[] watchPoints, string[] tags);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetHosts", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetHostsResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.SystemHostDescription[] GetHosts(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, string filter, int pageSize, int pageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetWatchPoints", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetWatchPointsResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.WatchPointDescription[] GetWatchPoints(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int hostId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/UpdateWatchPoints", ReplyAction="http://tempuri.org/ICrawlerSystemContract/UpdateWatchPointsResponse")]
        void UpdateWatchPoints(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, BELROREN.CrawlerWeb2.CrawlerSystemApi.WatchPointDescription watchPointDescription);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/DeleteWatchPoint", ReplyAction="http://tempuri.org/ICrawlerSystemContract/DeleteWatchPointResponse")]
        bool DeleteWatchPoint(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int watchpointId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/UpdateHost", ReplyAction="http://tempuri.org/ICrawlerSystemContract/UpdateHostResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.SystemHostDescription UpdateHost(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, BELROREN.CrawlerWeb2.CrawlerSystemApi.SystemHostDescription hostDescription);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/DeleteHost", ReplyAction="http://tempuri.org/ICrawlerSystemContract/DeleteHostResponse")]
        bool DeleteHost(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int hostId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetWatchPoint", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetWatchPointResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.WatchPointDescription GetWatchPoint(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int watchpointId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetEntity", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetEntityResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.BlogEntity GetEntity(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int entityId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetEntities", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetEntitiesResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.BlogEntity[] GetEntities(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int watchPointId, int takeCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetLatestEntities", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetLatestEntitiesResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.BlogEntity[] GetLatestEntities(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int takeCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/SearchEntities", ReplyAction="http://tempuri.org/ICrawlerSystemContract/SearchEntitiesResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.BlogSearchResponse SearchEntities(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, BELROREN.CrawlerWeb2.CrawlerSystemApi.SearchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/SearchWatchPoints", ReplyAction="http://tempuri.org/ICrawlerSystemContract/SearchWatchPointsResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.WatchpointSearchResponse SearchWatchPoints(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, BELROREN.CrawlerWeb2.CrawlerSystemApi.SearchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/SearchHosts", ReplyAction="http://tempuri.org/ICrawlerSystemContract/SearchHostsResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.HostSearchResponse SearchHosts(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, BELROREN.CrawlerWeb2.CrawlerSystemApi.SearchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/SearchLogs", ReplyAction="http://tempuri.org/ICrawlerSystemContract/SearchLogsResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.LogSearchResponse SearchLogs(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, BELROREN.CrawlerWeb2.CrawlerSystemApi.SearchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/UpdateWatchPoint", ReplyAction="http://tempuri.org/ICrawlerSystemContract/UpdateWatchPointResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.WatchPointDescription UpdateWatchPoint(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, BELROREN.CrawlerWeb2.CrawlerSystemApi.WatchPointDescription watchpoint);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetDocumentStorage", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetDocumentStorageResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.StorageInfo GetDocumentStorage(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetDocument", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetDocumentResponse")]
        byte[] GetDocument(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int documentId, string filename);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/CreateHost", ReplyAction="http://tempuri.org/ICrawlerSystemContract/CreateHostResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.SystemHostDescription CreateHost(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, string hostname);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetMetsDocument", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetMetsDocumentResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.MetsDocment GetMetsDocument(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int entityId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetStatus", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetStatusResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.SystemStatus GetStatus(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/ResetWatchPointById", ReplyAction="http://tempuri.org/ICrawlerSystemContract/ResetWatchPointByIdResponse")]
        void ResetWatchPointById(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int id, bool reCreateRules);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/ResetEntityById", ReplyAction="http://tempuri.org/ICrawlerSystemContract/ResetEntityByIdResponse")]
        void ResetEntityById(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/SearchUriState", ReplyAction="http://tempuri.org/ICrawlerSystemContract/SearchUriStateResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.UriStateSearchResponse SearchUriState(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, BELROREN.CrawlerWeb2.CrawlerSystemApi.SearchRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICrawlerSystemContract/GetUriState", ReplyAction="http://tempuri.org/ICrawlerSystemContract/GetUriStateResponse")]
        BELROREN.CrawlerWeb2.CrawlerSystemApi.UriState GetUriState(BELROREN.CrawlerWeb2.CrawlerSystemApi.UserInfo userInfo, string fromUri);
    }
    
    /// <summary>
    /// Defines all LogItem types
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LogItemTypes", Namespace="http://schemas.datacontract.org/2004/07/BELROREN.Crawler.Library.Contracts")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum LogItemTypes : int {
        
        /// <summary>
        /// Defines a regular log message
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Message = 0,
        
        /// <summary>
        /// Defines a log warning
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 1,
        
        /// <summary>
        /// Defines and exception
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Exception = 2,
    }
    
    /// <summary>
    /// Defines different expression analyzer supported field types
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchFieldTypes", Namespace="http://schemas.datacontract.org/2004/07/BELROREN.Search.Library.Analyzer")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SearchFieldTypes : int {
        
        /// <summary>
        /// Defines a string expression analyzer field
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        String = 0,
        
        /// <summary>
        /// Defines a datetime expression analyzer field
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DateTime = 1,
        
        /// <summary>
        /// Defines a integer expression analyzer field
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Integer = 2,
    }
    
    /// <summary>
    /// Defines the possible search expression sort order types
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SortOrderTypes", Namespace="http://schemas.datacontract.org/2004/07/BELROREN.Search.Library.Search")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SortOrderTypes : int {
        
        /// <summary>
        /// Defines an ascending sort order
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ascending = 0,
        
        /// <summary>
        /// Defines a descending sort order
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Descending = 1,
    }
    
    /// <summary>
    /// Defines the possible search expression sort types
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SortTypes", Namespace="http://schemas.datacontract.org/2004/07/BELROREN.Search.Library.Search")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SortTypes : int {
        
        /// <summary>
        /// Sort by document order
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Document = 0,
        
        /// <summary>
        /// Sort by score
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Score = 1,
        
        /// <summary>
        /// Sort by field
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Field = 2,
    }
    
    /// <summary>
    /// Defines all possible host states
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemHostState", Namespace="http://schemas.datacontract.org/2004/07/BELROREN.Crawler.Library.Core")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SystemHostState : int {
        
        /// <summary>
        /// Defines a new host
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        New = 0,
        
        /// <summary>
        /// Defines a disabled host
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Disabled = 1,
        
        /// <summary>
        /// Defines a ready host
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ready = 2,
        
        /// <summary>
        /// Defines a host with no watchpoints
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoWatchPoints = 3,
        
        /// <summary>
        /// Defines a active host
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Analyzing = 4,
    }
    
    /// <summary>
    /// Defines all possible watch point states
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemWatchPointState", Namespace="http://schemas.datacontract.org/2004/07/BELROREN.Crawler.Library.Core")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SystemWatchPointState : int {
        
        /// <summary>
        /// Defines a new watchpoint
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        New = 0,
        
        /// <summary>
        /// Defines a disabled watchpoint
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Disabled = 1,
        
        /// <summary>
        /// Defines a ready watchpoint
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ready = 2,
        
        /// <summary>
        /// Defines a watchpoint with no extraction rule
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingRule = 3,
        
        /// <summary>
        /// Defined a enabled but rebuilding watchpoint
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rebuilding = 4,
    }
    
    /// <summary>
    /// Defines all possible watch point types
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemWatchPointType", Namespace="http://schemas.datacontract.org/2004/07/BELROREN.Crawler.Library.Core")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SystemWatchPointType : int {
        
        /// <summary>
        /// Defines a RSS blog post watchpoint
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RssBlogPost = 0,
        
        /// <summary>
        /// Defines a RSS blog comment watchpoint
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RssBlogComment = 1,
        
        /// <summary>
        /// Defines a placeholder watchpoint
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 2,
    }
}
