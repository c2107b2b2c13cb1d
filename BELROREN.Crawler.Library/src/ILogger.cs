/*
 * Logging contract with methods for events, with or without an exception, and for numeric
 * statistics, plus Flush and an Enabled switch.
 */
using System;

namespace BELROREN.Crawler.Library
{
	public interface ILogger
	{
		void AddEvent(string message, LogMessageType type, int? externalid, object sender);
		void AddEvent(Exception exception, string message, LogMessageType type, int? externalid, object sender);
		void AddStatistics(long value, int? externalId, params string[] types);
		void Flush();
		/// <summary>
		/// Logging is actually outputted (e.g. console)
		/// </summary>
		bool Enabled { get; set; }
	}
}
