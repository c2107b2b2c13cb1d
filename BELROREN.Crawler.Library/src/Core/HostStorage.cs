/*
 * Keeps an in-memory index of crawled hosts and their watch points, loads it from per-host folders
 * under a storage root when constructed, and writes it back on a timer. Load reads each numeric
 * folder under "hosts", then reads hostinfo.xml for the id counter and raises that counter past
 * every host and watch point id it has seen. AddWatchPoint creates hosts on demand through AddHost
 * and sorts each uri into a result bucket, while DueForPoll, GetHosts and the id lookups read the
 * index. ProcessData is meant to be called repeatedly and saves everything only after its
 * five-minute deadline passes; Save forces that by resetting the deadline. Load, NextId,
 * RemoveHost, DeleteWatchPoint, AddWatchPoint and the save take a lock on the instance itself,
 * while the queries, AddHost and SetHost take none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROREN.Console.Helper;
using System.IO;
using BELROREN.Process.Library;
using System.Configuration;

namespace BELROREN.Crawler.Library.Core {
    public class HostStorage {
        #region Constructor
        public HostStorage() {
            _lockObject = new Object();
            _hostLookup = new Dictionary<string, SystemHost>();
            // Falls back to Storage/Sources under the working directory when SourceStorage is not
            // set.
            RootStorage = ConfigurationManager.AppSettings[ "SourceStorage" ] != null ? ConfigurationManager.AppSettings[ "SourceStorage" ] : "Storage/Sources";
            // The first periodic save is due five minutes after construction.
            _every = new TimeSpan( 0, 5, 0 );
            _nextSave = DateTime.Now + _every;
            // Load runs only after RootStorage is set, because it reads from that folder.
            Load();
        }
        #endregion
        #region Properties
        public string RootStorage {
            get;
            set;
        }
        #endregion
        #region public int NextId()
        /// <summary>
        /// Returns the current counter and then increments it, so a counter of 7 hands out 7 and
        /// leaves 8; host and watch point ids come from this one counter.
        /// </summary>
        public int NextId() {
            lock ( this ) {
                return _hostStorageInfo.IdGenerator++;
            }
        }
        #endregion

        #region public void Load()
        public void Load() {
            lock ( this ) {
                if ( !Directory.Exists( RootStorage ) )
                    Directory.CreateDirectory( RootStorage );
                var srcStorageHosts = Path.Combine( RootStorage, "hosts" );
                if ( Directory.Exists( srcStorageHosts ) ) {
                    // The new dictionary replaces the index only after the scan finishes; if the
                    // hosts folder is missing, the existing index is kept.
                    var hostLookup = new Dictionary<string, SystemHost>();
                    foreach ( var dir in Directory.GetDirectories( srcStorageHosts ) )
                        try {
                            int id;
                            // Only folders whose name parses as an integer are tried, and each
                            // loaded host is keyed by its description name, so a repeated name
                            // throws in Add.
                            if ( int.TryParse( Path.GetFileNameWithoutExtension( dir ), out id ) ) {
                                var host = new SystemHost();
                                if ( host.LoadFromDisk( RootStorage, id ) )
                                    hostLookup.Add( host.Description.Name, host );
                            }
                        } catch ( Exception exc ) {
                            // A failure in one folder is logged and the scan goes on with the next
                            // folder.
                            BELROREN.Console.Helper.ConsoleHelper.WriteLine( exc );
                        }
                    _hostLookup = hostLookup;
                }
                var hostStorageInfoPath = Path.Combine( RootStorage, "hostinfo.xml" );
                // With no hostinfo.xml the counter starts at 1.
                if ( File.Exists( hostStorageInfoPath ) )
                    _hostStorageInfo = Serialization.FromFile<HostStorageInfo>( hostStorageInfoPath );
                else
                    _hostStorageInfo = new HostStorageInfo() { IdGenerator = 1 };
                // The counter must exceed every id already on disk. For example, a stored counter
                // of 5 with a host id 9 that has a watch point id 12 ends at 13.
                foreach ( var host in _hostLookup.Values ) {
                    if ( _hostStorageInfo.IdGenerator <= host.Description.Id )
                        _hostStorageInfo.IdGenerator = host.Description.Id + 1;
                    foreach ( var watchpoint in host.WatchPoints )
                        if ( _hostStorageInfo.IdGenerator <= watchpoint.Description.Id )
                            _hostStorageInfo.IdGenerator = watchpoint.Description.Id + 1;
                }
                hostStorageInfoPath = Path.Combine( RootStorage, "hostinfo.xml" );
                // The raised counter is written at once, so the file is current before the first
                // periodic save.
                Serialization.ToFile( _hostStorageInfo, new FileInfo( hostStorageInfoPath ) );
                BELROREN.Console.Helper.ConsoleHelper.WriteLine( ConsoleColor.Green, "Host/watchpoint generator is starting at " + _hostStorageInfo.IdGenerator );
            }
        }
        #endregion

        #region Public Properties
        public Int32 Count {
            get {
                return _hostLookup.Count;
            }
        }
        /// <summary>
        /// Returns up to ten hosts with unknown entries, most first; the query is deferred and runs
        /// only when enumerated.
        /// </summary>
        public IEnumerable<SystemHost> GetUnknowns() {
            var hosts = _hostLookup.Values
                .Where( c => 0 != c.Unknown.Count() )
                .OrderByDescending( c => c.Unknown.Count() )
                .Take( 10 );
            return hosts;
        }
        /// <summary>
        /// Keeps watch points that are Ready, whose NextPoll has passed and that have at least one
        /// rule, earliest NextPoll first. ToList fixes the result, so later changes to the index do
        /// not alter it.
        /// </summary>
        public IEnumerable<SystemHostWatchPoint> DueForPoll() {
            var points = _hostLookup.Values
                    .SelectMany(systemHost => systemHost.WatchPoints, (systemHost, systemHostWatchPoint)
                        => new { systemHost, systemHostWatchPoint })
                .Where( a =>
                    a.systemHostWatchPoint.Description.State == SystemWatchPointState.Ready
                    && a.systemHostWatchPoint.Description.NextPoll < DateTime.Now
                    && a.systemHostWatchPoint.Rules != null
                    && a.systemHostWatchPoint.Rules.Length != 0 )
                .Select( a => a.systemHostWatchPoint )
                .OrderBy( c => c.Description.NextPoll )
                .ToList();
            return points;
        }
        /// <summary>
        /// pageId is zero-based: pageSize 20 and pageId 2 skip 40 hosts and return up to 20. Only
        /// hosts with at least one watch point count, and order follows dictionary enumeration.
        /// </summary>
        public SystemHostDescription[] GetHosts( String filter, int pageSize, int pageId ) {
            SystemHostDescription[] arry;
            // An empty filter or "*" lists all hosts; any other filter is a case-sensitive
            // substring match on the host name.
            if ( String.IsNullOrEmpty( filter ) || filter == "*" )
                arry = _hostLookup.Values
                    .Where( c => c.WatchPoints.Any() )
                    .Skip( pageSize * pageId )
                    .Take( pageSize )
                    .Select( c => c.Description )
                    .ToArray();
            else
                arry = _hostLookup.Values
                    .Where( c => c.Description.Name.Contains( filter ) && c.WatchPoints.Any() )
                    .Skip( pageSize * pageId )
                    .Take( pageSize )
                    .Select( c => c.Description )
                    .ToArray();
            return arry;
        }
        public WatchPointDescription[] GetWatchPoints( int hostId ) {
            var host = _hostLookup.Values.Where( c => c.Description.Id == hostId ).FirstOrDefault();
            if ( host != null )
                return host.WatchPoints.Select( c => c.Description ).ToArray();
            // Null means no host has that id; a host without watch points gives an empty array
            // instead.
            return null;
        }
        public WatchPointDescription GetWatchPoint( int watchpointId ) {
            // Searches the watch points of every host and returns null when none has the id.
            var point = _hostLookup.SelectMany( c => c.Value.WatchPoints.Where( d => d.Description.Id == watchpointId ).Select( e => e.Description ) ).FirstOrDefault();
            return point;
        }
        public SystemHost GetHost( int hostId ) {
            return _hostLookup.Values.Where( c => c.Description.Id == hostId ).FirstOrDefault();
        }
        public SystemHostWatchPoint GetSystemWatchPoint( int watchpointId ) {
            return _hostLookup.Values.SelectMany( c => c.WatchPoints ).Where( c => c.Description.Id == watchpointId ).FirstOrDefault();
        }
        /// <summary>
        /// Removes the host and its folder, so it is not loaded again; its watch points go with it.
        /// </summary>
        public bool RemoveHost( int hostId ) {
            lock ( this ) {
                // With no match FirstOrDefault yields a default pair whose Value is null, which is
                // why Value is checked instead of the pair.
                var entry = _hostLookup.Where( c => c.Value.Description.Id == hostId ).FirstOrDefault();
                if ( entry.Value == null )
                    return false;
                _hostLookup.Remove( entry.Key );
                // The folder uses the hosts/<id> layout that Load scans, so deleting it keeps the
                // host from coming back on the next load.
                var dirPath = Path.Combine( RootStorage, "hosts", hostId.ToString() );
                if ( Directory.Exists( dirPath ) )
                    Directory.Delete( dirPath, true );
                return true;
            }
        }
        public bool DeleteWatchPoint( int watchpointId ) {
            lock ( this ) {
                // Takes a copy of the hosts before looping over them.
                var hosts = _hostLookup.Values.ToArray();
                for ( var hostIndex = 0; hostIndex < hosts.Length; hostIndex++ ) {
                    var host = hosts[ hostIndex ];
                    var wp = host.WatchPoints.Where( c => c.Description.Id == watchpointId ).FirstOrDefault();
                    if ( wp != null ) {
                        // If RemoveWatchPoint returns false, the search goes on with the remaining
                        // hosts; the method returns false only when no host removed the point.
                        if ( host.RemoveWatchPoint( wp ) )
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Sorts the uris passed to AddWatchPoint into buckets by the outcome AddUri reported for
        /// each one.
        /// </summary>
        public class AddWatchPointResult {
            public List<SystemHost> NewHosts { get; set; }
            public List<Uri> Unkowns { get; set; }
            public Dictionary<Uri, WatchPointDescription> Entity { get; set; }
            public Dictionary<Uri, WatchPointDescription> EntityExists { get; set; }
            public AddWatchPointResult() {
                NewHosts = new List<SystemHost>();
                Unkowns = new List<Uri>();
                Entity = new Dictionary<Uri, WatchPointDescription>();
                EntityExists = new Dictionary<Uri, WatchPointDescription>();
            }
        }
        /// <summary>
        /// Each uri gets its host created if needed. AddUri succeeding with exists set goes to
        /// Unkowns. Success without exists goes to Entity. Failure without exists goes to
        /// EntityExists. Failure with exists is not recorded.
        /// </summary>
        public AddWatchPointResult AddWatchPoint( params Uri[] uris ) {
            var result = new AddWatchPointResult();
            lock ( this )
                foreach ( var uri in uris ) {
                    bool created;
                    // New hosts are recorded once, when this call creates them.
                    var host = AddHost( uri.Host, out created );
                    if ( created )
                        result.NewHosts.Add( host );
                    var exists = true;
                    WatchPointDescription newPoint = null;
                    var result2 = host.AddUri( uri, out exists, out newPoint );
                    if ( result2 && exists )
                        result.Unkowns.Add( uri );
                    if ( !exists ) {
                        if ( result2 )
                            result.Entity.Add( uri, newPoint );
                        else
                            result.EntityExists.Add( uri, newPoint );
                    }
                }
            return result;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Looks up the exact host name. A new host gets state New and the next id from the shared
        /// counter. No lock is taken here; AddWatchPoint calls this while holding the instance
        /// lock, and NextId can re-enter that same lock.
        /// </summary>
        public SystemHost AddHost( string hostname, out bool created ) {
            created = false;
            SystemHost host;
            if ( !_hostLookup.TryGetValue( hostname, out host ) ) {
                host = new SystemHost( hostname );
                host.Description.State = SystemHostState.New;
                host.Description.Id = NextId();
                _hostLookup.Add( hostname, host );
                created = true;
            }
            return host;
        }
        /// <summary>
        /// Return a host, looked up by host name or else by absolute uri.
        /// If the host does not exist null is returned.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public SystemHost GetHost( Uri uri ) {
            SystemHost host;
            // Tries the host name first and then the absolute uri, the two kinds of key the index
            // holds.
            if ( !_hostLookup.TryGetValue( uri.Host, out host ) )
                _hostLookup.TryGetValue( uri.AbsoluteUri, out host );
            return host;
        }
        /// <summary>
        /// Add a host with a invalid uri
        /// </summary>
        /// <param name="host"></param>
        public bool SetHost( SystemHost host, Uri uri ) {
            // Adds the host under the absolute uri only when neither key is present; otherwise the
            // existing entry stays and false is returned.
            if ( !_hostLookup.ContainsKey( uri.Host ) && !_hostLookup.ContainsKey( uri.AbsoluteUri ) ) {
                _hostLookup.Add( uri.AbsoluteUri, host );
                return true;
            }
            return false;
        }
        #endregion
        #region public bool ProcessData()
        public bool ProcessData() {
            // Saves nothing until the deadline has passed; the method returns false in every case.
            if ( _nextSave < DateTime.Now ) {
                lock ( this ) {
                    // Saves from a copy of the hosts, and a failed host is logged without stopping
                    // the others.
                    var hostArray = _hostLookup.Values.ToArray();
                    foreach ( var host in hostArray )
                        try {
                            host.SaveToDisk( RootStorage );
                        } catch ( Exception exc ) {
                            BELROREN.Console.Helper.ConsoleHelper.WriteLine( exc );
                        }

                    var hostStorageInfoPath = Path.Combine( RootStorage, "hostinfo.xml" );
                    try {
                        // The id counter is saved after the hosts so the stored counter matches
                        // the ids just written.
                        Serialization.ToFile( _hostStorageInfo, new FileInfo( hostStorageInfoPath ) );
                    } catch ( Exception exc ) {
                        BELROREN.Console.Helper.ConsoleHelper.WriteLine( exc, hostStorageInfoPath );
                    }
                }
                // The next deadline is five minutes from now, set even if some writes failed.
                _nextSave = DateTime.Now + _every;
            }
            return false;
        }
        public void Save() {
            //Trigger a save
            _nextSave = new DateTime();
            ProcessData();
        }
        readonly TimeSpan _every;
        readonly Object _lockObject;
        /// <summary>
        /// Keyed by host name, or by absolute uri for entries added through SetHost; Load replaces
        /// the whole dictionary.
        /// </summary>
        Dictionary<String, SystemHost> _hostLookup;
        DateTime _nextSave;
        /// <summary>
        /// Holds the id counter that NextId advances and that is written to hostinfo.xml.
        /// </summary>
        HostStorageInfo _hostStorageInfo;
        #endregion
    }
}
