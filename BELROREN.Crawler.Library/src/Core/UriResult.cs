/*
 * Collects discovered links in memory as a map from each target description to the set of source
 * descriptions pointing to it.
 */
using System;
using System.Collections.Generic;

namespace BELROREN.Crawler.Library.Core
{
	public class UriResult
	{
		public Dictionary<UriDescription, HashSet<UriDescription>> Links =
			new Dictionary<UriDescription, HashSet<UriDescription>>();

		/// <summary>
		/// A redirect keeps the source depth and is marked Forward, while an ordinary link is
		/// marked New one level shallower, so depth 2 becomes 1. The result is false when this
		/// source was already recorded for the target, as decided by UriDescription equality.
		/// </summary>
		public bool AddLink(UriDescription uriDescription, Uri uri, bool forward)
		{
			//Builds a new UriDescription
			UriDescription description = new UriDescription
											 {
												 Created = DateTime.Now,
												 Depth = forward ? uriDescription.Depth : uriDescription.Depth - 1,
												 Status = forward ? UriDescriptionStatus.Forward : UriDescriptionStatus.New,
												 Uri = uri
											 };

			if (!Links.ContainsKey(description))
				Links.Add(description, new HashSet<UriDescription>());

			return Links[description].Add(uriDescription);
		}
	}
}
