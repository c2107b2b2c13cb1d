using BELROREN.Crawler.Library;

namespace BELROREN.Crawler.Library
{
	/// <summary>
	/// Interface describes a control protocol on how to download and store data.
	/// </summary>
	public interface IWorker
	{
		BatchDescription QueueStatus();
		void TriggerMoreData();
	}
}
