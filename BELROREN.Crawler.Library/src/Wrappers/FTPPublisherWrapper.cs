/*
 * Exposes an FtpPublisher as a single-instance WCF service whose only operation here, Version,
 * reports the version of the assembly that declares the publisher's runtime type, so a derived
 * publisher reports its own assembly's version.
 */
using System;
using System.Linq;
using BELROREN.Crawler.Library.Contracts;
using BELROREN.Crawler.Library.Core;
using System.ServiceModel;
using BELROREN.WCF.Communication;
using BELROREN.Console.Helper;
using BELROREN.Search.Library.Search;

namespace BELROREN.Crawler.Library.Wrappers
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class FTPPublisherWrapper : IFTPPublisherContract, IServiceHost
	{
		public FtpPublisher FtpPublisher { get; set; }

		public FTPPublisherWrapper(FtpPublisher FtpPublisher)
		{
			this.FtpPublisher = FtpPublisher;
		}

		public string Version()
		{
			return FtpPublisher.GetType().Assembly.GetName().Version.ToString();
		}
	}
}
