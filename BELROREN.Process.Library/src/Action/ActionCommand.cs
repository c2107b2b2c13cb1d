/*
 * Base class for a unit of work that can be scheduled and repeated. Execute runs the subclass's
 * ProcessCommand, counts down the remaining repeats, records the start and end times and any
 * thrown exception, and moves NextExecution to the end time plus the repeat interval. State goes
 * from Waiting to Executing, then to Finished, back to Waiting while runs remain, or to Failed.
 * ActionHandler reads State, NextExecution, Priority and Created to choose the next command.
 */
using System;
using BELROREN.Console.Helper;

namespace BELROREN.Process.Library.Action
{
    public abstract class ActionCommand
    {
        private readonly DateTime _created;
        protected Guid _id;
        private DateTime _nextExecution;
        private TimeSpan _repeateEvery;
        /// <summary>
        /// Remaining runs. A positive value counts down to zero, zero means the command is done,
        /// and a negative value is never decremented, so the command repeats without limit.
        /// </summary>
        private int _repeates;

        protected ActionCommand()
        {
            _created = DateTime.Now;
            State = ActionState.Waiting;
            Priority = 0;
            _id = Guid.NewGuid();
            Exeption = null;
            _repeates = 1;
            // The default DateTime is the minimum value, so a new command is due at once for
            // ActionHandler.Next.
            _nextExecution = new DateTime();
            // The interval between runs defaults to one hour.
            _repeateEvery = new TimeSpan(1, 0, 0);
        }

        public TimeSpan RepeateEvery
        {
            get { return _repeateEvery; }
            set { _repeateEvery = value; }
        }

        public DateTime NextExecution
        {
            get { return _nextExecution; }
            set { _nextExecution = value; }
        }

        public int Repeates
        {
            get { return _repeates; }
            set { _repeates = value; }
        }

        public int Priority { get; set; }

        public ActionHandler Owner { get; internal set; }

        public Exception Exeption { get; private set; }

        public abstract String Name { get; }

        public Guid Id
        {
            get { return _id; }
        }

        public ActionState State { get; private set; }

        public DateTime Created
        {
            get { return _created; }
        }

        public DateTime Started { get; private set; }

        public DateTime Ended { get; private set; }

        public void Execute()
        {
            try
            {
                // The finally block still runs after this early return, so Ended is restamped and
                // NextExecution pushed forward, but the log line at the end is skipped.
                if (_repeates == 0)
                    return; // Aktionen ist fertig ausgeführt

                // Repeates is decremented before the run. For example, 1 becomes 0 and the command
                // stays Finished, 3 becomes 2 and it returns to Waiting, and -1 stays -1.
                if (0 < _repeates)
                    _repeates--;

                State = ActionState.Executing;
                Started = DateTime.Now;
                ProcessCommand();
                State = ActionState.Finished;

                if (0 < _repeates)
                    State = ActionState.Waiting;

                if (_repeates < 0)
                    State = ActionState.Waiting;
            }
            catch (Exception e)
            {
                // Failed is not Waiting, so ActionHandler.Next no longer picks this command, even
                // if runs remain.
                State = ActionState.Failed;
                Exeption = e;
            }
            finally
            {
                Ended = DateTime.Now;
                // This runs on success and on failure. For example, a run ending at 10:00 with the
                // default interval is next due at 11:00.
                _nextExecution = Ended + _repeateEvery;
            }
            // The format arguments are Name for {0}, State for {1} and the duration for {2}, so
            // the output shows the duration before the state.
            ConsoleHelper.WriteLine("F: {0}, D: {2}, S: {1}", Name, State, Ended - Started);
        }

        protected abstract void ProcessCommand();
    }
}
