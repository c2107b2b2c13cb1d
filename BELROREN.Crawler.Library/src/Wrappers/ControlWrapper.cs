/*
 * Exposes an IControl as a single-instance WCF service that hands each call straight to Control.
 * One wrapper object serves every client, so all remote calls reach the same Control.
 */
using System;
using System.Linq;
using BELROREN.WCF.Communication;
using BELROREN.Process.Library;
using BELROREN.Console.Helper;
using System.ServiceModel;

namespace BELROREN.Crawler.Library.Wrappers
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class ControlWrapper : IServiceControlHost, IServiceHost
	{
		/// <summary>
		/// Gets or sets the value of Control
		/// </summary>
		public IControl Control { get; set; }

		public ControlWrapper(IControl control)
		{
			Control = control;
		}

		public string Version()
		{
			return Control.Version();
		}

		public bool IsRunning()
		{
			return Control.IsRunning;
		}

		public void Stop()
		{
			Control.Stop(1000);
		}

		public void Start()
		{
			Control.Start();
		}
	}
}
