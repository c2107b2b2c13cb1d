using System;
using System.Collections.Generic;
using System.Timers;
using BELROREN.Console.Helper;

namespace BELROREN.Crawler.Library
{
	/// <summary>
	/// This is our base logger class, and helper
	/// </summary>
	public abstract class AEventTriggeredLogger : ILogger
	{
		#region "Private members"

		/// <summary>
		/// List of temporarily stored event records
		/// </summary>
		private List<EventRecord> _eventRecords;

		/// <summary>
		/// List of temporarily stored event statistic records
		/// </summary>
		private List<StatisticRecord> _statisticRecords;

		/// <summary>
		/// Timer... this is for scheduling a flush
		/// </summary>
		protected Timer _eventFlushTimer;

		/// <summary>
		/// Sync object
		/// </summary>
		private object _eventRecordLock = new object();

		/// <summary>
		/// Sync object
		/// </summary>
		private object _statisticRecordLock = new object();

		/// <summary>
		/// Used to safeguard against race conditions, since we are using a timer
		/// </summary>
		private bool _isFlushing;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AEventTriggeredLogger" /> class.
		/// </summary>
		public AEventTriggeredLogger()
		{
			_isFlushing = false;
			_eventRecords = new List<EventRecord>();
			_statisticRecords = new List<StatisticRecord>();

			_eventFlushTimer = new Timer();
			_eventFlushTimer.Elapsed += EventFlushTimerElapsed;
			// With AutoReset off, the timer fires once 40 ms after Start, batching events added in
			// that window into one Flush.
			_eventFlushTimer.Interval = 40;
			_eventFlushTimer.AutoReset = false;

			Enabled = true;
		}

		/// <summary>
		/// Event handler for our flush timer
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="ElapsedEventArgs" /> instance containing the event data.</param>
		private void EventFlushTimerElapsed(object sender, ElapsedEventArgs e)
		{
         // Exceptions from Flush are swallowed so the timer thread cannot crash the process;
         // buffered records taken by Flush may be lost.
         try
         {
            // While set, adds do not restart the timer; records added during a flush wait until
            // the next add starts it again.
            _isFlushing = true;
            Flush();
         }
         catch (Exception)
         {
         }
         finally
         {
            _isFlushing = false;
         }
		}

		/// <summary>
		/// Returns the event logs and deletes them.
		/// </summary>
		/// <returns></returns>
		protected List<EventRecord> GetEventRecords()
		{
			// The list is swapped rather than copied, so the caller owns the returned records and
			// new adds go to a fresh list.
			lock (_eventRecordLock)
			{
				var records = _eventRecords;
				_eventRecords = new List<EventRecord>();
				return records;
			}
		}

		/// <summary>
		/// Returns the statistic records and deletes them
		/// </summary>
		/// <returns></returns>
		protected List<StatisticRecord> GetStatisticRecords()
		{
			lock (_statisticRecordLock)
			{
				var records = _statisticRecords;
				_statisticRecords = new List<StatisticRecord>();
				return records;
			}
		}

      public abstract void Flush();

      /// <summary>
      /// Enables or disables logging
      /// </summary>
      public bool Enabled { get; set; }

		/// <summary>
		/// Adds an event to be logged. The method is named AddEvent instead of Add or Log to avoid namespace conflicts with log4net
		/// </summary>
		/// <param name="message">Message.</param>
		/// <param name="type">Type.</param>
		/// <param name="externalid">Reference ID.</param>
		/// <param name="sender">Sender.</param>
		public void AddEvent(string message, LogMessageType type, int? externalid, object sender)
		{
			// Forwards with a null exception so both overloads share one buffer.
			AddEvent(null, message, type, externalid, sender);
		}

		/// <summary>
		/// Adds an event to be logged. The method is named AddEvent instead of Add or Log to avoid namespace conflicts with log4net
		/// </summary>
		/// <param name="exception">Exception.</param>
		/// <param name="message">Message.</param>
		/// <param name="type">Type.</param>
		/// <param name="externalid">Reference ID.</param>
		/// <param name="sender">Sender.</param>
		public void AddEvent(Exception exception, string message, LogMessageType type, int? externalid, object sender)
		{
			lock (_eventRecordLock)
			{
				_eventRecords.Add(new EventRecord()
				{
					Exception = exception,
					Message = message, 
					Type = type, 
					Sender = sender,
					Created = DateTime.Now,
					ExternalId = externalid
				});
			}

			// Starting an already running timer does not push back its elapse, so a steady stream
			// of adds still flushes.
			if (!_isFlushing)
				_eventFlushTimer.Start();
		}

		/// <summary>
		/// Adds a statistic record
		/// </summary>
		/// <param name="value">Value of the record</param>
		/// <param name="externalId">Id to correllate with</param>
		/// <param name="types"></param>
		public void AddStatistics(long value, int? externalId, string[] types)
		{
			lock (_statisticRecordLock)
			{
				_statisticRecords.Add(new StatisticRecord()
				{
					ExternalId = externalId,
					Value = value,
					Types = types,
					Created = DateTime.Now
				});
			}

			if (!_isFlushing)
				_eventFlushTimer.Start();
		}

		public class EventRecord
		{
			public Exception Exception { get; set; }
			public string Message { get; set; }
			public LogMessageType Type { get; set; }
			public object Sender { get; set; }
			public DateTime Created { get; set; }
			public int? ExternalId { get; set; }
		}

		public class StatisticRecord
		{
			public long Value { get; set; }
			public int? ExternalId { get; set; }
			public string[] Types { get; set; }
			public DateTime Created { get; set; }
		}
	}
}
