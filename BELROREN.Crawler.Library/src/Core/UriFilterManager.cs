using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BELROREN.Crawler.Library.Core
{
	/// <summary>
	/// The filter manager deals with allowing or disallowing uris for crawling or processing
	/// </summary>
	public class UriFilterManager : IEnumerable<Filter>
	{
		/// <summary>
		/// Ids start at 0 and only grow, so ParentId values refer to filters added earlier in this
		/// instance.
		/// </summary>
		private int _idGenerator;
		public Dictionary<int, Filter> Filters { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="UriFilterManager" /> class.
		/// </summary>
		public UriFilterManager()
		{
			Filters = new Dictionary<int, Filter>();
		}

		/// <summary>
		/// Adds a filter to the filter manager
		/// </summary>
		/// <param name="regex">Regular expression for the </param>
		/// <param name="enabled">Enabled if set to <c>true</c> [exclude or include if set to true].</param>
		/// <param name="exclude">if set to <c>true</c> [exclude or include depening on enabled flag].</param>
		/// <param name="index">The index of the filter.</param>
		/// <param name="name">The name of the fitler.</param>
		public void AddFilter(string regex, bool enabled, bool exclude, int index, string name, int? parentId)
		{
			var filter = new Filter
			{
				Id = _idGenerator++,
				Created = DateTime.Now,
				Exclude = exclude,
				Enabled = enabled,
				Name = name,
				Regexp = regex,
				Index = index,
				ParentId = parentId
			};

			Filters.Add(filter.Id, filter);
		}

		public IEnumerator<Filter> GetEnumerator()
		{
			// Dictionary's value enumerator already implements IEnumerator<Filter>, so the cast
			// does not yield null.
			return Filters.Values.GetEnumerator() as IEnumerator<Filter>;
		}

		public bool IsMatch(Uri uri)
		{
			// With no filters at all nothing is accepted, so an empty manager rejects every uri.
			if (Filters.Count == 0)
			{
				return false;
			}

			// RULE ONE: "Exclude overrules all"
			// No matter what, any excluding rule will have the url, so, we check it first 
			foreach (var filter in Filters.Values.Where(c => !c.ParentId.HasValue && c.Exclude))
			{
				if (filter.IsMatch(uri))
				{
					return false;
				}
			}

			// RULE TWO:
			// Iterate through all filters, respect the ordering of them. And check evaluate 
			// If we stumble on an include, we return true
			foreach (var filter in Filters.Values.Where(c => !c.ParentId.HasValue && !c.Exclude).OrderBy(c => c.Index))
			{
				if (filter.IsMatch(uri))
				{
					if (SubMatch(uri, filter))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// A child rule is evaluated only after its parent include matched. A matching child
		/// exclude rejects; otherwise, if the parent has include children, one of them must match
		/// recursively, and a parent without include children accepts.
		/// </summary>
		protected bool SubMatch(Uri uri, Filter parent)
		{
			foreach (var filter in Filters.Values.Where(c => c.ParentId == parent.Id && c.Exclude))
			{
				if (filter.IsMatch(uri))
				{
					return false;
				}
			}

			var didHaveSubs = false;
			foreach (var filter in Filters.Values.Where(c => c.ParentId == parent.Id && !c.Exclude).OrderBy(c => c.Index))
			{
				didHaveSubs = true;
				if (filter.IsMatch(uri))
				{
					if (SubMatch(uri, filter))
					{
						return true;
					}
				}
			}
			// No include children means the parent's own match is enough; having some that all
			// failed means rejection.
			return !didHaveSubs;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public int Count
		{
			get
			{
				return Filters.Count;
			}
		}
	}
}
