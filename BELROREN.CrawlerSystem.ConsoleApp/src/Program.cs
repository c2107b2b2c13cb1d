/*
 * Console entry point for the crawler system. It sets up the loggers and an unhandled-exception
 * printer, builds the process at a configured address, and registers two console commands that
 * print the host analyzer queue and the system status. It then starts the process and hands
 * control to the console input loop. Quitting from the console terminates the process and exits
 * with code 0.
 */
using System;
using System.Linq;
using BELROREN.Console.Helper;
using BELROREN.Crawler.Library;
using BELROREN.Crawler.Library.Core;
using BELROREN.Crawler.Library.Wrappers;

namespace BELROREN.CrawlerSystem.ConsoleApp
{
	class Program
	{
		#region Variable declarations

		private static CrawlerSystemProcess _crawlerSystemProcess;

		#endregion

		#region Private functions

		static void Main(string[] args)
		{
			// The handler is attached first so that exceptions thrown during the setup below are
			// printed as well.
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			CwEnvironment.Instance.Logger.AddLogger(new CwConsoleLogger());
			CwEnvironment.Instance.Logger.AddLogger(new CwDatabaseLogger());
			CwEnvironment.Instance.StartAutoRegistration();

			// If the CrawlerSystemAddress setting gives no value, the local default on port 47004
			// is used.
			_crawlerSystemProcess = new CrawlerSystemProcess(SystemConfig.ReadString("CrawlerSystemAddress", "http://127.0.0.1:47004/CrawlerSystem"));
			ConsoleHelper.Instance.ConsoleQuit += Instance_ConsoleQuit;
			ConsoleHelper.Instance.RegisterAction(new Action(HostAnalyzerStatus), "hostanalyzer", "Prints the host analyzer's job queue");
			ConsoleHelper.Instance.RegisterAction(new Action(Status), "status", "Prints the crawler system status");
			// The process is started before the input loop, so the console commands query a
			// running system.
			_crawlerSystemProcess.Start();
			ConsoleHelper.Instance.ProcessUserInput();
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			System.Console.WriteLine("{0}\r\n{1}\r\n{2}", sender, e.ExceptionObject, e.IsTerminating);
			// Only an Exception has an InnerException to print; any other thrown object is written
			// just once, by the line above.
			if (e.ExceptionObject is Exception)
			{
				Exception ex = e.ExceptionObject as Exception;
				System.Console.WriteLine(ex.InnerException);
			}
		}

		private static void HostAnalyzerStatus()
		{
            string status="Queued jobs for host analyzer\r\n";

            foreach (var job in _crawlerSystemProcess.SystemWrapper.CrawlerSystem.HostAnalyzer.GetJobQueue()) 
            {
                // Each job becomes one line: created time, id, state, then its URIs joined by ",
                // ". For example, two URIs a and b appear as "a, b".
                status += string.Format("{0} {1} {2} {3}\r\n", job.Created, job.HostAnalyzeJobId, job.State, string.Join(", ", job.Uris.Select(c => c.ToString())));
            }
            
            ConsoleHelper.WriteLine(ConsoleColor.Yellow, status);
		}

		private static void Status()
		{
			var status = _crawlerSystemProcess.SystemWrapper.CrawlerSystem.GetStatus();
			// Prints a header line with the created time and name, then one "Name: Value" line for
			// each status item.
			ConsoleHelper.WriteLine(ConsoleColor.Yellow, "{0} {1}\r\n{2}", status.Created, status.Name,
				string.Join("\r\n", status.StatusItems.Select(c => c.Name + ": " + c.Value)));
		}

		#endregion

		#region Event handlers

		private static void Instance_ConsoleQuit(object sender)
		{
			// The process is terminated before Environment.Exit, so its shutdown runs before the
			// application ends.
			_crawlerSystemProcess.Terminate();
			
			Environment.Exit(0);
		}

		#endregion
	}
}
