/*
 * Hosts a WCF control endpoint for a process. The constructor wraps the process in a
 * ControlWrapper. InitializeCommunication opens a host at ControlAddress that serves that wrapper,
 * and does nothing while one is already open. UnInitializeCommunication closes the host and clears
 * the field, so a later call opens a fresh one. ControlAddress must be set before
 * InitializeCommunication.
 */
using System;
using BELROREN.Process.Library;
using BELROREN.Crawler.Library.Wrappers;
using System.ServiceModel;
using BELROREN.WCF.Communication;
using BELROREN.Console.Helper;

namespace BELROREN.Crawler.Library
{
	public class ProcessControlWcf<T> : ProcessControl
		where T : IServiceControlHost
	{
		ServiceHostWrapper<T> _serviceControl;
		ControlWrapper _controlWrapper;

		/// <summary>
		/// Gets or sets the value of ControlAddress
		/// </summary>
		public RemoteEndpoint ControlAddress { get; set; }

		public ProcessControlWcf():base()
		{
			_controlWrapper = new ControlWrapper(this);
		}

		public void InitializeCommunication()
		{
			if (_serviceControl == null)
			{
				ConsoleHelper.WriteLine(ConsoleColor.Yellow, "WCF Host open: {0}", ControlAddress);
				_serviceControl = new ServiceHostWrapper<T>(_controlWrapper, ControlAddress);
				// Runs before Open, so an override receives the host while it is still unopened.
				OnInitializeCommunication(_serviceControl);
				_serviceControl.Open();
			}

		}

		protected virtual void OnInitializeCommunication(ServiceHostWrapper<T> serviceControl)
		{
		}

		public void UnInitializeCommunication()
		{
			if (_serviceControl != null)
			{
				_serviceControl.Close();
				_serviceControl = null;
			}
		}
	}
}
