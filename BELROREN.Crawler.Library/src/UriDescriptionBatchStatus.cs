namespace BELROREN.Crawler.Library
{
	/// <summary>
	/// Describes the status of the batch of uri that the worker has as a scheduled job to do
	/// </summary>
	public enum UriDescriptionBatchStatus
	{
		/// <summary>
		/// The batch can be fetched
		/// </summary>
		Ready,
		/// <summary>
		/// The batch is done and process is finished
		/// </summary>
		Finished,
		/// <summary>
		/// Batch being processed on a worker
		/// </summary>
		Working,

		//Status read by server
		/// <summary>
		/// The batch trying to populate the batch with new uri
		/// The server will lock access to the batch while filling in new uri
		/// </summary>
		Populating,
		/// <summary>
		/// Not really implemented, means that the batch is assigned
		/// to a worker but not started to process the batch
		/// </summary>
		Assigned
	}
}
