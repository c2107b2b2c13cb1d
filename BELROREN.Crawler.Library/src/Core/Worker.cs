using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using BELROREN.Crawler.Library.Contracts;
using HtmlAgilityPack;

namespace BELROREN.Crawler.Library.Core
{
	public class Worker : IWorker
	{
		public Worker()
		{
		}

		public void ProcessDistributedSystem(WorkerContext workerContext)
		{
			if (workerContext.Batch != null)
			{
				workerContext.Batch.Description.Status = UriDescriptionBatchStatus.Working;

				foreach (UriDescription uriDescription in workerContext.Batch.Uris)
				{
					try
					{
						ProcessUri(uriDescription, workerContext);
					}
					catch (WebException)
					{
					}
				}

				workerContext.Batch.Description.Status = UriDescriptionBatchStatus.Finished;

				//Post results to server
				foreach (KeyValuePair<UriDescription, HashSet<UriDescription>> keyValuePair in workerContext.UriResult.Links)
					workerContext.HostManager.AddUri(keyValuePair.Key, keyValuePair.Value.ToArray());
			}
		}

		public BatchDescription QueueStatus()
		{
			return null;
		}

		/// <summary>
		/// Downloads one address; a redirect is only recorded and the page itself is not processed.
		/// Depth zero extracts content, any other depth extracts links.
		/// </summary>
		public void ProcessUri(UriDescription uriDescription, WorkerContext context)
		{
			//Downloads page
			using (WebDocument document = new WebDocument())
			{
				WebRequest webRequest = WebRequest.Create(uriDescription.Uri);

				document.Created = DateTime.Now;
				document.RequestUri = uriDescription.Uri;

				using (WebResponse response = webRequest.GetResponse())
				{
					// A differing response address means the request was redirected; the target is
					// stored as a forward link at the same depth.
					if (webRequest.RequestUri != response.ResponseUri)
					{
						//If request returns a new uri, add redirect, we might follow this URI
						context.UriResult.AddLink(uriDescription, response.ResponseUri, true);
						return;
					}

					document.ResponseUri = response.ResponseUri;

					document.Stream = new TempStream();
					using (var stream = response.GetResponseStream())
					{
						stream.CopyTo(document.Stream);
					}

					if (uriDescription.Depth == 0)
						//1) Reads content and processing elements
						ProcessContent(document, uriDescription, context);
					else
						//2) Reads links and store uris
						ProcessLinks(document, uriDescription, context);
				}
			}
		}

		protected void ProcessContent(WebDocument webDocument, UriDescription uriDescription, WorkerContext context)
		{
			Entity[] enities = null;
			
			switch (uriDescription.PageType)
			{
				case PageType.Rss:
					enities = ProcessRss(webDocument, uriDescription, context);
					break;
				case PageType.WebPage: //WebPage
					//Check if there exist any content filters for the host
					if (!context.ContentFilters.ContainsKey(webDocument.ResponseUri.Host))
					{
						//Adds content filter, will always be the same for domain
						context.ContentFilters.Add(webDocument.ResponseUri.Host, new List<ContentFilter>(
											 context.HostManager.GetContentFilters(webDocument.ResponseUri.Host)));
					}

					// Only the result of the last filter is kept, since each pass replaces the
					// entities from the one before.
					foreach (ContentFilter contentFilter in context.ContentFilters[webDocument.ResponseUri.Host])
					{
						enities = ProcessContentFilter(webDocument, contentFilter, context);
					}
					break;
			}

			if(enities != null)
				foreach (Entity entity in enities)
				{
			//If all goes well, post document description to server
					context.HostManager.AddDocument(new DocumentDescription());
				}

		}

		protected Entity[] ProcessRss(WebDocument webDocument, UriDescription uriDescription, WorkerContext context)
		{
			XmlDocument rssDocument = new XmlDocument();

			webDocument.Stream.Position = 0;
			rssDocument.Load(webDocument.Stream);
			List<Entity> crawlerFilderItems = new List<Entity>();

			foreach (XmlNode xmlNode in rssDocument.SelectNodes("/rss/channel/item"))
			{
			}
			return crawlerFilderItems.ToArray();
		}




		protected Entity[] ProcessContentFilter(WebDocument webDocument, ContentFilter contentFilter, WorkerContext context)
		{
			HtmlDocument htmlDocument = new HtmlDocument();
			webDocument.Stream.Position = 0;
			// The page is always read as UTF-8 here, regardless of any detected encoding.
			htmlDocument.Load(webDocument.Stream, System.Text.Encoding.UTF8);

			List<Entity> crawlerFilderItems = new List<Entity>();

			//Finds {Top-Element} relative to {domain-article}
			foreach (IHtmlBaseNode htmlNode in htmlDocument.DocumentNode.SelectNodes(contentFilter.XPath))
			{
			}
			return crawlerFilderItems.ToArray();
		}




		//Relative XPath for
		protected void ProcessContentFilter(HtmlDocument htmlDocument, IHtmlBaseNode currentNode, ContentFilter contentFilter, WorkerContext context, Entity entity, EntityElement currentElement)
		{
			//Selects the first sub-item that matches the XPath (relative)
			int count = contentFilter.Count;

			if (currentNode is HtmlNode) //Multiple {"//div[@id='{contect-holder}']" or //div[@id='{content-holder}']/div[@class='{headline}']}for each {multiple-article}
			{
				foreach (IHtmlBaseNode selectNode in (currentNode as HtmlNode).SelectNodes(contentFilter.XPath))
				{
					string value = null;
					//Checks if the filter should use a appropriate tag (select as string)
					if (selectNode is HtmlNode && !string.IsNullOrEmpty(contentFilter.XSelect))
					{
						//Selects the value that matched local selection of {value}
						var valueSelectNode = (selectNode as HtmlNode).SelectSingleNode(contentFilter.XSelect);

						if (valueSelectNode != null)
							value = System.Web.HttpUtility.HtmlDecode(valueSelectNode.InnerText);
					}

					EntityElement newCurrentElement = new EntityElement {Type = contentFilter.Type.ToString(), Value = value};

					if (contentFilter.ChildItem != null)
					{
						foreach (var contentFilterItem in contentFilter.ChildItem)
							ProcessContentFilter(htmlDocument, selectNode, contentFilterItem, context, entity, newCurrentElement);
					}

					// A count of zero or less never reaches zero by decrement, so it means no
					// limit; 3 stops after three matches.
					if (0 < count) count--;

					//If we've reach our element limit of search result, cancel iterating the other search results
					if (count == 0)
						break;
				}
			}
		}




		protected void ProcessLinks(WebDocument webDocument, UriDescription uriDescription, WorkerContext context)
		{
			HtmlDocument htmlDocument = new HtmlDocument();
			webDocument.Stream.Position = 0;
			htmlDocument.Load(webDocument.Stream, System.Text.Encoding.UTF8);

			// SelectNodes returns an empty list when nothing matches; the check below is only a
			// guard.
			var linkNodeCollection = htmlDocument.DocumentNode.SelectNodes("//@href");

			if (linkNodeCollection != null)
			{
				foreach (IHtmlBaseNode linkNode in linkNodeCollection)
				{
					Uri uri;
					// Relative links are resolved against the response address, so they resolve
					// against the redirect target.
					if (Uri.TryCreate(webDocument.ResponseUri, linkNode.InnerText, out uri))
					{
						//Check if there exist any link filters for the host
						if (!context.LinkFilters.ContainsKey(uri.Host))
						{
							//Link filters should always be the same for a given domain
							context.LinkFilters.Add(uri.Host, new List<LinkFilter>(context.HostManager.GetLinkFilters(uri.Host)));
						}

						//Loops through all hosts filters
						foreach (LinkFilter linkFilter in context.LinkFilters[uri.Host])
						{
							//Checks it relative link is a match
							System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(linkFilter.Match);
							var match = regex.Match(uri.PathAndQuery);

							if (match.Success)
							{
								context.UriResult.AddLink(uriDescription, uri, false);
								// The first matching filter is enough; a link is added at most
								// once per page.
								break; //if link filter match, break loop and don't search next link filter
							}
						}
					}
				}
			}
		}



		public void TriggerMoreData()
		{
		}
	}
}
