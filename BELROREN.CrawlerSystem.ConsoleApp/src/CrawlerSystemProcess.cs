/*
 * Runs a crawler system as a controllable process. The constructor turns the address string into
 * an endpoint and wraps a new CrawlerSystem hosted at that URI. The base class's started, stopped
 * and terminated events drive the wrapper's setup and teardown. Each ProcessData call is handed to
 * the wrapped system.
 */
using BELROREN.Console.Helper;
using BELROREN.Crawler.Library.Core;
using BELROREN.Crawler.Library.Wrappers;
using BELROREN.Process.Library;
using BELROREN.WCF.Communication;
using System;

namespace BELROREN.CrawlerSystem.ConsoleApp
{
	public class CrawlerSystemProcess : ProcessControl
	{
		#region Variable declarations
		CrawlerSystemWrapper _crawlerSystemWrapper;
		#endregion
		
		#region Public Properties

		public RemoteEndpoint Address { get; set; }

		public CrawlerSystemWrapper SystemWrapper
		{
			get { return _crawlerSystemWrapper; }
		}
		#endregion
		
		#region Constructor, Destructor
		/// <summary>
		/// Address has to be set before the wrapper is built, because the wrapper takes its URI
		/// from Address.
		/// </summary>
		public CrawlerSystemProcess(string address) : base()
		{
			Address = new RemoteEndpoint(address);

			// The handlers are attached in the constructor, so they are in place before any
			// outside Start call can raise these events.
			StartedEvent += OnStarted;
			StoppedEvent += OnStopped;
			TerminatedEvent += OnTerminatedEvent;

			// The service is hosted at the process address.
			_crawlerSystemWrapper = new CrawlerSystemWrapper(new Crawler.Library.Core.CrawlerSystem(),Address.Address.Uri);
		}
		#endregion

		#region Public functions

		public override string Version()
		{
			return GetType().Assembly.GetName().Version.ToString();
		}

		#endregion

		#region Protected functions
		
		protected override void Initialize()
		{
			ConsoleHelper.WriteLine(ConsoleColor.Yellow, "System Initialize");
			
			base.Initialize();
		}

		/// <summary>
		/// Teardown here goes through the wrapper, and the base implementation is not called.
		/// </summary>
		protected override void UnInitialize()
		{
			_crawlerSystemWrapper.UnInitialize();
		}

		#endregion

		#region Private functions

		void OnStopped(object sender)
		{
			ConsoleHelper.WriteLine(ConsoleColor.Yellow, "WCF Host close");
			_crawlerSystemWrapper.CrawlerSystem.UnInitialize();
		}

		void OnStarted(object sender)
		{
			_crawlerSystemWrapper.Initialize();
		}

		/// <summary>
		/// Termination reuses the stop path, so the wrapped system is uninitialized the same way in
		/// both cases.
		/// </summary>
		void OnTerminatedEvent(object sender)
		{
			OnStopped(sender);
		}
		#endregion

		/// <summary>
		/// The wrapped system's ProcessData result goes back to the base class unchanged.
		/// </summary>
		protected override bool ProcessData()
		{
			return _crawlerSystemWrapper.CrawlerSystem.ProcessData();
		}
	}
}
