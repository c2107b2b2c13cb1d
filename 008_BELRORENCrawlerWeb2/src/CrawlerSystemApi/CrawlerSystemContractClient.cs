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
        /// The binding is the one 001's RemoteEndpoint builds for the address, which the crawler console hosts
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
        /// Mono's WCF client leaves an ambient transaction on the calling thread that nothing completes; the database
        /// work after a call (and, the thread being pooled, of later requests) would run in it, never committed.
        /// </summary>
        private static T Call<T>(System.Func<T> call)
        {
            var ambient = Transaction.Current;
            try
            {
                return call();
            }
            finally
            {
                Transaction.Current = ambient;
            }
        }

        public string Version() { return Call(() => Channel.Version()); }
        public UriState[] AddWatchPoints(UserInfo userInfo, string[] watchPoints, string[] tags) { return Call(() => Channel.AddWatchPoints(userInfo, watchPoints, tags)); }
        public SystemHostDescription[] GetHosts(UserInfo userInfo, string filter, int pageSize, int pageId) { return Call(() => Channel.GetHosts(userInfo, filter, pageSize, pageId)); }
        public WatchPointDescription[] GetWatchPoints(UserInfo userInfo, int hostId) { return Call(() => Channel.GetWatchPoints(userInfo, hostId)); }
        public void UpdateWatchPoints(UserInfo userInfo, WatchPointDescription watchPointDescription) { Call(() => { Channel.UpdateWatchPoints(userInfo, watchPointDescription); return 0; }); }
        public bool DeleteWatchPoint(UserInfo userInfo, int watchpointId) { return Call(() => Channel.DeleteWatchPoint(userInfo, watchpointId)); }
        public SystemHostDescription UpdateHost(UserInfo userInfo, SystemHostDescription hostDescription) { return Call(() => Channel.UpdateHost(userInfo, hostDescription)); }
        public bool DeleteHost(UserInfo userInfo, int hostId) { return Call(() => Channel.DeleteHost(userInfo, hostId)); }
        public WatchPointDescription GetWatchPoint(UserInfo userInfo, int watchpointId) { return Call(() => Channel.GetWatchPoint(userInfo, watchpointId)); }
        public BlogEntity GetEntity(UserInfo userInfo, int entityId) { return Call(() => Channel.GetEntity(userInfo, entityId)); }
        public BlogEntity[] GetEntities(UserInfo userInfo, int watchPointId, int takeCount) { return Call(() => Channel.GetEntities(userInfo, watchPointId, takeCount)); }
        public BlogEntity[] GetLatestEntities(UserInfo userInfo, int takeCount) { return Call(() => Channel.GetLatestEntities(userInfo, takeCount)); }
        public BlogSearchResponse SearchEntities(UserInfo userInfo, SearchRequest request) { return Call(() => Channel.SearchEntities(userInfo, request)); }
        public WatchpointSearchResponse SearchWatchPoints(UserInfo userInfo, SearchRequest request) { return Call(() => Channel.SearchWatchPoints(userInfo, request)); }
        public HostSearchResponse SearchHosts(UserInfo userInfo, SearchRequest request) { return Call(() => Channel.SearchHosts(userInfo, request)); }
        public LogSearchResponse SearchLogs(UserInfo userInfo, SearchRequest request) { return Call(() => Channel.SearchLogs(userInfo, request)); }
        public WatchPointDescription UpdateWatchPoint(UserInfo userInfo, WatchPointDescription watchpoint) { return Call(() => Channel.UpdateWatchPoint(userInfo, watchpoint)); }
        public StorageInfo GetDocumentStorage(UserInfo userInfo, int documentId) { return Call(() => Channel.GetDocumentStorage(userInfo, documentId)); }
        public byte[] GetDocument(UserInfo userInfo, int documentId, string filename) { return Call(() => Channel.GetDocument(userInfo, documentId, filename)); }
        public SystemHostDescription CreateHost(UserInfo userInfo, string hostname) { return Call(() => Channel.CreateHost(userInfo, hostname)); }
        public MetsDocment GetMetsDocument(UserInfo userInfo, int entityId) { return Call(() => Channel.GetMetsDocument(userInfo, entityId)); }
        public SystemStatus GetStatus(UserInfo userInfo) { return Call(() => Channel.GetStatus(userInfo)); }
        public void ResetWatchPointById(UserInfo userInfo, int id, bool reCreateRules) { Call(() => { Channel.ResetWatchPointById(userInfo, id, reCreateRules); return 0; }); }
        public void ResetEntityById(UserInfo userInfo, int id) { Call(() => { Channel.ResetEntityById(userInfo, id); return 0; }); }
        public UriStateSearchResponse SearchUriState(UserInfo userInfo, SearchRequest request) { return Call(() => Channel.SearchUriState(userInfo, request)); }
        public UriState GetUriState(UserInfo userInfo, string fromUri) { return Call(() => Channel.GetUriState(userInfo, fromUri)); }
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
