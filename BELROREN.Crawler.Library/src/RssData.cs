/*
 * A mutable record for one feed entry, filled by RssDocument.CreateFromStream. It holds the
 * entry's text fields, a back-reference to the owning document, and the entry's zero-based
 * position in that document's Items.
 */
using System;
using BELROREN.Crawler.Library.Core;
using HtmlAgilityPack;
using Ude;


namespace BELROREN.Crawler.Library
{
	/// <summary>
	/// Work with web RSS
	/// </summary>
	public class RssData
	{
		private RssDocument _Owner;
		private string _Title;
		private string _Author;
		private string _Comments;
		private string _Link;
		private string _PubDate;
		/// <summary>
		/// Description, Content and Summary may hold plain text instead of the raw value when
		/// CreateFromStream detects HTML in them.
		/// </summary>
		private string _Description;
		private string _Content;
		private string _Summary;
		private int _Index;
		

		public RssDocument Owner
		{
			get { return _Owner; }
			set { _Owner = value; }
		}

		/// <summary>
		/// Item title 
		/// </summary>
		public string Title
		{
			get { return _Title; }
			set { _Title = value; }
		}

		public string Author
		{
			get { return _Author; }
			set { _Author = value; }
		}

		public string Comments
		{
			get { return _Comments; }
			set { _Comments = value; }
		}
		
		public string Link
		{
			get { return _Link; }
			set { _Link = value; }
		}

		public string PubDate
		{
			get { return _PubDate; }
			set { _PubDate = value; }
		}

		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		public string Content
		{
			get { return _Content; }
			set { _Content = value; }
		}

		public string Summary
		{
			get { return _Summary; }
			set { _Summary = value; }
		}

		/// <summary>
		/// Index position ins the list
		/// </summary>
		public int Index
		{
			// Index is set from Items.Count just before the entry is added, so it matches the list
			// position unless the list is later reordered.
			get { return _Index; }
			set { _Index = value; }
		}
	}
}
