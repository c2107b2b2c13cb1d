/*
 * Keeps one process-wide instance that ties a crawler application to its configuration file, its
 * loggers and its rows in the environment database. At type initialization it loads "<app
 * name>.environment.xml", creates the logger and a 10-second timer, and primes a CPU counter for
 * this process. StartAutoRegistration records the computer and application once and then on each
 * timer tick, refreshing the heartbeat and posting memory, CPU and storage statistics. Terminate
 * raises TerminateEvent, stops the timer, flushes the loggers, saves the configuration and clears
 * the heartbeat. Exit ends the process after Terminate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Timers;
using Microsoft.Win32;
using BELROREN.Crawler.Library.Models;

namespace BELROREN.Crawler.Library
{
    /// <summary>
    /// Crawler software environment that covers all software executed on single computer
    /// </summary>
    public class CwEnvironment
    {
        /// <summary>
        /// Event is triggered when the application is asked to shutdown
        /// </summary>
        /// <remarks>Application must return quickly</remarks>
        public event ProcessDelegate TerminateEvent;

        #region " Public Properties "
        /// <summary>
        /// Singleton pattern
        /// </summary>
        public static CwEnvironment Instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// Events logger
        /// </summary>
        public CwEnvironmentLogger Logger
        {
            get
            {
                return _logger;
            }
        }
        /// <summary>
        /// Configuration that can be obtained from file and persisted into
        /// </summary>
        public EnvironmentConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
        }
        #endregion


        #region " Public Methods "
        /// <summary>
        /// Return total size of a directory and its sub-directories
        /// </summary>
        public static long GetDirectorySize(string path)
        {
            // Walks the tree breadth first with a queue instead of recursion, adding the lengths
            // of each directory's own files and queuing its subdirectories. A folder with files of
            // 100 and 200 bytes and one subfolder holding a 50-byte file gives 350. Exceptions
            // from Directory or FileInfo, such as one for a missing folder, reach the caller.
            long size = 0;
            var queue = new System.Collections.Generic.Queue<string>();
            queue.Enqueue(path);
            while (queue.Any())
            {
                string curpath = queue.Dequeue();
                size += Directory.GetFiles(curpath, "*.*").Select(name => new FileInfo(name)).Select(info => info.Length).Sum();
                foreach (string subDir in Directory.GetDirectories(curpath)) queue.Enqueue(subDir);
            }
            return size;
        }

        /// <summary>
        /// Return exception as string
        /// </summary>
        public static String ExceptionToString(String message, Exception exception)
        {
            // A null exception returns the message unchanged, null included.
            if (exception == null) return message;
            var rtn = "";
            if (!string.IsNullOrEmpty(message)) rtn += message + "\r\n";
            rtn += exception.Message + "\r\n";
            rtn += exception.StackTrace + "\r\n";
            // Inner exceptions recurse with a null message, so the caller's header is written
            // once. For message "Flush", exception A and inner exception B, the text is Flush, A's
            // message and trace, a blank line, InnerException, then B's message and trace, each
            // ended by CRLF.
            if (exception.InnerException != null) rtn += "\r\nInnerException\r\n" + CwEnvironment.ExceptionToString(null, exception.InnerException);
            return rtn;
        }
        #endregion

        #region " Private Methods "
        /// <summary>
        /// Help function to get the correct name of the process in performance counters
        /// </summary>
        private String GetPerformanceCounterProcessName(System.Diagnostics.Process process)
        {
            // Performance counters name duplicate processes "name", "name#1", "name#2"; each
            // instance's ID Process value is compared with our Id to find ours. If none matches,
            // the plain name is used.
            // Mono names its instances "<pid>/<name>" and reads the counters of instance "<pid>";
            // its ID Process reads 0 for every instance, so the search below would never end.
            if (Type.GetType("Mono.Runtime") != null)
                return process.Id.ToString();
            // Only numbered instances are checked by ID, from "#1" upward. The plain name is
            // returned when the search runs past the last numbered instance without a match.
            int count = 1;
            //Default to process name itself
            string result = process.ProcessName;
            var instanceName = String.Concat(process.ProcessName, "#", count);
            var ramCounter = new PerformanceCounter("Process", "ID Process", instanceName, true);
            while (true)
            {
                try
                {
                    if (process.Id == (int)ramCounter.NextValue())
                    {
                        result = instanceName;
                        break;
                    }
                    count++;
                    instanceName = String.Concat(process.ProcessName, "#", count);
                    ramCounter = new PerformanceCounter("Process", "ID Process", instanceName, true);
                }
                catch (SystemException sx)
                {
                    // The end of the numbered instances is detected when the instance is not
                    // present in the Process category; any other failure is rethrown.
                    if (!PerformanceCounterCategory.InstanceExists(instanceName, "Process"))
                    {
                        //ignore exception since we do not care
                        break;
                    }
                    else
                        throw;
                }
            }
            return result;
        }
        #endregion

        #region " Constructors "
        private CwEnvironment()
        {
            //Load configuration
            var configurationFile = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".environment.xml";
            // The file name comes from the application domain's friendly name, so for
            // "Crawler.exe" it is "Crawler.environment.xml".
            _configuration = EnvironmentConfiguration.CreateOrOpen(configurationFile);

            //Setup logger
            _logger = new CwEnvironmentLogger();

            _applicationUpdateTimerStarted = false;
            _applicationUpdateTimer = new Timer(10000);
            _applicationUpdateTimer.Elapsed += applicationUpdateTimerElapsed;

            _processUsageCounter = new PerformanceCounter("Process", "% Processor Time", GetPerformanceCounterProcessName(System.Diagnostics.Process.GetCurrentProcess()));
            // "% Processor Time" is a rate counter whose first NextValue returns 0. This read sets
            // the baseline, so the first CPU statistic covers the time since construction.
            _processUsageCounter.NextValue();
        }
        /// <summary>
        /// Set by the static initializer, so the constructor runs once, on first use of the type.
        /// An exception there, for example from the performance counter, surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static CwEnvironment _instance = new CwEnvironment();
        #endregion

        #region " Properties "
        private EnvironmentConfiguration _configuration;
        private Timer _applicationUpdateTimer;
        /// <summary>
        /// Tells the timer handler whether to restart the timer it stopped. StopAutoRegistration
        /// clears it so a tick already running does not start the timer again.
        /// </summary>
        private Boolean _applicationUpdateTimerStarted;
        private CwEnvironmentLogger _logger;
        private PerformanceCounter _processUsageCounter;
        #endregion

        #region " Registration "
        public void StartAutoRegistration()
        {
            // The first registration runs on the caller's thread, so its exceptions reach the
            // caller and the timer is then not started.
            CreateOrUpdateApplicationRegistration();
            _applicationUpdateTimerStarted = true;
            _applicationUpdateTimer.Start();
        }
        public void StopAutoRegistration()
        {
            _applicationUpdateTimerStarted = false;
            _applicationUpdateTimer.Stop();
        }
        private void applicationUpdateTimerElapsed(System.Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                try
                {
                    // System.Timers.Timer raises Elapsed on thread-pool threads. Stopping it
                    // during the work keeps a slow database round trip from overlapping the next
                    // tick.
                    _applicationUpdateTimer.Stop();
                    CreateOrUpdateApplicationRegistration();
                }
                catch (Exception ex)
                {
                    // Failures are logged as errors and the timer still restarts, so one failed
                    // registration does not end the heartbeat.
                    Logger.AddEvent(ex, null, LogMessageType.Err, null, this);
                }
            }
            finally
            {
                if (_applicationUpdateTimerStarted) _applicationUpdateTimer.Start();
            }
        }
        /// <summary>
        /// Makes sure the computer and this application each have a row in the environment
        /// database, caches their IDs in the configuration, then posts resource statistics. The
        /// computer GUID is kept under HKLM, so every application on the machine shares it. A
        /// changed GUID or working directory clears ApplicationGuid, so a new application row is
        /// created.
        /// </summary>
        public void CreateOrUpdateApplicationRegistration()
        {
            //try to open registry
            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Agent", true);
            //Ensure computer guid
            if (key == null)
            {
                //First time, setup registry
                _configuration.ComputerGuid = Guid.NewGuid();
                key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Agent", RegistryKeyPermissionCheck.ReadWriteSubTree);
                // A Guid is not a native registry type, so SetValue stores its string form, which
                // Guid.Parse reads back below.
                key.SetValue("ComputerId", _configuration.ComputerGuid);
                Instance.Logger.AddEvent("Created guid for computer " + _configuration.ComputerGuid, LogMessageType.Info, null, this);
            }
            else
            {
                //Second time round, ensure guid is the same as the configuration one
                Guid configurationGuid = Guid.Parse(key.GetValue("ComputerId").ToString());
                // The registry value wins over the configuration file, and the application GUID is
                // cleared so the application registers anew under this computer.
                if (configurationGuid != _configuration.ComputerGuid)
                {
                    _configuration.ComputerGuid = configurationGuid;
                    _configuration.ApplicationGuid = null;
                    _configuration.Save();
                }
            }
            //Ensure application is registered with right folder
            if (_configuration.Path != Environment.CurrentDirectory)
            {
                // Moving the application to another folder also makes it a new application: the
                // path is recorded and its GUID cleared.
                _configuration.Path = Environment.CurrentDirectory;
                _configuration.ApplicationGuid = null;
                _configuration.Save();
            }
            using (var entities = new EnvironmentEntities())
            {
                //Ensure guid computer
                cw_Computer computer = (from c in entities.cw_Computer where c.Guid == _configuration.ComputerGuid orderby c.Created select c).FirstOrDefault();
                // When several rows share the GUID, the oldest is used. A new row is saved at once
                // so its database Id exists for the application row.
                if (computer == null)
                {
                    computer = new cw_Computer()
                    {
                        Guid = _configuration.ComputerGuid.Value,
                        Name = Environment.MachineName,
                        Created = DateTime.Now,
                    };
                    entities.cw_Computer.AddObject(computer);
                    entities.SaveChanges();
                }
                else
                {
                    //make sure name is correct
                    if (computer.Name != Environment.MachineName)
                    {
                        computer.Name = Environment.MachineName;
                        entities.SaveChanges();
                    }
                }
                //Persists if needed
                if (_configuration.ComputerId != computer.Id)
                {
                    _configuration.ComputerId = computer.Id;
                    _configuration.Save();
                }
                //Ensure guid
                if (_configuration.ApplicationGuid == null)
                {
                    //create guid if needed
                    _configuration.ApplicationGuid = System.Guid.NewGuid();
                    _configuration.Save();
                }
                // Ensure application
                cw_Application application = (from c in entities.cw_Application where c.Guid == _configuration.ApplicationGuid.Value orderby c.Created select c).FirstOrDefault();
                if (application == null)
                {
                    application = new cw_Application()
                    {
                        ComputerId = computer.Id,
                        Guid = _configuration.ApplicationGuid.Value,
                        HeartBeat = DateTime.Now,
                        Path = _configuration.Path,
                        Version = Assembly.GetEntryAssembly().GetName().Version.ToString(),
                        Created = DateTime.Now,
                        Modified = DateTime.Now,
                        Name = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location),
                    };
                    entities.cw_Application.AddObject(application);
                    entities.SaveChanges();
                }
                else
                {
                    //update hearbeat
                    application.HeartBeat = DateTime.Now;
                    // Only a version change moves Modified, while the heartbeat is written on
                    // every call.
                    if (application.Version != Assembly.GetEntryAssembly().GetName().Version.ToString())
                    {
                        application.Version = Assembly.GetEntryAssembly().GetName().Version.ToString();
                        application.Modified = DateTime.Now;
                    }
                    entities.SaveChanges();
                }
                _configuration.ApplicationId = application.Id;
            }
            Logger.AddStatistics(System.Diagnostics.Process.GetCurrentProcess().WorkingSet64, null, "Application", "MemoryUsage", "Byte");
            // The process counter sums time across all cores, so dividing by the core count gives
            // a share of the whole machine. A reading of 150 on 4 cores becomes 37.5 and is logged
            // as 37.
            var cpuUsage = (double)_processUsageCounter.NextValue() / (double)Environment.ProcessorCount;
            Logger.AddStatistics((long)cpuUsage, null, "Application", "CpuUsage", "%");
            if (Directory.Exists(Configuration.StoragePath))
            {
                var storageSize = GetDirectorySize(Configuration.StoragePath);
                Logger.AddStatistics(storageSize, null, "Application", "StorageSize", "Byte");
            }
        }
        #endregion

        #region " Terminate "
        /// <summary>
        /// Exit application
        /// </summary>
        public void Exit(int code, object sender)
        {
            // The value Terminate returns is not consulted, so a handler that sets cancel does not
            // stop the exit.
            Terminate(sender);
            Environment.Exit(code);
        }

        /// <summary>
        /// Called when application is shutdown
        /// </summary>
        /// <remarks>Running state should be set to false</remarks>
        public Boolean Terminate(object sender)
        {
            var cancel = false;
            if (TerminateEvent != null)
            {
                // Handlers receive cancel by reference and may set it, and its final value is
                // returned to the caller.
                TerminateEvent(sender, ref cancel);
            }
            // The timer is stopped before flushing, so no new tick starts during shutdown.
            StopAutoRegistration();
            //Flush loggers
            Logger.Flush();
            //Persist environment
            _configuration.Save();
            if (_configuration.ApplicationId != null)
            {
                using (var entities = new EnvironmentEntities())
                {
                    var application = (from c in entities.cw_Application where c.Id == _configuration.ApplicationId.Value select c).FirstOrDefault();
                    if (application != null)
                    {
                        // Registration sets the heartbeat to the current time on each tick, and
                        // shutdown sets it to null.
                        application.HeartBeat = null;
                        entities.SaveChanges();
                    }
                }
            }
            return cancel;
        }
        #endregion

    }
}
