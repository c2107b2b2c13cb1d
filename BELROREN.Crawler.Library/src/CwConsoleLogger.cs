/*
 * Console logger that writes each plain event at once, colored by its type, so Flush and
 * AddStatistics have nothing to do.
 */
using System;
using BELROREN.Console.Helper;

namespace BELROREN.Crawler.Library
{
	public class CwConsoleLogger : ILogger
	{
		public void Flush()
		{

		}

      public bool Enabled { get; set; }

      public CwConsoleLogger()
		{
			Enabled = true;
		}

		public void AddEvent(string message, LogMessageType type, int? externalid, object sender)
		{
			var backcolor = ConsoleColor.Black;
			var forecolor = ConsoleColor.White;

			// Err and Fail print red, Wrn yellow, and every other type white, all on black.
			switch (type)
			{
				case LogMessageType.Err:
					forecolor = ConsoleColor.Red;
					break;
				case LogMessageType.Exc:
					break;
				case LogMessageType.Fail:
					forecolor = ConsoleColor.Red;
					break;
				case LogMessageType.Info:
					break;
				case LogMessageType.Msg:
					break;
				case LogMessageType.Wrn:
					forecolor = ConsoleColor.Yellow;
					break;
				default:
					break;
			}

			ConsoleHelper.WriteLine(forecolor, backcolor, string.Format("{1}: {0}", message, DateTime.Now));
		}

		/// <summary>
		/// Type, externalid and sender are ignored; output is left to ConsoleHelper's exception
		/// overload.
		/// </summary>
		public void AddEvent(Exception exception, string message, LogMessageType type, int? externalid, object sender)
		{
			ConsoleHelper.WriteLine(exception, message);
		}

		public void AddStatistics(long value, int? externalId, string[] types)
		{
		}
	}
}
