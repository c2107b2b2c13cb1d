/*
 * Queues host-analysis jobs and runs them one at a time. AnalyzeHost(host, uris, endpoint) appends
 * a Created job with a sequential id. ProcessData takes the first Created job, builds a RuleSet
 * for each URI and then moves the job to the processed list, from which DequeueProcessedItem hands
 * jobs out oldest first. The pending list and the processed list are each guarded by locking on
 * the list itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using BELROREN.Console.Helper;
using BELROREN.WCF.Communication;

namespace BELROREN.Crawler.Library.Core
{
    /// <summary>
    /// One queued analysis request and its outcome: Result is filled per URI on success, the
    /// Exception fields only on failure, and Elapsed in both cases.
    /// </summary>
    [ServiceContract]
    public class HostAnalyzerJob
    {
        public int HostAnalyzeJobId { get; set; }

        public Host Host { get; set; }

        public DateTime Created { get; set; }

        public DateTime Finished { get; set; }

        public TimeSpan Elapsed { get; set; }

        public HostAnalyzerJobState State { get; set; }

        public string[] Uris { get; set; }

        public RemoteEndpoint RemoteEndpoint { get; set; }

        public Dictionary<string, RuleSet> Result { get; set; }

        public string ExceptionType { get; set; }

        public string ExceptionMessage { get; set; }

        public string ExceptionStacktrace { get; set; }
    }

    public class HostAnalyzer
    {
        #region Private Fields

        private readonly object _lockObject = new object();

        /// <summary>
        /// Read and incremented inside the pending-list lock, so the first job gets 0 and later
        /// jobs get 1, 2, and so on.
        /// </summary>
        private int _idGenerator;

        private LinkedList<HostAnalyzerJob> _jobQueue;

        private LinkedList<HostAnalyzerJob> _jobsProcessed;

        private Dictionary<Host, LinkedListNode<HostAnalyzerJob>> _hostLookup;

        #endregion

        public HostAnalyzer()
        {
            _idGenerator = 0;
            _jobQueue = new LinkedList<HostAnalyzerJob>();
            _hostLookup = new Dictionary<Host, LinkedListNode<HostAnalyzerJob>>();
            _jobsProcessed = new LinkedList<HostAnalyzerJob>();
        }

        public HostAnalyzerJob[] GetJobQueue()
        {
            lock (_jobQueue)
            {
                // ToArray copies while the lock is held, so the caller gets a snapshot that later
                // enqueues or removals do not change.
                return _jobQueue.ToArray();
            }
        }

        public HostAnalyzerJob[] GetProcessedJobs()
        {
            lock (_jobsProcessed)
            {
                return _jobsProcessed.ToArray();
            }
        }

        public bool ProcessData()
        {
            HostAnalyzerJob job = null;

            if (_jobQueue.First == null)
            {
                return false;
            }

            lock (_jobQueue)
            {
                // Only Created jobs are picked, so a job another caller has marked Working is
                // skipped. Setting Working inside the same lock keeps two callers from taking one
                // job.
                job = _jobQueue.FirstOrDefault(o => o.State == HostAnalyzerJobState.Created);

                if (job != null)
                {
                    job.State = HostAnalyzerJobState.Working;
                }
            }

            if (job != null)
            {
                // The bool result is not used here; a failure is recorded on the job itself.
                AnalyzeHost(job);

                lock (_jobsProcessed)
                {
                    // The job is added here before it leaves the pending list, so for a moment a
                    // snapshot of each list can contain it.
                    _jobsProcessed.AddLast(job);
                }

                lock (_jobQueue)
                {
                    _jobQueue.Remove(job);
                }
            }

            // True when a job was run, whether it succeeded or failed, so a caller can loop until
            // this returns false.
            return job != null;
        }

        public HostAnalyzerJob DequeueProcessedItem()
        {
            HostAnalyzerJob job = null;

            lock (_jobsProcessed)
            {
                if (_jobsProcessed.First != null)
                {
                    job = _jobsProcessed.First.Value;
                    _jobsProcessed.RemoveFirst();
                }
            }

            // Null when no processed job is waiting.
            return job;
        }

        public int AnalyzeHost(Host host, string[] uris, RemoteEndpoint remoteEndpoint)
        {
            var job = new HostAnalyzerJob
                      {
                          Created = DateTime.Now,
                          Host = host,
                          RemoteEndpoint = remoteEndpoint,
                          State = HostAnalyzerJobState.Created,
                          Uris = uris,                          
                      };

            lock (_jobQueue)
            {
                // The id is assigned under the same lock as the append, so ids follow queue order.
                job.HostAnalyzeJobId = _idGenerator++;
                _jobQueue.AddLast(job);
            }

            ConsoleHelper.WriteLine(ConsoleColor.Yellow, "Registered {0} host for analyzing", host.Name);

            return job.HostAnalyzeJobId;
        }
        
        public bool AnalyzeHost(HostAnalyzerJob job)
        {
            var sw = Stopwatch.StartNew();

            try
            {
                job.Result = new Dictionary<string, RuleSet>();
                job.State = HostAnalyzerJobState.Working;

                var governor = new RuleGenerator();
                
                foreach (string uri in job.Uris)
                {
                    if (uri == null)
                    {
                        continue;
                    }

                    var resultSet = governor.GenerateRuleSet(uri);

                    // Null entries are skipped above, but a duplicate URI makes Add throw, which
                    // marks the whole job as Failed.
                    job.Result.Add(uri, resultSet);
                }

                job.State = HostAnalyzerJobState.Finished;

                return true;
            }
            catch (Exception e)
            {
                job.ExceptionType = e.GetType().Name;
                job.ExceptionMessage = e.Message;
                job.ExceptionStacktrace = e.StackTrace;
                job.State = HostAnalyzerJobState.Failed;

                return false;
            }
            finally
            {
                // Runs on both paths, so Elapsed is set for finished and failed jobs alike.
                job.Elapsed = sw.Elapsed;
            }
        }
    }
}
