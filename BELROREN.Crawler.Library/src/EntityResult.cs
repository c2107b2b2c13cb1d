/*
 * Collects what was extracted from one URI: root entities keyed by string, the text block data, a
 * stream end offset and the local creation time.
 */
using System;
using System.Collections.Generic;
using BELROREN.Crawler.Library.Core;

namespace BELROREN.Crawler.Library
{
	public class EntityResult
	{
		private Uri _Uri;
		private Dictionary<string, Entity> _RootEntities;
		private DateTime _Created;
		private TextBlock _Data;
		private int _StreamEnd;

		public Uri Uri
		{
			get { return _Uri; }
			set { _Uri = value; }
		}


		public Dictionary<string, Entity> RootEntities
		{
			get { return _RootEntities; }
			private set { _RootEntities = value; }
		}

		public DateTime Created
		{
			get { return _Created; }
			set { _Created = value; }
		}

		public TextBlock Data
		{
			get { return _Data; }
			set { _Data = value; }
		}

		public int StreamEnd
		{
			get { return _StreamEnd; }
			set { _StreamEnd = value; }
		}

		public EntityResult(Uri uri)
		{
			this.Uri = uri;
			// The dictionary is created here and its setter is private, so callers can add to it
			// but cannot replace it.
			this.RootEntities = new Dictionary<string, Entity>();
			this.Created = DateTime.Now;
		}
	}
}
