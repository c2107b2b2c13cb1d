/*
 * Tracks crawler systems by endpoint and which system serves each host. GetSystem collects URIs
 * whose host has no system yet, grouped per host. ProcessData later pushes these in batches to a
 * registered system, which is asked to register each host and then receives each of its URIs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BELROREN.Crawler.Library.Contracts;
using BELROREN.Console.Helper;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Core
{
    public class HostSystemManager
    {
        #region Private Feilds

        private readonly Dictionary<RemoteEndpoint, HostSystemRegistration> _systems;

        /// <summary>
        /// Each host maps to one endpoint, and RegisterHostToSystem keeps the first mapping.
        /// </summary>
        private readonly Dictionary<Host, RemoteEndpoint> _hostToSystemMapping;
        
        /// <summary>
        /// Hosts with no system yet, each with the distinct URIs seen for it. ProcessData removes
        /// them entry by entry.
        /// </summary>
        private readonly Dictionary<Host, HashSet<Uri>> _newHosts;

        private LinkedList<Uri> _watchPointAnalyzerQueue;

        #endregion

        #region Constructor

        public HostSystemManager()
        {
            _systems = new Dictionary<RemoteEndpoint, HostSystemRegistration>();
            _hostToSystemMapping = new Dictionary<Host, RemoteEndpoint>();
            _newHosts = new Dictionary<Host, HashSet<Uri>>();
            _watchPointAnalyzerQueue = new LinkedList<Uri>();
        }

        #endregion

        #region Public Methods

        public HostSystemRegistration[] GetSystemRegisterd()
        {
            return _systems.Values.ToArray();
        }

        public void RegisterHostToSystem(Host host, RemoteEndpoint remoteEndPoint)
        {
            // Registering a host to the same endpoint again does nothing. A different endpoint
            // throws, so this call cannot move a host to another system.
            if (!_hostToSystemMapping.ContainsKey(host))
            {
                _hostToSystemMapping.Add(host, remoteEndPoint);
            }
            else if(!_hostToSystemMapping[host].Equals(remoteEndPoint))
            {
                throw new Exception("Host has already been registered");
            }
        }

        public RemoteEndpoint GetSystem(Uri uri)
        {
            // URIs are grouped by the Host built from them, so two addresses on one site share one
            // entry.
            var host = Host.Create(uri);
            RemoteEndpoint system;

            if (!_hostToSystemMapping.TryGetValue(host, out system))
            {
                HashSet<Uri> uris;

                if (!_newHosts.TryGetValue(host, out uris))
                {
                    uris = new HashSet<Uri>();

                    _newHosts.Add(host, uris);
                    
                    ConsoleHelper.WriteLine(ConsoleColor.Yellow, "New host registererd: {0}", host.Name);
                }
              
                uris.Add(uri);
            }
            
            // When the host has no system, this holds its default value and the URI is kept for
            // ProcessData.
            return system;
        }

        public bool ProcessData()
        {
            // At most 10 new sites are sent per call. Each site is removed once its addresses have
            // been sent, so later calls move on to the remaining sites.
            var newHosts = _newHosts
                .Take(10)
                .ToArray();

            var system = _systems
                .Values
                .FirstOrDefault();

            // With no registered system, nothing is sent and the hosts stay queued.
            if (system != null && newHosts.Length > 0)
            {
                using (var client = new ServiceClientWrapper<IHostManagerContract>(system.Endpoint))
                {
                    foreach (var newHost in newHosts)
                    {
                        var registerHostResult = client.RemoteObject.RegisterHost(newHost.Key);

                        foreach (var newUri in newHost.Value)
                        {
                            var uriDescription = new UriDescription();

                            uriDescription.Created = DateTime.Now;
                            // Each URI is sent as a new depth-1 page of unknown type with no
                            // related URIs.
                            uriDescription.Depth = 1;
                            uriDescription.PageType = PageType.Unknown;
                            uriDescription.Status = UriDescriptionStatus.New;
                            uriDescription.Uri = newUri;

                            client.RemoteObject.AddUri(uriDescription, new UriDescription[0]);
                        }

                        // Removal comes after all URIs of a host are sent. If a call throws, that
                        // host stays queued for a later call, while hosts finished earlier in the
                        // batch are already gone.
                        _newHosts.Remove(newHost.Key);
                    }
                }
            }

            // The result is false whether or not anything was sent.
            return false;
        }

        public void RegisterSystem(RemoteEndpoint remoteEndpoint)
        {
            if (!_systems.ContainsKey(remoteEndpoint))
            {
                
                _systems.Add(remoteEndpoint, new HostSystemRegistration
                                              {
                                                  Endpoint = remoteEndpoint,
                                                  Modified = DateTime.Now,
                                                  Registered = DateTime.Now
                                              });

                ConsoleHelper.WriteLine(ConsoleColor.Yellow, "New system registererd: {0}", remoteEndpoint.Address);
            }
            else
            {
                // A known endpoint only gets its Modified time refreshed.
                _systems[remoteEndpoint].Modified = DateTime.Now;
            }
        }
        
        public void AddWatchPoint(WatchPoint watchPoint)
        {
            lock (_watchPointAnalyzerQueue)
            {
            }
        }

        #endregion
    }
}
