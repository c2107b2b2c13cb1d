namespace BELROREN.CrawlerWeb2.Models
{
    /// <summary>
	/// For Google Chart request parsing
	/// </summary>
	public class StatisticsModel
	{
		/// <summary>
		/// These values are typed as object so one shape can hold whatever chart value types are
		/// needed.
		/// </summary>
		public object XValue { get; set; }

		public object[] YValues { get; set; }
	}
}
