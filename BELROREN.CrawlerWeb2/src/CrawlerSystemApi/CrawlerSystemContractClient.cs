// The client half of the CrawlerSystemApi service reference (Reference.cs holds the contract), with the user the
// web's helpers attach to it.
namespace BELROREN.CrawlerWeb2.CrawlerSystemApi
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Transactions;
    using BELROREN.CrawlerWeb2.Helpers;
    using BELROREN.WCF.Communication;

    public partial class CrawlerSystemContractClient : ClientBase<ICrawlerSystemContract>, ICrawlerSystemContract
    {
        /// <summary>
        /// A client of the signed-in user's service (ServiceApis).
        /// </summary>
        public CrawlerSystemContractClient()
            : this(null, new EndpointAddress(ConfigHelper.GetServiceApiUrl()))
        {
        }

        /// <summary>
        /// The binding is the one BELROREN.WCF.Communication's RemoteEndpoint builds for the address, which the crawler console hosts
        /// ICrawlerSystemContract with; the named binding the callers pass ("WSHttpBinding_ICrawlerSystemContract")
        /// can't be read from configuration under Mono.
        /// </summary>
        public CrawlerSystemContractClient(Binding binding, EndpointAddress remoteAddress)
            : base(new RemoteEndpoint(remoteAddress.Uri.AbsoluteUri).Binding, remoteAddress)
        {
        }

        /// <summary>
        /// The user the calls are made for.
        /// </summary>
        public UserInfo User { get; set; }

        /// <summary>
        /// Mono's WSHttpBinding opens its channel factory (at the client's first channel: a call, or the closing of a
        /// client that made none) in a transaction scope that it never ends, which stays on the thread as the ambient
        /// transaction: the web's database work after it (and, the thread being pooled, of later requests) would run in
        /// it, never committed. The thread keeps the transaction it had.
        /// </summary>
        protected override ICrawlerSystemContract CreateChannel()
        {
            var ambient = Transaction.Current;
            try
            {
                return base.CreateChannel();
            }
            finally
            {
                Transaction.Current = ambient;
            }
        }

        public string Version() { return Channel.Version(); }
        public UriState[] AddWatchPoints(UserInfo userInfo, string[] watchPoints, string[] tags) { return Channel.AddWatchPoints(userInfo, watchPoints, tags); }
        public SystemHostDescription[] GetHosts(UserInfo userInfo, string filter, int pageSize, int pageId) { return Channel.GetHosts(userInfo, filter, pageSize, pageId); }
        public WatchPointDescription[] GetWatchPoints(UserInfo userInfo, int hostId) { return Channel.GetWatchPoints(userInfo, hostId); }
        public void UpdateWatchPoints(UserInfo userInfo, WatchPointDescription watchPointDescription) { Channel.UpdateWatchPoints(userInfo, watchPointDescription); }
        public bool DeleteWatchPoint(UserInfo userInfo, int watchpointId) { return Channel.DeleteWatchPoint(userInfo, watchpointId); }
        public SystemHostDescription UpdateHost(UserInfo userInfo, SystemHostDescription hostDescription) { return Channel.UpdateHost(userInfo, hostDescription); }
        public bool DeleteHost(UserInfo userInfo, int hostId) { return Channel.DeleteHost(userInfo, hostId); }
        public WatchPointDescription GetWatchPoint(UserInfo userInfo, int watchpointId) { return Channel.GetWatchPoint(userInfo, watchpointId); }
        public BlogEntity GetEntity(UserInfo userInfo, int entityId) { return Channel.GetEntity(userInfo, entityId); }
        public BlogEntity[] GetEntities(UserInfo userInfo, int watchPointId, int takeCount) { return Channel.GetEntities(userInfo, watchPointId, takeCount); }
        public BlogEntity[] GetLatestEntities(UserInfo userInfo, int takeCount) { return Channel.GetLatestEntities(userInfo, takeCount); }
        public BlogSearchResponse SearchEntities(UserInfo userInfo, SearchRequest request) { return Channel.SearchEntities(userInfo, request); }
        public WatchpointSearchResponse SearchWatchPoints(UserInfo userInfo, SearchRequest request) { return Channel.SearchWatchPoints(userInfo, request); }
        public HostSearchResponse SearchHosts(UserInfo userInfo, SearchRequest request) { return Channel.SearchHosts(userInfo, request); }
        public LogSearchResponse SearchLogs(UserInfo userInfo, SearchRequest request) { return Channel.SearchLogs(userInfo, request); }
        public WatchPointDescription UpdateWatchPoint(UserInfo userInfo, WatchPointDescription watchpoint) { return Channel.UpdateWatchPoint(userInfo, watchpoint); }
        public StorageInfo GetDocumentStorage(UserInfo userInfo, int documentId) { return Channel.GetDocumentStorage(userInfo, documentId); }
        public byte[] GetDocument(UserInfo userInfo, int documentId, string filename) { return Channel.GetDocument(userInfo, documentId, filename); }
        public SystemHostDescription CreateHost(UserInfo userInfo, string hostname) { return Channel.CreateHost(userInfo, hostname); }
        public MetsDocment GetMetsDocument(UserInfo userInfo, int entityId) { return Channel.GetMetsDocument(userInfo, entityId); }
        public SystemStatus GetStatus(UserInfo userInfo) { return Channel.GetStatus(userInfo); }
        public void ResetWatchPointById(UserInfo userInfo, int id, bool reCreateRules) { Channel.ResetWatchPointById(userInfo, id, reCreateRules); }
        public void ResetEntityById(UserInfo userInfo, int id) { Channel.ResetEntityById(userInfo, id); }
        public UriStateSearchResponse SearchUriState(UserInfo userInfo, SearchRequest request) { return Channel.SearchUriState(userInfo, request); }
        public UriState GetUriState(UserInfo userInfo, string fromUri) { return Channel.GetUriState(userInfo, fromUri); }
    }
}

namespace BELROREN.CrawlerWeb2
{
    /// <summary>
    /// Mono has no WSHttpBinding(string configurationName) (it throws NotImplementedException): the web's
    /// `new WSHttpBinding("WSHttpBinding_ICrawlerSystemContract")` find this one, nearer than System.ServiceModel's,
    /// and CrawlerSystemContractClient builds the binding from its address.
    /// </summary>
    public class WSHttpBinding : System.ServiceModel.WSHttpBinding
    {
        public WSHttpBinding(string configurationName)
        {
        }
    }
}
