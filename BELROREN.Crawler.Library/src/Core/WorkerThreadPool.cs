using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BELROREN.Crawler.Library.Core
{
    using BELROREN.Console.Helper;

    /// <summary>
    /// WorkerThreadPool
    /// </summary>
    public class WorkerThreadPool
    {
        /// <summary>
        /// WorkerThreadPool
        /// </summary>
        /// <param name="threadStart">Thread Execution Call Back</param>
        /// <param name="name">Name of the Thread Pool</param>
        public WorkerThreadPool(ThreadStart threadStart, string name)
        {
            // The same callback is passed to every thread, and each thread runs it once.
            ThreadStart = threadStart;
            Name = name;
            Threads = new List<Thread>();
            // Defaults to one concurrent thread until the caller raises MaxThreads.
            MaxThreads = 1;
        }

        /// <summary>
        /// Thread Execution Call Back
        /// </summary>
        public ThreadStart ThreadStart { get; set; }

        /// <summary>
        /// Name of the Thread Pool
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Max number of running threads from the Pool
        /// </summary>
        public int MaxThreads { get; set; }

        /// <summary>
        /// Buffer of current running threads
        /// </summary>
        public List<Thread> Threads { get; set; }
        
        /// <summary>
        /// Process Data from queue
        /// </summary>
        public void ProcessData()
        {
            Thread worker;

            // The count is checked outside the lock, so callers racing here can each pass the
            // check.
            if (Threads.Count < MaxThreads)
            {
                // Threads is the lock object shared with ThreadExecute's removal, which keeps the
                // list edits serialized.
                lock (Threads)
                {
                    worker = new Thread(ThreadExecute);
                    worker.Name = Name;
                    // The thread is added before Start, so it is listed before its finally block
                    // can remove it.
                    Threads.Add(worker);
                    worker.Start(ThreadStart);
                }
            }
        }

        /// <summary>
        /// Thread execution call back
        /// </summary>
        /// <param name="threadContext">Context of the Thread</param>
        private void ThreadExecute(object threadContext)
        {
            // A context that is not a ThreadStart runs nothing, and its thread stays in Threads.
            ThreadStart start = threadContext as ThreadStart;
            if (start != null)
            {
                try
                {
                    start();
                }
                catch (Exception ex)
                {
                    // Exceptions are written out and not rethrown, so a failing callback does not
                    // end the process.
                    ConsoleHelper.WriteLine(ex);
                }
                finally
                {
                    // remove thread from execution queue

                    lock (Threads)
                    {
                        bool result = Threads.Remove(Thread.CurrentThread);
                    }
                }
            }
        }
    }
}
