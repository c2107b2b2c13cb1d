/*
 * Publishes a CrawlerSystem as one WCF service. Most operations forward to the matching
 * CrawlerSystem method. On failure they write the call's arguments and the exception chain to the
 * Windows event log, then rethrow. The constructor builds the ServiceHost with one endpoint per
 * base address and prepares the event source. Initialize must then be called: it starts the
 * CrawlerSystem, opens the host and records each crawler endpoint's URI in the ServiceApis table.
 * UnInitialize closes the host and stops the system.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROREN.Crawler.Library.Contracts;
using BELROREN.Crawler.Library.Core;
using System.ServiceModel;
using System.IO;
using BELROREN.WCF.Communication;
using BELROREN.Console.Helper;
using System.Diagnostics;
using BELROREN.Search.Library.Search;
using BELROREN.Crawler.Library.Models;
using System.Data.Entity.Core.Objects;

namespace BELROREN.Crawler.Library.Wrappers
{
	/// <summary>
	/// InstanceContextMode.Single is required because the constructor hands this existing object to
	/// ServiceHost; WCF then routes every call from every client to this one instance, so its state
	/// is shared by all of them.
	/// </summary>
	[ServiceBehavior(InstanceContextMode=InstanceContextMode.Single)]
	public class CrawlerSystemWrapper : ICrawlerSystemContract, IServiceHost
	{
		/// <summary>
		/// Created once in the constructor and never replaced; Initialize and UnInitialize only
		/// open or close it, depending on its State.
		/// </summary>
		private readonly ServiceHost _serviceHost;

		/// <summary>
		/// Gets or sets the value of CrawlerSystem
		/// </summary>
		public CrawlerSystem CrawlerSystem { get; set; }

		/// <summary>
		/// Bound to the CrawlerSystem event source; each wrapped operation writes its failure here
		/// as an Error entry, while Initialize and UnInitialize also add Information and Warning
		/// entries.
		/// </summary>
		readonly EventLog _eventLogger;

		public CrawlerSystemWrapper(CrawlerSystem crawlerSystem, params Uri[] baseAddresses)
		{
			CrawlerSystem = crawlerSystem;
			_serviceHost = new ServiceHost(this, baseAddresses);
			// Each base address gets this contract's endpoint, with the binding its scheme calls for.
			foreach (var address in baseAddresses)
				_serviceHost.AddServiceEndpoint(typeof(ICrawlerSystemContract), new RemoteEndpoint(address.ToString()).Binding, "");

            // If the CrawlerSystem source is not registered, it is created in the BF log and the
            // process exits with code -1 instead of continuing, so construction completes only on
            // a run where the source already exists.
            if (!EventLog.SourceExists("CrawlerSystem"))
            {
                EventLog.CreateEventSource("CrawlerSystem", "BF");
                ConsoleHelper.WriteLine(ConsoleColor.Red, "EventLog does not exist, creating one. System needs to restart");
                Environment.Exit(-1);
            }
            _eventLogger = new EventLog();
            _eventLogger.Source = "CrawlerSystem";
            // Recorded on each construction, so the event log shows the working directory the
            // service was started from.
            _eventLogger.WriteEntry("Crawler system executed from " + Environment.CurrentDirectory, EventLogEntryType.Information);
		}



		/// <summary>
		/// Reports the version of the assembly that declares this wrapper's runtime type;
		/// CrawlerSystem is not consulted.
		/// </summary>
		public string Version()
		{
			return GetType().Assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// Every string is turned into a Uri by ToArray before AddWatchPoint is called, so one
		/// malformed entry throws before any watch point is added, and that exception is logged and
		/// rethrown. A null array returns an empty list instead of an error, and tags is only ever
		/// written to the log.
		/// </summary>
		public List<UriState> AddWatchPoints(UserInfo userInfo, string[] watchPoints, string[] tags)
		{
            try
            {
                if (watchPoints != null)
                    return CrawlerSystem.AddWatchPoint(watchPoints.Select(c => new Uri(c)).ToArray());
                return new List<UriState>();
            }
            catch(Exception e)
            {
                // watchPoints cannot be null here, because a null array returns before anything
                // can throw; a null tags argument is formatted as empty text.
                var m = ExceptionToString(string.Format("AddWatchPoints (userinfo = {0}, watchpoint = [{1}], tags = [{2}])", userInfo, string.Join(", ", watchPoints), tags != null ? string.Join(", ", tags) : null), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                // A bare throw rethrows the same exception with its stack trace intact, so WCF
                // still sees the original failure after it has been logged; every wrapped method
                // below follows this log-then-rethrow shape.
                throw;
            }
		}

		public SystemHostDescription CreateHost(UserInfo userInfo, string hostname)
		{
            try
            {
                bool isNew;
                var host = CrawlerSystem.AddHost(hostname, out isNew);
                // AddHost reports through isNew whether this call created the host; for a hostname
                // that was already known the method returns null rather than the existing
                // description, so a non-null result always means a new host.
                if (!isNew)
                    return null;
                return host.Description;
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("CreateHost (userinfo = {0}, hostname = {1})", userInfo, hostname), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		/// <summary>
		/// get the mets document from crawler system.
		/// </summary>
		/// <param name="userInfo">user info</param>
		/// <param name="entityId">A entity id</param>
		/// <returns></returns>
		public MetsDocment GetMetsDocument(UserInfo userInfo, int entityId)
		{
            try
            {
                return CrawlerSystem.GetMetsDocument(entityId);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetMetsDocument(Userinfo = {0}, entityId = {1})", userInfo, entityId), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		public SystemStatus GetStatus(UserInfo userInfo)
		{
            try
            {
                return CrawlerSystem.GetStatus();
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetStatus(Userinfo = {0})", userInfo), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		public void ResetWatchPointById(UserInfo userInfo, int id, bool reCreateRules)
		{
            try
            {
                CrawlerSystem.ResetWatchPointById(id, reCreateRules);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("ResetWatchPointById(Userinfo = {0}, id = {1}, reCreateRules = {2})", userInfo, id, reCreateRules), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		public void ResetEntityById(UserInfo userInfo, int id)
		{
            try
            {
                CrawlerSystem.ResetEntityById(id);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("ResetEntityById(Userinfo = {0}, id = {1})", userInfo, id), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		public UriStateSearchResponse SearchUriState(UserInfo userInfo,SearchRequest request)
		{
            try
            {
                return CrawlerSystem.SearchUriState(request);

            }
            catch (Exception e)
            {
                // Argument objects such as request appear in the log text through their ToString,
                // so the detail logged depends on how each type formats itself.
                var m = ExceptionToString(string.Format("SearchUriState(Userinfo = {0}, request = {1})", userInfo, request), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		public UriState GetUriState(UserInfo userInfo, string fromUri)
		{
            try
            {
                return CrawlerSystem.GetUriState(fromUri);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetUriState(Userinfo = {0}, fromuri = {1})", userInfo, fromUri), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }

		}

		/// <summary>
		/// Gets all hosts
		/// </summary>
		/// <param name="filter">A filter for hostname</param>
		/// <param name="pageSize">page size</param>
		/// <param name="pageId">page id</param>
		/// <returns>array of hosts</returns>
		[Obsolete]
		public SystemHostDescription[] GetHosts(UserInfo userInfo, string filter, int pageSize, int pageId)
		{
            try
            {
                return CrawlerSystem.GetHosts(filter, pageSize, pageId);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetHosts(Userinfo = {0}, filter = {1}, pagesize = {2}, pageid = {3})", userInfo, filter, pageSize, pageId), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		/// <summary>
		/// Gets all watchpoints from a host
		/// </summary>
		/// <param name="hostId">The id of the host</param>
		/// <returns>array of watch points</returns>
		[Obsolete]
		public WatchPointDescription[] GetWatchPoints(UserInfo userInfo, int hostId)
		{
            try
            {
                return CrawlerSystem.GetWatchPoints(hostId);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetWatchPoints(Userinfo = {0}, hostid = {1})", userInfo, hostId), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		/// <summary>
		/// Does the same work as UpdateWatchPoint below, since both call
		/// CrawlerSystem.UpdateWatchPoint, but this one discards the returned description, so its
		/// callers receive nothing back.
		/// </summary>
		[Obsolete]
		public void UpdateWatchPoints(UserInfo userInfo, WatchPointDescription watchPointDescription)
		{
            try
            {
                CrawlerSystem.UpdateWatchPoint(watchPointDescription);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("UpdateWatchPoint(Userinfo = {0}, wpdescription = {1})", userInfo, watchPointDescription), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		public bool DeleteWatchPoint(UserInfo userInfo, int watchpointId)
		{
           try
           {
               // The boolean from CrawlerSystem is returned unchanged; false is an ordinary result
               // rather than an exception, so it is never written to the event log.
               return  CrawlerSystem.DeleteWatchPoint(watchpointId);
           }
           catch (Exception e)
           {
               var m = ExceptionToString(string.Format("DeleteWatchPoint(Userinfo = {0}, watchpointId = {1})", userInfo, watchpointId), e);
               _eventLogger.WriteEntry(m, EventLogEntryType.Error);
               throw;
           }
		}

		

		public SystemHostDescription UpdateHost(UserInfo userInfo, SystemHostDescription hostDescription)
		{
            try
            {
                // Unlike the other operations here, UpdateHost and DeleteHost pass userInfo on to
                // CrawlerSystem instead of only putting it in the log text.
                return CrawlerSystem.UpdateHost(userInfo, hostDescription);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("UpdateHost(Userinfo = {0}, hostDescription = {1})", userInfo, hostDescription), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}



		public bool DeleteHost(UserInfo userInfo, int hostId)
		{
			try
			{
                return CrawlerSystem.DeleteHost(userInfo, hostId);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("DeleteHost(Userinfo = {0}, hostDescription = {1})", userInfo, hostId), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		/// <summary>
		/// Gets a watchpoints description
		/// </summary>
		/// <param name="watchpointId">id of the watchpoint</param>
		/// <returns>a watchpoint description instance</returns>
		public WatchPointDescription GetWatchPoint(UserInfo userInfo, int watchpointId)
		{
            try
            {
                return CrawlerSystem.GetWatchPoint(watchpointId);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetWatchPoint(Userinfo = {0}, watchpointId = {1})", userInfo, watchpointId), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }

		}

		public BlogEntity GetEntity(UserInfo userInfo, int entityId)
		{
            try
            {
			    return CrawlerSystem.GetEntity(entityId);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetEntity(Userinfo = {0}, entityId = {1})", userInfo, entityId), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

		public BlogEntity[] GetEntities(UserInfo userInfo, int watchPointId, int takeCount)
		{
            try
            {
                // takeCount is forwarded as given; no bounds are applied here, so zero or negative
                // values reach CrawlerSystem unchanged.
                return CrawlerSystem.GetEntities(watchPointId, takeCount);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetEntity(Userinfo = {0}, watchPointId = {1}, takeCount = {2})", userInfo, watchPointId, takeCount), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}

        public BlogEntity[] GetLatestEntities(UserInfo userInfo, int takeCount)
        {
            try
            {
                return CrawlerSystem.GetLatestEntities(takeCount);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetLatestEntities(Userinfo = {0}, takeCount = {1})", userInfo, takeCount), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
        }

        public BlogSearchResponse SearchEntities(UserInfo userInfo, SearchRequest request)
        {
            try
            {
                return CrawlerSystem.SearchEntities(request);
            }
            catch (Exception e)
            {
               var m = ExceptionToString(string.Format("SearchEntities(Userinfo = {0}, request = {1})", userInfo, request), e);
               _eventLogger.WriteEntry(m, EventLogEntryType.Error);
               throw;
            }
        }

        public WatchpointSearchResponse SearchWatchPoints(UserInfo userInfo, SearchRequest request)
        {
            try
            {
                return CrawlerSystem.SearchWatchPoints(request);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("SearchWatchPoints(Userinfo = {0}, request = {1})", userInfo, request), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
        }

        public HostSearchResponse SearchHosts(UserInfo userInfo, SearchRequest request)
        {
            try
            {
                return CrawlerSystem.SearchHosts(request);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("SearchHosts(Userinfo = {0}, request = {1})", userInfo, request), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
        }

        public LogSearchResponse SearchLogs(UserInfo userInfo, SearchRequest request)
        {
            try
            {
                throw new NotImplementedException();
            }
            catch (Exception e)
            {

                var m = ExceptionToString(string.Format("SearchLogs(Userinfo = {0}, request = {1})", userInfo, request), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
        }

        public WatchPointDescription UpdateWatchPoint(UserInfo userInfo, WatchPointDescription watchpoint)
        {
            try
            {
                return CrawlerSystem.UpdateWatchPoint(watchpoint);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("UpdateWatchPoint(Userinfo = {0}, watchpoint = {1})", userInfo, watchpoint), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
        }

        public StorageInfo GetDocumentStorage(UserInfo userInfo, int documentId)
        {
            try
            {
                return CrawlerSystem.GetDocumentStorage(documentId);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetDocumentStorage(Userinfo = {0}, documentId = {1})", userInfo, documentId), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
        }

        public byte[] GetDocument(UserInfo userInfo, int documentId, string filename)
        {
            try
            {
                return CrawlerSystem.GetDocument(documentId, filename);
            }
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("GetDocument(Userinfo = {0}, documentId = {1}, filename = {2})", userInfo, documentId, filename), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
        }


		/// <summary>
		/// CrawlerSystem is initialized before the host is opened, so remote calls are only
		/// accepted once CrawlerSystem.Initialize has returned without throwing.
		/// </summary>
		public void Initialize()
		{
			_eventLogger.WriteEntry("Initializing", EventLogEntryType.Information);
			try
			{
				CrawlerSystem.Initialize();

                // Only a host in the Created or Closed state is opened; any other state, such as
                // Opened or Faulted, leads to the warning branch below, which returns without
                // throwing and leaves CrawlerSystem initialized.
                if (_serviceHost.State == CommunicationState.Closed || _serviceHost.State == CommunicationState.Created)
                {
                    _serviceHost.Open();
                    // Mono's ServiceHost.Open leaves an ambient transaction on this thread that nothing
                    // commits; cleared, so that the registration below is saved.
                    System.Transactions.Transaction.Current = null;

                    ConsoleHelper.WriteLine(ConsoleColor.Yellow, "Crawler System Endpoints");
                    // The endpoints are walked after Open, so each address is the one the host is
                    // listening on; each endpoint is optionally recorded in the database and then
                    // printed.
                    foreach (var endpoint in _serviceHost.Description.Endpoints)
                    {
                        // Recording happens only when the configuration has an ApplicationId and
                        // only for endpoints of ICrawlerSystemContract, so any other endpoint on
                        // the host is printed but never stored.
                        if (CwEnvironment.Instance.Configuration.ApplicationId != null && endpoint.Contract.Name == "ICrawlerSystemContract")
                        {
                            // A new context for each endpoint keeps one endpoint's save apart from
                            // the next; the context is disposed even when the inner catch handles
                            // a failure.
                            using (var context = new EnvironmentEntities())
                            {
                                try
                                {
                                    var uri = endpoint.Address.Uri.ToString().Trim();
                                    if (uri.Length > 0)
                                    {
                                        var lastIndex = uri.LastIndexOf('/');
                                        if (lastIndex == uri.Length - 1)
                                            uri = uri.Substring(0, lastIndex);
                                    }

                                    // Rows are looked up by the normalized URI, so starting again
                                    // on the same address reuses its row; if several rows match,
                                    // the first one returned is used.
                                    var item = context.ServiceApis.FirstOrDefault(c => c.Uri == uri);

                                    if (item != null)
                                    {
                                        // An existing row is saved only when its ApplicationId
                                        // differs, so repeated starts under the same application
                                        // write nothing and leave ModifiedDate unchanged.
                                        if (item.ApplicationId != CwEnvironment.Instance.Configuration.ApplicationId)
                                        {
                                            item.ApplicationId = CwEnvironment.Instance.Configuration.ApplicationId;
                                            item.ModifiedDate = DateTime.Now;
                                            context.SaveChanges();
                                            CwEnvironment.Instance.Logger.AddEvent("Updated serviceapi application id", LogMessageType.Info, null, this);
                                        }
                                    }
                                    else
                                    {
                                        // ApplicationId.Value is only reached after the outer
                                        // condition found ApplicationId non-null; Name is the
                                        // configuration path's file name without extension, so a
                                        // path ending in Crawler.config gives Crawler.
                                        item = new ServiceApis { ApplicationId = CwEnvironment.Instance.Configuration.ApplicationId.Value, CreatedDate = DateTime.Now, ModifiedDate = DateTime.Now, Name = Path.GetFileNameWithoutExtension(CwEnvironment.Instance.Configuration.Path), Uri = uri };
                                        context.ServiceApis.AddObject(item);
                                        context.SaveChanges();
                                        CwEnvironment.Instance.Logger.AddEvent("Created a serviceapi record in database", LogMessageType.Info, null, this);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    // Database failures are logged and swallowed here, so a failed
                                    // recording never stops Initialize or the printing of the
                                    // remaining endpoints.
                                    CwEnvironment.Instance.Logger.AddEvent(exc, "Faild to register in database", LogMessageType.Fail, null, this);
                                }
                            }
                        }


                        ConsoleHelper.WriteLine(ConsoleColor.Yellow, "Endpoint: " + endpoint.Address.Uri);

                        // Printed for every endpoint, whether it was recorded or not, so the
                        // console shows the timeouts each binding is actually using.
                        ConsoleHelper.WriteLine(ConsoleColor.Yellow, "Binding: NAME={0}\r\nOpenTimeOut={1}\r\nReceiveTimeout={2}\r\nSendTimeout={3}\r\nCloseTimeout={4}",
                            endpoint.Binding.Name,
                            endpoint.Binding.OpenTimeout,
                            endpoint.Binding.ReceiveTimeout,
                            endpoint.Binding.SendTimeout,
                            endpoint.Binding.CloseTimeout);

                        // Buffer sizes and reader quotas are printed only for WSHttpBinding and
                        // NetTcpBinding; an endpoint with any other binding shows just its
                        // timeouts.
                        if (endpoint.Binding is WSHttpBinding)
                        {
                            var binding = endpoint.Binding as WSHttpBinding;
                            ConsoleHelper.WriteLine(ConsoleColor.Yellow, "WSHttpBinding: MaxBufferPoolSize={0}\r\nMaxReceivedMessageSize={1}\r\nMaxArrayLength={2}\r\nMaxBytesPerRead={3}\r\nMaxDepth={4}\r\nMaxStringContentLength={5}",
                            binding.MaxBufferPoolSize,
                            binding.MaxReceivedMessageSize,
                            binding.ReaderQuotas.MaxArrayLength,
                            binding.ReaderQuotas.MaxBytesPerRead,
                            binding.ReaderQuotas.MaxDepth,
                            binding.ReaderQuotas.MaxStringContentLength);
                        }
                        if (endpoint.Binding is NetTcpBinding)
                        {
                            var binding = endpoint.Binding as NetTcpBinding;
                            ConsoleHelper.WriteLine(ConsoleColor.Yellow, "WSHttpBinding: MaxBufferPoolSize={0}\r\nMaxReceivedMessageSize={1}\r\nMaxArrayLength={2}\r\nMaxBytesPerRead={3}\r\nMaxDepth={4}\r\nMaxStringContentLength={5}",
                            binding.MaxBufferPoolSize,
                            binding.MaxReceivedMessageSize,
                            binding.ReaderQuotas.MaxArrayLength,
                            binding.ReaderQuotas.MaxBytesPerRead,
                            binding.ReaderQuotas.MaxDepth,
                            binding.ReaderQuotas.MaxStringContentLength);
                        }

                    }

                }
                else
                {
                    ConsoleHelper.WriteLine(ConsoleColor.Red, "Could not initlize wcf e.g. state = " + _serviceHost.State);
                    _eventLogger.WriteEntry("Could not initialize because wcf state = " + _serviceHost.State, EventLogEntryType.Warning);
                }
			}
			catch (Exception e)
			{
				// Failures from CrawlerSystem.Initialize or from Open reach this handler and are
				// rethrown; errors from recording endpoints never get here, because the loop's own
				// catch handles them.
				var m = ExceptionToString(string.Format("Initialize()"), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
			}
		}

		/// <summary>
		/// Mirrors Initialize in reverse: the host is closed first, so the service stops taking
		/// calls before CrawlerSystem.UnInitialize runs. A host that is not Opened is only reported
		/// on the console, and the system is uninitialized in either case.
		/// </summary>
		public void UnInitialize()
		{
			_eventLogger.WriteEntry("UnInitializing", EventLogEntryType.Information);
			try
			{
                if (_serviceHost.State == CommunicationState.Opened)
                {
                    _serviceHost.Close();
                }
                else
                {
                    ConsoleHelper.WriteLine(ConsoleColor.Red, "Could not uninitlize wcf e.g. state = " + _serviceHost.State);
                }

				CrawlerSystem.UnInitialize();
			}
            catch (Exception e)
            {
                var m = ExceptionToString(string.Format("UnInitialize()"), e);
                _eventLogger.WriteEntry(m, EventLogEntryType.Error);
                throw;
            }
		}
        /// <summary>
        /// Builds the text written to the event log: the optional context line, then Message and
        /// StackTrace, then each inner exception under an InnerException heading. The recursive
        /// call passes null, so the context appears only once. For example, context GetStatus(...)
        /// over an outer error with one inner error gives the context, the outer message and stack,
        /// a blank line, InnerException, then the inner message and stack.
        /// </summary>
        public static string ExceptionToString(string message, Exception exception)
        {
            var errorMessage = "";
            if (!string.IsNullOrEmpty(message))
                errorMessage += message + "\r\n";

            errorMessage += exception.Message + "\r\n";
            errorMessage += exception.StackTrace + "\r\n";
            if (exception.InnerException != null)
                errorMessage += "\r\nInnerException\r\n" + ExceptionToString(null, exception.InnerException);

             return errorMessage;
        }
	}
}
