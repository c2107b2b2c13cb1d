/*
 * Runs a subclass's work on one background thread and lets callers start, stop, resume and
 * terminate it, also through a WCF service contract. Reset events carry the state between callers
 * and the worker: Start, Stop and Terminate set or clear them, and the loop reacts by pausing,
 * resuming or exiting. A subclass overrides Initialize, ProcessData and UnInitialize, which run on
 * the worker thread in that order. The loop raises Started, Stopped and Terminated events as it
 * changes state.
 */
using System;
using System.Threading;
using BELROREN.Console.Helper;

namespace BELROREN.Process.Library
{
    public delegate void ProcessStateSet(object sender);

    [System.ServiceModel.ServiceContract]
    public interface IControl
    {
        [System.ServiceModel.OperationContract] void Start();

        /// <summary>
        /// The overloads of Stop and Terminate get distinct operation names because a WCF contract
        /// needs a unique name for each operation.
        /// </summary>
        [System.ServiceModel.OperationContract(Name = "StopWithTimeout")]
        bool Stop(int timeout);

        [System.ServiceModel.OperationContract]
        void Stop();

        [System.ServiceModel.OperationContract]
        void Terminate();

        [System.ServiceModel.OperationContract(Name = "TerminateWithTimeout")]
        bool Terminate(int timeout);

        [System.ServiceModel.OperationContract]
        string Version();

        bool HasStopped
        {
            [System.ServiceModel.OperationContract] get;
            [System.ServiceModel.OperationContract] set;
        }

        bool IsRunning
        {
            [System.ServiceModel.OperationContract] get;
            [System.ServiceModel.OperationContract] set;
        }

        bool IsStopping
        {
            [System.ServiceModel.OperationContract] get;
            [System.ServiceModel.OperationContract] set;
        }

        bool IsTerminating
        {
            [System.ServiceModel.OperationContract] get;
            [System.ServiceModel.OperationContract] set;
        }
    }



    public abstract class ProcessControl : IControl
    {
        private Thread _thread;

        /// <summary>
        /// Auto-reset, so one Set wakes one idle wait of the loop, and several Sets before that
        /// wait count as one.
        /// </summary>
        protected readonly AutoResetEvent _processDataEventTrigger = new AutoResetEvent(false);
        protected readonly ManualResetEvent _started = new ManualResetEvent(false);
        protected readonly ManualResetEvent _stopped = new ManualResetEvent(false);
        protected readonly ManualResetEvent _stopping = new ManualResetEvent(false);
        protected readonly ManualResetEvent _terminate = new ManualResetEvent(false);
        protected readonly ManualResetEvent _terminated = new ManualResetEvent(true);

        /// <summary>
        /// Every event starts unsignalled, including _terminated; before any Start, Stop and
        /// Terminate return true at once because no thread exists.
        /// </summary>
        protected ProcessControl()
        {
            DataTriggerTime = 10000;
            _terminated.Reset();
            _terminate.Reset();
            _started.Reset();
            _stopped.Reset();
            _stopping.Reset();
        }

        #region IControl Members

        public int DataTriggerTime { get; set; }

        public virtual bool HasStopped
        {
            get { return _stopped.WaitOne(0); }
            set { }
        }

        public virtual bool IsRunning
        {
            // True only between a Start and the next Stop, and while the loop has not finished
            // terminating.
            get { return _started.WaitOne(0) && !HasStopped && !_terminated.WaitOne(0); }
            set { }
        }

        public virtual bool IsStopping
        {
            get { return _stopping.WaitOne(0); }
            set { }
        }

        public bool IsTerminating
        {
            get { return _terminate.WaitOne(0); }
            set { }
        }

        public virtual void Start()
        {
            // A Start while the thread is alive creates no new thread; it only clears the stop
            // flags and sets _started, which releases a loop parked after a Stop.
            if (_thread == null)
            {
                _terminate.Reset();
                _thread = new Thread(MainLoop);
                _thread.Start();
            }
            _stopping.Reset();
            _stopped.Reset();
            _started.Set();
        }

        public virtual bool Stop(int timeout)
        {
            if (_thread == null) return true;
            _stopping.Set();
            // Wakes a loop idling in its data wait so the stop is seen at once rather than after
            // up to DataTriggerTime milliseconds; a timeout of -1 waits without limit.
            TriggerDataEvent();
            return _stopped.WaitOne(timeout);
        }

        public virtual void Stop()
        {
            Stop(-1);
        }

        public virtual void Terminate()
        {
            Terminate(-1);
        }

        public virtual bool Terminate(int timeout)
        {
            ConsoleHelper.WriteLine("Terminating process");
            if (_thread == null) return true;
            _terminate.Set();
            _stopping.Reset();
            _stopped.Reset();
            // Setting _started releases a loop blocked after a Stop, so it skips the Started event
            // and leaves through the terminate check.
            _started.Set();
            TriggerDataEvent();
            return _terminated.WaitOne(timeout);
        }

        public virtual string Version()
        {
            return GetType().Assembly.GetName().Version.ToString();
        }

        #endregion

        protected void TriggerDataEvent()
        {
            _processDataEventTrigger.Set();
        }

        /// <summary>
        /// Lets ProcessData pause for up to wait milliseconds, returning true early as soon as
        /// termination is requested.
        /// </summary>
        public bool IsTerminatingWait(int wait)
        {
            return _terminate.WaitOne(wait);
        }

        #region Events

        public event ProcessStateSet StoppedEvent;
        public event ProcessStateSet TerminatedEvent;
        public event ProcessStateSet StartedEvent;

        private void OnStoppedEvent()
        {
            // Handler exceptions are logged and swallowed so a failing subscriber cannot end the
            // worker loop.
            try
            {
                if (StoppedEvent != null) StoppedEvent(this);
            }
            catch (Exception e)
            {
                ConsoleHelper.WriteLine(e);
            }
        }

        private void OnStartedEvent()
        {
            try
            {
                if (StartedEvent != null) StartedEvent(this);
            }
            catch (Exception e)
            {
                ConsoleHelper.WriteLine(e);
            }
        }

        private void OnTerminatedEvent()
        {
            try
            {
                if (TerminatedEvent != null) TerminatedEvent(this);
            }
            catch (Exception e)
            {
                ConsoleHelper.WriteLine(e);
            }
        }

        #endregion

        // Internal data support loop
        protected virtual void Initialize()
        {
        }

        protected virtual void UnInitialize()
        {
        }

        /// <summary>
        /// Return true when more work is pending so the loop calls again at once; false makes it
        /// idle until triggered or until DataTriggerTime passes.
        /// </summary>
        protected virtual bool ProcessData()
        {
            return false;
        }

        protected void RequestProcessData()
        {
            _processDataEventTrigger.Set();
        }

        protected void MainLoop()
        {
            try
            {
                // Reset here as well as in the constructor, because a restart after termination
                // reuses the same event objects. _terminate is reset by Start before the thread runs.
                _terminated.Reset();
                _started.Set();
                Initialize();
                // A Stop issued before or during Initialize suppresses this Started event, and the
                // loop goes straight to the stopped state.
                if (!IsStopping) OnStartedEvent();
                while (!_terminate.WaitOne(0))
                {
                    if (_stopping.WaitOne(0))
                    {
                        // Signals Stop callers, then blocks until Start or Terminate sets _started
                        // again; _stopping stays set until one of them clears it.
                        _stopped.Set();
                        _started.Reset();
                        OnStoppedEvent();
                        _started.WaitOne(-1);
                        if (!IsTerminating) OnStartedEvent();
                    }
                    else if (!ProcessData()) _processDataEventTrigger.WaitOne(DataTriggerTime);
                }
            }
            catch (Exception e)
            {
                ConsoleHelper.WriteLine(e);
            }
            finally
            {
                // Runs whether the loop ended through Terminate or through an exception from
                // Initialize or ProcessData.
                OnTerminatedEvent();
                // Clearing the thread lets a later Start create a fresh one.
                _thread = null;
                try
                {
                    UnInitialize();
                }
                catch (Exception e)
                {
                    ConsoleHelper.WriteLine(e);
                }
                _terminate.Reset();
                _started.Reset();
                _stopped.Set();
                _stopping.Reset();
                ConsoleHelper.WriteLine("Prosess terminated");
                // Set last so a Terminate caller returns only after UnInitialize and the flag
                // resets have run.
                _terminated.Set();
            }
        }
    }
}
