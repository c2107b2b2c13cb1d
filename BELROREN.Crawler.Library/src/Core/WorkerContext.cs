/*
 * Per-run state shared by worker steps, holding the host manager, the current batch, per-host
 * filter caches and the accumulated link results.
 */
using System.Collections.Generic;

namespace BELROREN.Crawler.Library.Core
{
	public class WorkerContext
	{
		/// <summary>
		/// Starts with empty caches and results, so members can be used without null checks until a
		/// setter replaces them.
		/// </summary>
		public WorkerContext()
		{
			LinkFilters = new Dictionary<string, List<LinkFilter>>();
			ContentFilters = new Dictionary<string, List<ContentFilter>>();
			UriResult = new UriResult();
		}

		public IHostManager HostManager { get; set; }

		/// <summary>
		/// Some result
		/// </summary>
		public UriResult UriResult { get; set; }

		public UriDescriptionBatch Batch { get; set; }

		public Dictionary<string, List<LinkFilter>> LinkFilters { get; set; }

		public Dictionary<string, List<ContentFilter>> ContentFilters { get; set; }
	}
}
