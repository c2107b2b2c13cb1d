namespace BELROREN.Crawler.Library
{
	/// <summary>
	/// Status of a uri description
	/// </summary>
	public enum UriDescriptionStatus
	{
		/// <summary>
		/// Should always be added
		/// </summary>
		New,
		/// <summary>
		/// Selected and locked, no other batch job can have this uri while it's downloading
		/// </summary>
		Downloading,
		/// <summary>
		/// Failed to download completely, job done or other reason, end result is that download failed
		/// </summary>
		Failed,
		/// <summary>
		/// Waiting for the message that the uri is processed
		/// </summary>
		Waiting,
		/// <summary>
		/// The uri is the target of a redirect from the uri being processed
		/// </summary>
		Forward
	}
}
